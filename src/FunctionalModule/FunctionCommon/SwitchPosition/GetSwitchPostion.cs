/*
 * Finds a wall point and an into-room direction for placing a switch in a Revit room, normally
 * beside a door. The main GetSwitchPoint overload first gathers the room's walls and looks for a
 * door at the given point. If it finds one, it merges the door wall with its paired walls, splits
 * the result into stretches between door openings, and takes a point `spacing` mm along a stretch
 * next to the door. If that fails, it tries the walls crossing the door wall in front of and
 * behind the door; with no door, it tries the walls nearest the point. Finally, it moves the point
 * onto the room-side face of the thickest wall containing it. The helper methods only filter,
 * merge and sort lines and walls, and the class keeps no state between calls.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.ExpansionModule;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SwitchPosition
{
    /// <summary>
    /// Has no fields, so instances hold no state. Every method works only on the Document, elements
    /// and points passed in, and distances are in Revit internal units; millimetre inputs are
    /// converted with JtUnitConversion.MmToFoot before use.
    /// </summary>
    public class GetSwitchPostion
    {
        /// <summary>
        /// 预设方法
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="UIDoc"></param>
        public void GetSwitchPoint(Document Doc, UIDocument UIDoc)
        {
            bool isExecuteDoor = true;
            {
                XYZ point = null;
                //开关到门边的距离
                double maxZ = 300;

                // The user picks the room first and then the door, each through a selection filter
                // from JtFilter. A cancelled pick raises the Revit UI cancellation exception out
                // of this method.
                Room room = Doc.GetElement(
                    UIDoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element,
                    JtFilter.GetSelectFilter(Entity.RevitEnum.FilterType.RoomFilter))) as Room;

                // This elevation becomes the baseZ passed to GetConnectionCreateLine, so that
                // joined lines are built at the room level.
                double level = room.Level.Elevation;

                FamilyInstance doorFamilyInstance = Doc.GetElement(
                    UIDoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, 
                    JtFilter.GetSelectFilter(Entity.RevitEnum.FilterType.DoorFilter)))as FamilyInstance;

                Wall doorWall = doorFamilyInstance.Host as Wall;
                
                // The switch is offset to the side opposite the door's HandOrientation.
                XYZ doorDirection = doorFamilyInstance.HandOrientation.Negate();

                Dictionary<ElementId, Curve> wallCurves = new Dictionary<ElementId, Curve>();

                // Flattens the per-boundary dictionaries into one map from wall Id to boundary
                // curve. Dictionary.Add accepts each wall Id only once across all the lists.
                List<Dictionary<Wall, Curve>> wallAndCurves = JtRoom.GetWallAndCurve(room, Doc);

                foreach (Dictionary<Wall, Curve> wac in wallAndCurves)
                {
                    foreach (KeyValuePair<Wall, Curve> wacp in wac)
                    {
                        wallCurves.Add(wacp.Key.Id, wacp.Value);
                    }
                }

                // Rebuilds the Wall list from the map's keys, so it contains exactly the walls
                // found on the room boundary.
                List<Wall> roomWalls = wallCurves.Select(x => Doc.GetElement(x.Key) as Wall).ToList();
                
                Line doorLine = JtFamilyInstance.GetWinDoorLine(doorFamilyInstance);
                // The door's host wall must be one of the room's boundary walls; otherwise this
                // indexer throws KeyNotFoundException.
                Line hostWallLine = JtCurve.GetLine(wallCurves[doorWall.Id]);
                List<Line> parallelLines = new List<Line>();
                // Returns null rather than an empty list when no other room wall is paired with
                // the door wall, which is why the next block checks for null.
                List<Wall> parallelConnectionWalls = GetParallelConnectionWalls(doorWall, roomWalls);
                

                //查询门所在墙的共线墙，生成连接线

                UIDoc.Selection.SetElementIds(new List<ElementId>() { doorWall.Id });

                if (parallelConnectionWalls != null)
                {
                    parallelConnectionWalls.ForEach(x => parallelLines.Add(JtCurve.GetLine(wallCurves[x.Id])));
                    // Merges the door wall's line with its paired lines into one line at the room
                    // level. The door line is then shifted by the distance and vector between the
                    // two lines, so the door opening lies on that merged line.
                    Line connectionLine = GetConnectionCreateLine(hostWallLine, parallelLines, level);
                    double dis = JtLine.GetDistance(doorLine, connectionLine);

                    XYZ moveVector = JtLine.ToLineVector(doorLine, connectionLine);
                    Line doorMoveLine = JtLine.Move(doorLine, moveVector, dis);

                    XYZ pointPoint = null;
                    XYZ otherPoint = JtCurve.GetEvaluate(doorMoveLine);
                    XYZ point2 = doorMoveLine.GetEndPoint(0);
                    XYZ point3 = doorMoveLine.GetEndPoint(1);

                    var tt = Line.CreateBound(otherPoint, point2);

                    // Keeps the endpoint of the moved door line that lies in doorDirection from
                    // the point JtCurve.GetEvaluate returns on it. The switch is then pushed a
                    // further 300 mm (maxZ) along doorDirection from that door edge.
                    if (JtXYZ.IsVectorsEqual(tt.Direction, doorDirection, true))
                        pointPoint = point2;
                    else
                        pointPoint = point3;

                    point = JtXYZ.GetExtendPoint(pointPoint, doorDirection, JtUnitConversion.MmToFoot(maxZ));

                    // A point that falls off the merged wall line is discarded, which sends
                    // control into the fallback below.
                    if (!JtXYZ.IsInLine(point, connectionLine, false))
                        point = null;
                }

                //未获取到放置点位
                if (point == null)
                {

                    // The method returns nothing, so in the fallback it only highlights the walls
                    // that cross the door wall and tells the user to join walls at right angles
                    // and run it again.
                    List<Wall> intersectionConnectionWalls = GetIntersectionConnectionWalls(doorWall, roomWalls);
                    Wall preventWall = null;
                    Wall followWall = null;
                    JtSelection.SelectionElements(intersectionConnectionWalls, UIDoc, false);

                    TaskDialog.Show("R", "未获取到放置位置，请垂直连接墙体重新计算");
                }
            }
        }

        /// <summary>
        /// 指定点位情况获取开关参考点及墙体方向
        /// </summary>
        /// <param name="Doc">文档</param>
        /// <param name="room">所在房间</param>
        /// <param name="point">指定的放置点位</param>
        /// <param name="spacing">点位偏移量(mm)</param>
        /// <param name="_direction">返回放置方向</param>
        /// <returns></returns>
        public XYZ GetSwitchPoint(Document Doc, Room room, XYZ point,double spacing, out XYZ _direction)
        {
            // Stays null until one of the branches below finds a location; a null here at the end
            // makes the method return null with a null direction.
            XYZ returnPoint = null;
            double level = room.Level.Elevation;

            List<Wall> roomWalls = new List<Wall>();
            // GetBoundsIsWall yields one list of walls per boundary loop. A wall can appear in
            // more than one list, so walls are added only when their Id is not already present,
            // which keeps roomWalls free of duplicates.
            JtRoom.GetBoundsIsWall(room, Doc).ForEach(x => {
                x.ForEach(j =>
                {
                    bool add = true;
                    foreach (Wall item in roomWalls)
                    {
                        if (item.Id == j.Id)
                        {
                            add = false;
                        }
                    }
                    if (add)
                    {
                        roomWalls.Add(j);
                    }
                    
                });
            });

            // All doors of the room. They are used both to find the door at the given point and,
            // later, to find the other openings on the same merged wall line.
            List<FamilyInstance> doors = JtRoom.GetDoors(room, Doc);

            FamilyInstance doorFamilyInstance = null;

            //开门方向获取
            UV pointUV = JtXYZ.GetUV(point);

            // A door counts as "at the point" when its location point is within 0.01 internal
            // units of the point in plan (XY only). The caller therefore triggers the door path by
            // passing a door's location point, and the first match wins.
            foreach (FamilyInstance door in doors)
            {
                UV doorUV = JtXYZ.GetUV((door.Location as LocationPoint).Point);
                if(pointUV.DistanceTo(doorUV) < 0.01) 
                {
                    doorFamilyInstance = door;
                    break;
                }                
            }

            Wall doorWall = null;
            if (doorFamilyInstance != null)
            {
                // A door hosted by something other than a wall leaves doorWall null, which sends
                // control to the no-door branch that works from walls only.
                doorWall = doorFamilyInstance.Host is Wall ? doorFamilyInstance.Host as Wall : null;
            }
            
            

            //存在门时查询共线墙，生成连接线
            if (doorFamilyInstance != null && doorWall != null)
            {
               
                List<ElementId> processedIds = new List<ElementId>() { doorWall.Id };

                Room _room = room;
                Wall _doorWall = doorWall;

                Curve _doorWallCurve = doorWall.GetCurve();
                XYZ _doorWallCurveP0 = _doorWallCurve.GetEndPoint(0);
                XYZ _doorWallCurveP1 = _doorWallCurve.GetEndPoint(1);

                XYZ _doorFamilyInstanceNormal = doorFamilyInstance.HandOrientation;
                XYZ _doorFamilyInstanceCenterPoint = doorFamilyInstance.GetPoint();
                // Width of the picked door's type, from GENERIC_WIDTH. It later serves as the
                // offset on the wall behind the door and as the 2.5× length threshold for the gap
                // behind the door.
                double _doorSymbolWidth = doorFamilyInstance.Symbol.get_Parameter(BuiltInParameter.GENERIC_WIDTH).AsDouble();

                //获取门洞轴线直线
                Line _doorSwitchLine = doorFamilyInstance.GetWinDoorLine() as Line;
                Line _doorWallLine = _doorWall.GetCurve() as Line;


                List<Line> parallelLines = new List<Line>();

                //获取平行的墙
                List<Wall> parallelConnectionWalls = GetParallelConnectionWalls(_doorWall, roomWalls);

                Line readlyJoinLine = null;

                // Walls that GetParallelConnectionWalls pairs with the door wall are merged with
                // it into one line. Without such walls, the door wall's own curve is used as it
                // stands.
                if (parallelConnectionWalls != null && parallelConnectionWalls.Count > 0)
                {

                    StringBuilder stringBuilder = new StringBuilder();

                    foreach (Wall item in parallelConnectionWalls)
                    {
                        //记录已经处理的墙体
                        processedIds.Add(item.Id);

                        stringBuilder.Append(item.Id.ToString()+"\n");
                        parallelLines.Add(item.GetCurve() as Line);

                    };
                    //获取连接墙体的连接线
                    readlyJoinLine = GetConnectionCreateLine(_doorWallLine, parallelLines, level);
                }
                else
                {

                    readlyJoinLine = _doorWallLine;
                }

                XYZ readlyJoinLineP0 = readlyJoinLine.GetEndPoint(0);
                XYZ readlyJoinLineP1 = readlyJoinLine.GetEndPoint(1);

                //计算距离门边300的开关放置方向
                XYZ readlyJoinLineDireciton = readlyJoinLine.Direction;
                // The direction of the merged line rotated a quarter turn in plan. It is only used
                // later to probe which side of the door center lies inside the room.
                XYZ doorPlaneDirect = JtXYZ.GetRoteOration(readlyJoinLineDireciton, Math.PI * 0.5, false);

                List<FamilyInstance> directionDoors = new List<FamilyInstance>();
                Dictionary<double, FamilyInstance> doorDistance = new Dictionary<double, FamilyInstance>();

                // Collects doors on the merged line keyed by their distance from the line's start
                // P0, then sorts them ascending so they are visited from P0 toward P1. The door
                // wall's own doors are added alongside the doors on the paired walls.
                if (parallelConnectionWalls != null && parallelConnectionWalls.Count > 0)
                {
                    foreach (FamilyInstance itemDoor in doors)
                    {
                        foreach (Wall itemWall in parallelConnectionWalls)
                        {
                            if (itemDoor.Host.Id.IntegerValue == itemWall.Id.IntegerValue)
                            {
                                doorDistance.Add(itemDoor.GetPoint().DistanceTo(readlyJoinLineP0), itemDoor);
                                break;
                            }
                        }
                    }
                    GetDoorByWalls(new List<Wall>() { doorWall }, doors).ForEach(x => doorDistance.Add(x.GetPoint().DistanceTo(readlyJoinLineP0), x));

                    doorDistance = doorDistance.OrderBy(x => x.Key).ToDictionary(x => x.Key, y => y.Value);
                    directionDoors = doorDistance.Values.ToList();
                }
                else
                {
                    directionDoors = GetDoorByWalls(new List<Wall>() { doorWall }, doors);
                    // With no paired walls, only the door wall's doors are used, sorted by
                    // distance from P0 through GetDoorDistanceByPoint.
                    directionDoors = GetDoorDistanceByPoint(directionDoors, readlyJoinLineP0).Values.ToList();
                }


                // Builds the boundaries of the solid wall stretches along the merged line. The
                // list holds P0, then both edges of each door in order, then P1, so n doors give
                // 2n+2 points.
                List<XYZ> doorWindowPoints = new List<XYZ>();
                doorWindowPoints.Add(readlyJoinLineP0);
          
                foreach (FamilyInstance item in directionDoors)
                {
                    XYZ doorPoint = item.GetPoint();
                    double doorWidth = item.Symbol.get_Parameter(BuiltInParameter.GENERIC_WIDTH).AsDouble();
                    // Door edges are half the type width either side of the door center along the
                    // line. The edge nearer the previous boundary goes first, so the points
                    // alternate between stretch ends and stretch starts. For example, with P0 at 0
                    // and a 1-unit door at 4, the edges are 3.5 and 4.5, and 3.5 is appended
                    // first.
                    XYZ doorEdgeA = doorPoint + readlyJoinLineDireciton * (doorWidth / 2d);
                    XYZ doorEdgeB = doorPoint + readlyJoinLineDireciton.Negate() * (doorWidth / 2d);
                    double distanceA = doorEdgeA.DistanceTo(doorWindowPoints.Last());
                    double distanceB = doorEdgeB.DistanceTo(doorWindowPoints.Last());
                    if (distanceA < distanceB)
                    {
                        doorWindowPoints.Add(doorEdgeA);
                        doorWindowPoints.Add(doorEdgeB);
                    }
                    else
                    {
                        doorWindowPoints.Add(doorEdgeB);
                        doorWindowPoints.Add(doorEdgeA);
                    }
                }
                doorWindowPoints.Add(readlyJoinLineP1);

                
                //门洞长的的话进行分段
                Dictionary<int, List<XYZ>> doorWindowLists = new Dictionary<int, List<XYZ>>();
                // Pairs consecutive points into stretches keyed 0, 2, 4, and so on. For [P0, a1,
                // b1, a2, b2, P1] the stretches are (P0,a1), (b1,a2) and (b2,P1), the wall between
                // openings. Indexing i+1 relies on the point count being even.
                for (int i = 0; i < doorWindowPoints.Count; i += 2)
                {
                    doorWindowLists.Add(i, new List<XYZ>() { doorWindowPoints[i], doorWindowPoints[i + 1] });
                }

                Dictionary<double, List<XYZ>> doorWindowDistance = new Dictionary<double, List<XYZ>>();

                int doorWindowIndex = 0;
                // Reorients each stretch so its first point is the end nearer the picked door's
                // center and keys it by that distance. Equal keys are made distinct by adding 1e-7
                // times a running counter, so two stretches both 0.45 from the center get keys
                // 0.45 and 0.4500001.
                foreach (KeyValuePair<int, List<XYZ>> item in doorWindowLists)
                {
                    List<XYZ> vs = item.Value;
                    double dis1 = vs.First().DistanceTo(_doorFamilyInstanceCenterPoint);
                    double dis2 = vs.Last().DistanceTo(_doorFamilyInstanceCenterPoint);
                    if (dis1 < dis2)
                    {
                        if (doorWindowDistance.ContainsKey(dis1))
                        {
                            doorWindowIndex = doorWindowIndex + 1;
                            doorWindowDistance.Add(dis1 + 0.0000001 * doorWindowIndex, vs);
                        }
                        else
                        {
                            doorWindowDistance.Add(dis1, vs);
                        }
                    }
                    else
                    {
                        if (doorWindowDistance.ContainsKey(dis2))
                        {
                            doorWindowIndex = doorWindowIndex + 1;
                            doorWindowDistance.Add(dis2 + 0.0000001 * doorWindowIndex, new List<XYZ>() { vs.Last(), vs.First() });
                        }
                        else
                        {
                            doorWindowDistance.Add(dis2, new List<XYZ>() { vs.Last(), vs.First() });
                        }
                    }
                }

                // After sorting, the first two keys are the two stretches whose near ends are
                // closest to the door, normally the wall on each side of it.
                doorWindowDistance = doorWindowDistance.OrderBy(x => x.Key).ToDictionary(x => x.Key, y => y.Value);

                Line selectDoorWindowLine = null;
                Line selectDoorWindowLine2 = null;

                var doorWindowKeys = doorWindowDistance.Keys.ToList();

                List<Line> doorWindowLines = new List<Line>();


                // Only stretches longer than `spacing` qualify. They are split by whether their
                // start lies on the HandOrientation side of the door (IsBehindDoor): such a
                // stretch goes into selectDoorWindowLine, and any other into
                // selectDoorWindowLine2.
                for (int i = 0; i < 2; i++)
                {
                    List<XYZ> doorWindow = doorWindowDistance[doorWindowKeys[i]];

                    if (doorWindow.First().DistanceTo(doorWindow.Last()) > JtUnitConversion.MmToFoot( spacing))
                    {
                        if (IsBehindDoor(doorWindow.First(),doorFamilyInstance))
                        {
                            selectDoorWindowLine = Line.CreateBound(doorWindow.First(), doorWindow.Last());
                        }
                        else
                        {
                            selectDoorWindowLine2 = Line.CreateBound(doorWindow.First(), doorWindow.Last());
                        }
                    }
                }


                // For door types whose symbol name contains either of these two markers, the
                // stretch not behind the door is preferred, and the behind stretch is used as-is
                // otherwise. The point is `spacing` along the stretch from its end nearest the
                // door; for example, 300 mm ≈ 0.984 ft on a 10 ft stretch gives parameter 0.0984.
                if(doorFamilyInstance.Symbol.Name.Contains("推拉门") || doorFamilyInstance.Symbol.Name.Contains("TLM"))
                {
                    if (selectDoorWindowLine2 != null)
                        returnPoint = selectDoorWindowLine2.Evaluate(JtUnitConversion.MmToFoot(spacing) / selectDoorWindowLine2.Length, true);
                    else if (selectDoorWindowLine != null)
                        returnPoint = selectDoorWindowLine.Evaluate(JtUnitConversion.MmToFoot(spacing) / selectDoorWindowLine.Length, true);
                }
                else
                {
                    if(selectDoorWindowLine2 != null)
                        returnPoint = selectDoorWindowLine2.Evaluate(JtUnitConversion.MmToFoot(spacing) / selectDoorWindowLine2.Length, true);   
                    else if (selectDoorWindowLine != null)
                    {
                        var doorWinodwWidth = doorWall.Width;
                        // Probes one wall width either side of the door center on the
                        // perpendicular. The side whose probe is inside the room fixes
                        // doorPlaneDirectNormal, the direction pointing into the room.
                        XYZ planePointA = _doorFamilyInstanceCenterPoint + doorPlaneDirect * doorWinodwWidth;
                        XYZ planePointB = _doorFamilyInstanceCenterPoint + doorPlaneDirect.Negate() * doorWinodwWidth;

                        XYZ doorPlaneDirectNormal = null;

                        if (room.IsPointInRoom(planePointA))
                        {
                            doorPlaneDirectNormal = doorPlaneDirect;
                        }
                        else
                        {
                            doorPlaneDirectNormal = doorPlaneDirect.Negate();
                        }

                        // The behind stretch is always accepted when the room side differs from
                        // the door's FacingOrientation. When they match, it is accepted only if it
                        // is longer than 2.5 door widths, for example more than 2.25 m for a 0.9 m
                        // door.
                        if ((doorPlaneDirectNormal.DistanceTo(doorFamilyInstance.FacingOrientation) < 0.01 && selectDoorWindowLine.Length > _doorSymbolWidth * 2.5)|| !(doorPlaneDirectNormal.DistanceTo(doorFamilyInstance.FacingOrientation) < 0.01))
                        {
                            returnPoint = selectDoorWindowLine.Evaluate(JtUnitConversion.MmToFoot(spacing) / selectDoorWindowLine.Length, true);
                        }
                    }
                }

                //门所在墙上无法放置，则在相交墙上计算
                if (returnPoint == null)
                {
                    // Fallback when no stretch on the door wall fits. Each wall crossing the door
                    // wall is classed as behind when either of its endpoints is on the door's
                    // HandOrientation side, and as front otherwise. If several walls fall in one
                    // class, the last one wins, along with its intersection point with the door
                    // wall's line.
                    List<Wall> intersectionWalls = GetIntersectionConnectionWalls(_doorWall, roomWalls);
                    Wall behindWall = null;
                    XYZ behindIntersectionPoint = null;
                    Wall frontWall = null;
                    XYZ frontIntersectionPoint = null;

                    if (intersectionWalls != null)
                    {
                        foreach (Wall itemWall in intersectionWalls)
                        {
                            Curve itemCurve = itemWall.GetCurve();
                            XYZ itemCurveP0 = itemCurve.GetEndPoint(0);
                            XYZ itemCurveP1 = itemCurve.GetEndPoint(1);

                            if (IsBehindDoor(itemCurveP0, doorFamilyInstance) || IsBehindDoor(itemCurveP1, doorFamilyInstance))
                            {
                                behindWall = itemWall;
                                XYZ intersectionPoint = JtLine.GetIntersectionPoint(_doorWallLine, itemCurve as Line, 0, true);
                                if (intersectionPoint != null)
                                {
                                    behindIntersectionPoint = intersectionPoint;
                                }
                            }
                            else
                            {
                                frontWall = itemWall;
                                XYZ intersectionPoint = JtLine.GetIntersectionPoint(_doorWallLine, itemCurve as Line, 0, true);
                                if (intersectionPoint != null)
                                {
                                    frontIntersectionPoint = intersectionPoint;
                                }
                            }
                        }
                    }

                    XYZ frontReturnPoint = null;
                    XYZ behindReturnPoint = null;

                    //门正面的相交墙
                    if (frontWall != null)
                    {
                        // The front wall is merged with its own paired walls. It is added to the
                        // list so its doors are searched too, and the variables from the door-wall
                        // pass are reused for this new line.
                        parallelConnectionWalls = GetParallelConnectionWalls(frontWall, roomWalls);
                        parallelLines = new List<Line>();
                        if (parallelConnectionWalls != null)
                        {
                            parallelConnectionWalls.ForEach(x =>
                            {
                                processedIds.Add(x.Id);
                                parallelLines.Add(x.GetCurve() as Line);
                            });
                            parallelConnectionWalls.Add(frontWall);
                            readlyJoinLine = GetConnectionCreateLine(frontWall.GetCurve() as Line, parallelLines, level);
                        }
                        else
                        {
                            parallelConnectionWalls = new List<Wall>();
                            parallelConnectionWalls.Add(frontWall);
                            readlyJoinLine = frontWall.GetCurve() as Line;
                        }

                        XYZ frontLineP0 = readlyJoinLine.GetEndPoint(0);
                        XYZ frontLineP1 = readlyJoinLine.GetEndPoint(1);
                        readlyJoinLineDireciton = readlyJoinLine.Direction;

                        directionDoors = GetDoorByWalls(parallelConnectionWalls, doors);
                        doorDistance = GetDoorDistanceByPoint(directionDoors, frontIntersectionPoint);

                        if (doorDistance.Count != 0)
                        {
                            // The nearest door to the intersection defines the free run from the
                            // corner to that door's nearer edge. When that run exceeds `spacing`,
                            // the point is placed `spacing` in from whichever end of the merged
                            // front line is nearer the picked door.
                            FamilyInstance nearestDoor = doorDistance.Values.First();
                            XYZ nearestDoorPoint = nearestDoor.GetPoint();
                            double nearestDoorWidth = nearestDoor.Symbol.get_Parameter(BuiltInParameter.GENERIC_WIDTH).AsDouble();
                            XYZ doorEdgeA = nearestDoorPoint + readlyJoinLineDireciton * (nearestDoorWidth / 2d);
                            XYZ doorEdgeB = nearestDoorPoint + readlyJoinLineDireciton.Negate() * (nearestDoorWidth / 2d);
                            double distanceA = doorEdgeA.DistanceTo(frontIntersectionPoint);
                            double distanceB = doorEdgeB.DistanceTo(frontIntersectionPoint);

                            Line frontSpaceLine = null;
                            if (distanceA < distanceB)
                            {
                                frontSpaceLine = Line.CreateBound(frontIntersectionPoint, doorEdgeA);
                            }
                            else
                            {
                                frontSpaceLine = Line.CreateBound(frontIntersectionPoint, doorEdgeB);
                            }

                            if (frontSpaceLine != null && frontSpaceLine.Length > JtUnitConversion.MmToFoot(spacing))
                            {
                                distanceA = frontLineP0.DistanceTo(_doorFamilyInstanceCenterPoint);
                                distanceB = frontLineP1.DistanceTo(_doorFamilyInstanceCenterPoint);
                                if (distanceA < distanceB)
                                {
                                    frontReturnPoint = readlyJoinLine.Evaluate(JtUnitConversion.MmToFoot(spacing) / readlyJoinLine.Length, true);
                                }
                                else
                                {
                                    frontReturnPoint = readlyJoinLine.Evaluate(1 - JtUnitConversion.MmToFoot(spacing) / readlyJoinLine.Length, true);
                                }
                            }
                        }
                        else
                        {
                            // With no doors on the front walls, only the merged line's length is
                            // checked against `spacing`.
                            if (readlyJoinLine.Length > JtUnitConversion.MmToFoot(spacing))
                            {
                                double distance0 = frontLineP0.DistanceTo(_doorFamilyInstanceCenterPoint);
                                double distance1 = frontLineP1.DistanceTo(_doorFamilyInstanceCenterPoint);
                                if (distance0 < distance1)
                                {
                                    frontReturnPoint = readlyJoinLine.Evaluate(JtUnitConversion.MmToFoot(spacing) / readlyJoinLine.Length, true);
                                }
                                else
                                {
                                    frontReturnPoint = readlyJoinLine.Evaluate(1 - JtUnitConversion.MmToFoot(spacing) / readlyJoinLine.Length, true);
                                }
                            }
                        }
                    }

                    //门背面的相交墙，按门宽偏移
                    if (behindWall != null)
                    {
                        // The behind side mirrors the front side, but the offset from the line end
                        // is the picked door's type width rather than `spacing`, so the switch
                        // clears the door. The free run must therefore exceed both values.
                        parallelConnectionWalls = GetParallelConnectionWalls(behindWall, roomWalls);
                        parallelLines = new List<Line>();
                        if (parallelConnectionWalls != null)
                        {
                            parallelConnectionWalls.ForEach(x =>
                            {
                                processedIds.Add(x.Id);
                                parallelLines.Add(x.GetCurve() as Line);
                            });
                            parallelConnectionWalls.Add(behindWall);
                            readlyJoinLine = GetConnectionCreateLine(behindWall.GetCurve() as Line, parallelLines, level);
                        }
                        else
                        {
                            parallelConnectionWalls = new List<Wall>();
                            parallelConnectionWalls.Add(behindWall);
                            readlyJoinLine = behindWall.GetCurve() as Line;
                        }

                        XYZ behindLineP0 = readlyJoinLine.GetEndPoint(0);
                        XYZ behindLineP1 = readlyJoinLine.GetEndPoint(1);
                        readlyJoinLineDireciton = readlyJoinLine.Direction;

                        directionDoors = GetDoorByWalls(parallelConnectionWalls, doors);
                        doorDistance = GetDoorDistanceByPoint(directionDoors, behindIntersectionPoint);

                        if (doorDistance.Count != 0)
                        {
                            FamilyInstance nearestDoor = doorDistance.Values.First();
                            XYZ nearestDoorPoint = nearestDoor.GetPoint();
                            double nearestDoorWidth = nearestDoor.Symbol.get_Parameter(BuiltInParameter.GENERIC_WIDTH).AsDouble();
                            XYZ doorEdgeA = nearestDoorPoint + readlyJoinLineDireciton * (nearestDoorWidth / 2d);
                            XYZ doorEdgeB = nearestDoorPoint + readlyJoinLineDireciton.Negate() * (nearestDoorWidth / 2d);
                            double distanceA = doorEdgeA.DistanceTo(behindIntersectionPoint);
                            double distanceB = doorEdgeB.DistanceTo(behindIntersectionPoint);

                            Line behindSpaceLine = null;
                            if (distanceA < distanceB)
                            {
                                behindSpaceLine = Line.CreateBound(behindIntersectionPoint, doorEdgeA);
                            }
                            else
                            {
                                behindSpaceLine = Line.CreateBound(behindIntersectionPoint, doorEdgeB);
                            }

                            if (behindSpaceLine != null && behindSpaceLine.Length > JtUnitConversion.MmToFoot(spacing) && behindSpaceLine.Length > _doorSymbolWidth)
                            {
                                distanceA = behindLineP0.DistanceTo(_doorFamilyInstanceCenterPoint);
                                distanceB = behindLineP1.DistanceTo(_doorFamilyInstanceCenterPoint);
                                if (distanceA < distanceB)
                                {
                                    // Normalized parameter equal to the door width over the line
                                    // length. For example, 0.9 m on a 4 m line gives 0.225 from
                                    // the end nearer the door.
                                    behindReturnPoint = readlyJoinLine.Evaluate(_doorSymbolWidth / readlyJoinLine.Length, true);
                                }
                                else
                                {
                                    behindReturnPoint = readlyJoinLine.Evaluate(1 - _doorSymbolWidth / readlyJoinLine.Length, true);
                                }
                            }
                        }
                        else
                        {
                            if (readlyJoinLine.Length > JtUnitConversion.MmToFoot(spacing) && readlyJoinLine.Length > _doorSymbolWidth)
                            {
                                double distance0 = behindLineP0.DistanceTo(_doorFamilyInstanceCenterPoint);
                                double distance1 = behindLineP1.DistanceTo(_doorFamilyInstanceCenterPoint);
                                if (distance0 < distance1)
                                {
                                    behindReturnPoint = readlyJoinLine.Evaluate(_doorSymbolWidth / readlyJoinLine.Length, true);
                                }
                                else
                                {
                                    behindReturnPoint = readlyJoinLine.Evaluate(1 - _doorSymbolWidth / readlyJoinLine.Length, true);
                                }
                            }
                        }
                    }

                    //取距离门较近的点位
                    if (frontReturnPoint != null && behindReturnPoint != null)
                    {
                        double frontDistance = frontReturnPoint.DistanceTo(_doorFamilyInstanceCenterPoint);
                        double behindDistance = behindReturnPoint.DistanceTo(_doorFamilyInstanceCenterPoint);
                        if (frontDistance > behindDistance)
                        {
                            returnPoint = behindReturnPoint;
                        }
                        else
                        {
                            returnPoint = frontReturnPoint;
                        }
                    }
                    else
                    {
                        if (frontReturnPoint != null)
                        {
                            returnPoint = frontReturnPoint;
                        }
                        else if (behindReturnPoint != null)
                        {
                            returnPoint = behindReturnPoint;
                        }
                    }
                }
            }
            else
            {
                //未找到门，则放置在墙上

                Dictionary<double, int> wallPoints = GetWallsToPoint(roomWalls, point);
                if (wallPoints.Count > 0)
                {
                    foreach (KeyValuePair<double, int> item in wallPoints)
                    {
                        if (returnPoint != null)
                            break;

                        int wallElementId = item.Value;
                        double wallDistance = item.Key;

                        Wall _wall = Doc.GetElement(new ElementId(wallElementId)) as Wall;

                        double wallWidth = _wall.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM).AsDouble();

                        Wall _doorWall = Doc.GetElement(new ElementId(wallElementId)) as Wall;

                        List<Wall> _parallelWalls = GetParallelConnectionWalls(_doorWall, roomWalls);

                        var _parallelWalls1 = new List<Wall>();

                        if (_parallelWalls != null)
                        {
                            _parallelWalls.ForEach(x => _parallelWalls1.Add(x));
                        }
                        _parallelWalls1.Add(_doorWall);

                        FamilyInstance nearestDoor = null;
                        // Starting value for the nearest-door search, so a door more than 999
                        // units from the point is never chosen. Only doors hosted by this wall or
                        // its paired walls are considered, compared by 3D distance to the point.
                        var miniDistance = 999.0;

                        foreach (FamilyInstance itemDoor in doors)
                        {
                            foreach (Wall itemWall in _parallelWalls1)
                            {
                                if (itemDoor.Host.Id.IntegerValue == itemWall.Id.IntegerValue)
                                {
                                    XYZ itemDoorXYZ = itemDoor.GetPoint();
                                    double tempDis = itemDoorXYZ.DistanceTo(point);


                                    if (tempDis < miniDistance)
                                    {
                                        nearestDoor = itemDoor;
                                        miniDistance = tempDis;
                                    }



                                    break;
                                }
                            }
                        }
                        
                        //没有门的情况，墙边距门边距离300
                        if(nearestDoor == null)
                        {
                            StringBuilder stringBuilder = new StringBuilder();

                            _parallelWalls1.ForEach(x =>
                            {
                                stringBuilder.Append(x.Id.ToString() + ",");
                            });

                            Line wallLine = _wall.GetCurve() as Line;

                            //获取平行的墙构建墙洞宽
                            if (_parallelWalls != null)
                            {
                                List<Line> wallParallelLines = _parallelWalls.Select(x => x.GetCurve() as Line).ToList();
                                wallLine = GetConnectionCreateLine(wallLine, wallParallelLines, level);
                            }

                            //墙长小于门边距离则无法计算
                            if(wallLine.Length < JtUnitConversion.MmToFoot(300))
                            {
                                continue;
                            }
                            
                            //计算保留低值，并按照初始值计算放置位置
                            XYZ wallPoint0 = wallLine.GetEndPoint(0);
                            XYZ wallPoint1 = wallLine.GetEndPoint(1);
                            double wallPointDistance0 = JtXYZ.GetUV(wallPoint0).DistanceTo(JtXYZ.GetUV(point));
                            double wallPointDistance1 = JtXYZ.GetUV(wallPoint1).DistanceTo(JtXYZ.GetUV(point));
                            if(wallPointDistance0 < wallPointDistance1)
                            {
                                returnPoint = wallLine.Evaluate(JtUnitConversion.MmToFoot(spacing) / wallLine.Length, true);
                            }
                            else
                            {
                                returnPoint = wallLine.Evaluate(1 - JtUnitConversion.MmToFoot(spacing) / wallLine.Length, true);
                            }

                            if(returnPoint != null) { break; }
                        }
                        else
                        {

                            Line wallLine = _wall.GetCurve() as Line;

                            //获取平行的墙构建墙洞宽
                            if (_parallelWalls != null)
                            {
                                List<Line> wallParallelLines = _parallelWalls.Select(x => x.GetCurve() as Line).ToList();
                                wallLine = GetConnectionCreateLine(wallLine, wallParallelLines, level);
                            }

                            // With a door, the usable run is from the wall endpoint nearest the
                            // point to the door edge nearest the point. The switch is `spacing`
                            // along that run from the wall end; for example, on a 2 ft run with
                            // 300 mm spacing the parameter is 0.492, giving a point 0.984 ft from
                            // the endpoint.
                            XYZ nearestDoorPoint = nearestDoor.GetPoint();
                            double nearestDoorWidth = nearestDoor.Symbol.get_Parameter(BuiltInParameter.GENERIC_WIDTH).AsDouble();
                            XYZ direction = wallLine.Direction;
                            XYZ pointA = nearestDoorPoint + direction * (nearestDoorWidth / 2d);
                            XYZ pointB = nearestDoorPoint + direction.Negate() * (nearestDoorWidth / 2d);
                            

                            XYZ doorEdgePoint = null;
                            if (point.DistanceTo(pointA) < point.DistanceTo(pointB))
                            {
                                doorEdgePoint = pointA;
                            }
                            else
                            {
                                doorEdgePoint = pointB;
                            }

                            XYZ wallPoint0 = wallLine.GetEndPoint(0);
                            XYZ wallPoint1 = wallLine.GetEndPoint(1);
                            XYZ returnWallPoint = null;
                            if (point.DistanceTo(wallPoint0) < point.DistanceTo(wallPoint1))
                            {
                                returnWallPoint = wallPoint0;
                            }
                            else
                            {
                                returnWallPoint = wallPoint1;
                            }

                            wallLine = Line.CreateBound(returnWallPoint, doorEdgePoint);

                            if (wallLine.Length < JtUnitConversion.MmToFoot(300))
                            {
                                continue;
                            }


                            returnPoint = wallLine.Evaluate(JtUnitConversion.MmToFoot(spacing) / wallLine.Length, true);

                            if (returnPoint != null) { break; }
                        }
                    }
                }
            }

            // Every search failed, so both the point and the out direction are null and callers
            // must check for null.
            if (returnPoint == null)
            {
                _direction = null;
                return null;
            }

            //获取开关放置墙面，并计算距离点位
            Wall returnWall = null;
            Curve returnCurve = null;

            // Among room walls whose curve contains the point (JtXYZ.IsInLine with true), the
            // thickest is kept, and on equal widths the first one found stays.
            foreach (Wall itemWall in roomWalls)
            {
                Curve curve = itemWall.GetCurve();
                if(JtXYZ.IsInLine(returnPoint,curve,true))
                {
                    if (returnWall == null)
                    {
                        returnWall = itemWall;
                        returnCurve = curve;
                    }
                    else
                    {
                        if(returnWall != null && returnWall.Width < itemWall.Width)
                        {
                            returnWall = itemWall;
                            returnCurve = curve;
                        }
                    }
                }
            }

            if (returnWall != null)
            {
                double width = returnWall.Width;
                // The curve is cast to Line, so the chosen wall must be straight. Its direction
                // rotated a quarter turn gives the wall normal in plan.
                XYZ direction = (returnCurve as Line).Direction;
                XYZ direction1 = JtXYZ.GetRoteOration(direction, Math.PI * 0.5, false);
                XYZ point1 = returnPoint + direction1 * width;
                XYZ point2 = returnPoint + direction1.Negate() * width;

                // Probes one wall width along each normal. The point moves half the width toward
                // the side that is inside the room, and that side's normal is returned. For
                // example, a 200 mm wall shifts the point 100 mm, which lands on the room face if
                // the curve runs along the wall's center.
                if (room.IsPointInRoom(point1))
                {
                    returnPoint = returnPoint + direction1 * (width / 2d);
                    _direction = direction1;
                }
                else
                {
                    returnPoint = returnPoint + direction1.Negate() * (width / 2d);
                    _direction = direction1.Negate();
                }


            }
            else
            {
                // When no wall contains the point, the point is returned unchanged with a null
                // direction.
                _direction = null;
            }

            return returnPoint;
            
        }

        /// <summary>
        /// 获取点位到门的距离
        /// </summary>
        /// <param name="doors"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public Dictionary<double,FamilyInstance> GetDoorDistanceByPoint(List<FamilyInstance> doors,XYZ point)
        {
            // An empty door list returns an empty dictionary. Otherwise each door is keyed by its
            // 3D distance from `point`, and distinct doors at exactly the same distance would
            // collide on Add.
            if (doors.Count == 0)
            {
                return new Dictionary<double, FamilyInstance>();
            }

            Dictionary<double,FamilyInstance> doorDistance = new Dictionary<double, FamilyInstance>();

            foreach (FamilyInstance itemDoor in doors)
            {
                XYZ doorPoint = itemDoor.GetPoint();
                doorDistance.Add(doorPoint.DistanceTo(point),itemDoor);
            }

            // Entries are re-inserted in ascending key order, which callers rely on when they read
            // Values.First() as the nearest door.
            doorDistance = doorDistance.OrderBy(x => x.Key).ToDictionary(x => x.Key, y => y.Value);

            return doorDistance;
        }

        /// <summary>
        /// 根据指定墙体获取门
        /// </summary>
        /// <param name="walls"></param>
        /// <param name="doors"></param>
        /// <returns></returns>
        public List<FamilyInstance> GetDoorByWalls(List<Wall> walls,List<FamilyInstance> doors)
        {
            List<FamilyInstance> _FamilyInstances = new List<FamilyInstance>();
            // Matches doors to walls by the integer value of the host's Id. The result keeps the
            // order of the input door list, and each door is added at most once because of the
            // break.
            foreach (FamilyInstance itemDoor in doors)
            {
                foreach (Wall itemWall in walls)
                {
                    if (itemDoor.Host.Id.IntegerValue == itemWall.Id.IntegerValue)
                    {
                        _FamilyInstances.Add(itemDoor);
                        break;
                    }
                }
            }
            return _FamilyInstances;
        }

        /// <summary>
        /// 获取墙体到点位距离
        /// </summary>
        /// <param name="walls"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public Dictionary<double,int> GetWallsToPoint(List<Wall> walls, XYZ point)
        {
            // Maps each wall's distance to the point onto its Id integer value. The distance is
            // measured in plan (GetUV) to whichever endpoint is closer. Callers rebuild the wall
            // with new ElementId from that integer.
            Dictionary<double, int> wallDistance = new Dictionary<double, int>();
            //重复键值偏移量
            double offsetBase = 0.0000001;
            int offsetCount = 1;


            foreach (var wall in walls)
            {
                Curve curve = wall.GetCurve();
                XYZ wallPoint0 = curve.GetEndPoint(0);
                XYZ wallPoint1 = curve.GetEndPoint(1);
                double distance0 = JtXYZ.GetUV(wallPoint0).DistanceTo(JtXYZ.GetUV(point));
                double distance1 = JtXYZ.GetUV(wallPoint1).DistanceTo(JtXYZ.GetUV(point));
                double miniDis = 999d;
                if (distance0 < distance1)
                {
                    miniDis = distance0;
                }
                else
                {
                    miniDis = distance1;
                }
                // A repeated distance gets 1e-7 times a counter added, with the counter starting
                // at 1 and growing on each collision. For example, two walls at 3.0 become keys
                // 3.0 and 3.0000001, and the result is sorted ascending.
                if (!wallDistance.ContainsKey(miniDis))
                {
                    wallDistance.Add(miniDis,wall.Id.IntegerValue);
                }
                else
                {
                    wallDistance.Add(miniDis + offsetBase * offsetCount, wall.Id.IntegerValue);
                    offsetCount++;
                }
            }
            wallDistance = wallDistance.OrderBy(x => x.Key).ToDictionary(x => x.Key, y => y.Value);

            return wallDistance;
        }

        /// <summary>
        /// 获取连接相交连接线/平行等距线墙体
        /// </summary>
        /// <param name="baseWall"></param>
        /// <param name="walls"></param>
        /// <returns></returns>
        private List<Wall> GetConnectionWalls(Wall baseWall, List<Wall> walls)
        {
            List<Wall> connectionWalls = new List<Wall>();

            ElementId exceptWallId = baseWall.Id;
            Line baseHostWallLine = JtCurve.GetLine(JtElement.GetCurve(baseWall));

            // Keeps every wall except the base wall for which JtLine either reports an
            // intersection point or a parallel-lines point with the base wall's line. It returns
            // null rather than an empty list when nothing matches.
            foreach (Wall itemWall in walls)
            {
                if (JtElementId.IsEquals(itemWall.Id, exceptWallId))
                {
                    continue;
                }

                Line itemLine = JtCurve.GetLine(JtElement.GetCurve(itemWall));


                XYZ intersectionPoint = JtLine.GetIntersectionPoint(baseHostWallLine, itemLine, 0, false);
                XYZ parallelLinesPoint = JtLine.GetParallelLinesPoint(baseHostWallLine, itemLine, 0);

                if (intersectionPoint != null || parallelLinesPoint != null)
                {
                    connectionWalls.Add(itemWall);
                }
            }

            if (connectionWalls.Count > 0)
            {
                return connectionWalls;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// 获取相关相交连接线/平行等距离线墙体
        /// </summary>
        /// <param name="baseWall"></param>
        /// <param name="walls"></param>
        /// <returns></returns>
        private List<Wall> GetIntersectionConnectionWalls(Wall baseWall, List<Wall> walls)
        {
            List<Wall> connectionWalls = new List<Wall>();

            ElementId exceptWallId = baseWall.Id;
            Line baseHostWallLine = JtCurve.GetLine(JtElement.GetCurve(baseWall));

            // Same filtering with only the intersection test. It returns null when no wall
            // matches, so callers such as the crossing-wall fallback must check for null before
            // iterating.
            foreach (Wall itemWall in walls)
            {
                if (JtElementId.IsEquals(itemWall.Id, exceptWallId))
                {
                    continue;
                }

                Line itemLine = JtCurve.GetLine(JtElement.GetCurve(itemWall));
                XYZ intersectionPoint = JtLine.GetIntersectionPoint(baseHostWallLine, itemLine, 0, false);
                if (intersectionPoint != null)
                {
                    connectionWalls.Add(itemWall);
                }
            }

            if (connectionWalls.Count > 0)
            {
                return connectionWalls;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// 获取平行等距离线墙体
        /// </summary>
        /// <param name="baseWall"></param>
        /// <param name="walls"></param>
        /// <returns></returns>
        private List<Wall> GetParallelConnectionWalls(Wall baseWall, List<Wall> walls)
        {
            List<Wall> connectionWalls = new List<Wall>();

            ElementId exceptWallId = baseWall.Id;
            Line baseHostWallLine =JtCurve.GetLine( JtElement.GetCurve(baseWall));

            // Keeps the walls for which JtLine.GetParallelLinesPoint returns a point with the base
            // wall's line at Z 0. The base wall itself is skipped, and null is returned when
            // nothing matches.
            foreach (Wall itemWall in walls)
            {
                if (JtElementId.IsEquals(itemWall.Id, exceptWallId))
                {
                    continue;
                }

                Line itemLine = JtCurve.GetLine(JtElement.GetCurve(itemWall));
                
                XYZ parallelLinesPoint =JtLine.GetParallelLinesPoint(baseHostWallLine, itemLine, 0);

                if ( parallelLinesPoint != null)
                {
                    connectionWalls.Add(itemWall);
                }
            }

            if (connectionWalls.Count > 0)
            {
                return connectionWalls;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// 根据指定墙获取连接线，所有线位于同一个平线内
        /// </summary>
        /// <param name="hostLine"></param>
        /// <param name="insterLines"></param>
        /// <param name="baseZ"></param>
        /// <returns></returns>
        private Line GetConnectionCreateLine(Line hostLine, List<Line> insterLines,double baseZ)
        {
            Line readlyJoinLine = hostLine;
            // Single pass over the lines. When an item shares a point TXYZ with the current line,
            // the line is rebuilt from its endpoint away from TXYZ to the item's endpoint away
            // from TXYZ. For example, (0,0)-(5,0) merged with (5,0)-(9,0) gives (0,0)-(9,0).
            foreach (Line item in insterLines)
            {
                XYZ TXYZ = JtLine.GetParallelLinesPoint(readlyJoinLine, item, baseZ);
                //存在平行线情况
                if(TXYZ != null)
                {
                    XYZ preSwitchLineP0 = null;
                    XYZ preSwitchLineP1 = null;

                    XYZ wallLineP0 = readlyJoinLine.GetEndPoint(0);
                    XYZ placedWallLineP0 = item.GetEndPoint(0);
                    XYZ wallLineP1 = readlyJoinLine.GetEndPoint(1);
                    XYZ placedWallLineP1 = item.GetEndPoint(1);

                    // Endpoints within 0.001 of the shared point are treated as the shared end. An
                    // item that reports no shared point is skipped and never retried, so the
                    // result can depend on the order of insterLines.
                    if (JtXYZ.IsEqual(wallLineP0, TXYZ, 0.001))
                    {
                        preSwitchLineP0 = wallLineP1;
                    }
                    else
                    {
                        preSwitchLineP0 = wallLineP0;
                    }

                    if (JtXYZ.IsEqual(placedWallLineP0, TXYZ, 0.001))
                    {
                        preSwitchLineP1 = placedWallLineP1;
                    }
                    else
                    {
                        preSwitchLineP1 = placedWallLineP0;
                    }

                    readlyJoinLine = Line.CreateBound(preSwitchLineP0, preSwitchLineP1);

                    continue;
                }
            }
            return readlyJoinLine;
        }

        /// <summary>
        /// 判断点位在门的背面
        /// </summary>
        /// <param name="point"></param>
        /// <param name="door"></param>
        /// <returns></returns>
        public bool IsBehindDoor(XYZ point, FamilyInstance door)
        {
            // Works in plan around the door center. The point's Z is set to the door's, and the
            // point is projected onto a segment running one door width from the center along
            // FacingOrientation.
            XYZ doorCenterPoint = door.GetPoint();
            double width = door.Symbol.get_Parameter(BuiltInParameter.GENERIC_WIDTH).AsDouble();
            XYZ normal = door.FacingOrientation;
            XYZ handDirect = door.HandOrientation;
            XYZ doorAppear = doorCenterPoint + normal * width;
            Line doorFacingLine = Line.CreateBound(doorCenterPoint, doorAppear);

            point = new XYZ(point.X, point.Y, doorCenterPoint.Z);

            XYZ pointProject = JtXYZ.GetProject(point, doorFacingLine);

            // A projection at the center means the point lies on the door's hand axis. It then
            // counts as behind only when the direction from center to point matches
            // HandOrientation within 0.01.
            if (pointProject.DistanceTo(doorCenterPoint) < 0.01)
            {
                XYZ pointDirection = Line.CreateBound(doorCenterPoint, point).Direction;

                if (pointDirection.DistanceTo(handDirect) < 0.01)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                XYZ point2Pro = Line.CreateBound(pointProject, doorCenterPoint).Direction;


                // Points projecting farther than one door width along the facing line, or lying on
                // the back side (away from the facing, where the leaf does not open), are never
                // counted as behind.
                if (pointProject.DistanceTo(doorCenterPoint) > width || point2Pro.DistanceTo(normal) < 0.01)
                {
                    return false;
                }
                else
                {
                    // Otherwise, the offset from the projection to the point must match
                    // HandOrientation within 0.01 for the point to count as behind, so points on
                    // the opposite hand side return false.
                    Line line = Line.CreateBound(pointProject, point);

                    if (line.Direction.DistanceTo(handDirect) < 0.01)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }
    }
}

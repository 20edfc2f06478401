/*
 * Builds closed outline curves around a set of Revit rooms and, in GetRoomLines, offsets those
 * outlines. Walls that host an opening reported by more than one room have their curves cut at
 * that opening. GetRoomLineList and GetRoomLineList2 follow the same path. They gather each room's
 * boundary elements and curves with GetBoundsIsWallAndCurve2, then split the host walls' curves
 * opening by opening. They add the untouched wall and non-wall curves, drop exact duplicates,
 * bridge loose ends with ClosedArea, and report failure when the grouped lines do not close.
 * GetRoomLineList2 tags each piece with a WallCorrespondenceEntity, so GetRoomLines can offset
 * each line by its own amount and rejoin corners with HandLineRemainsConnected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water
{
    /// <summary>
    /// Holds no fields, so each method works only on its arguments and on the Revit document passed
    /// in.
    /// </summary>
    public static class WaterGetRoomCurves
    {
        /// <summary>
        /// 获取房间线
        /// </summary>
        /// <param name="roomsAnd">房间</param>
        /// <returns></returns>
        public static List<Curve> GetRoomLineList(this List<Room> roomsAnd, Document Doc, double zValue, out StringBuilder catchMessage, out StringBuilder userMessage)
        {
            // GetRoomLineList returns the rooms' outline as curves at height zValue, with openings
            // cut out of their host walls and the jamb lines added as plain curves. It returns
            // null when the outline does not close or an exception is raised. Both builders are
            // created before the try, so the out parameters are set on every return path,
            // including the catch.
            catchMessage = new StringBuilder();
            userMessage = new StringBuilder();
            try
            {

                // Receives every curve of the final outline in this order: jamb lines at each
                // opening, split wall pieces, walls without a shared opening, then the kept
                // non-wall curves.
                List<Curve> currentRoomCurveLists = new List<Curve>();
                List<WaterGetRoomCurveEntity> waterGetRoomCurveEntityList = new List<WaterGetRoomCurveEntity>();
                // Gets one entry per boundary segment of every room. The later code compares these
                // entries by element Id, so one wall can stand behind several entries, for example
                // one for each face of a wall between two rooms.
                Dictionary<Autodesk.Revit.DB.Element, Curve> allDictionary = new Dictionary<Autodesk.Revit.DB.Element, Curve>();//存储问题中所有的 墙线号
                foreach (Room room in roomsAnd)
                {
                    Dictionary<Autodesk.Revit.DB.Element, Curve> diction1 = GetBoundsIsWallAndCurve2(room, Doc);

                    if (diction1 != null)
                    {
                        foreach (var curveItem in diction1)
                        {
                            allDictionary.Add(curveItem.Key, curveItem.Value);
                        }

                    }
                }
                // Second pass over the rooms. It builds one WaterGetRoomCurveEntity per room from
                // that room's boundary and the number of its segments each element Id supplies;
                // the non-wall filter near the end reads these counts.
                foreach (Room room in roomsAnd)
                {
                    Dictionary<Autodesk.Revit.DB.Element, Curve> diction = GetBoundsIsWallAndCurve2(room, Doc);
                    Dictionary<ElementId, int> dictionElementIdAndInt = new Dictionary<ElementId, int>();

                    //重复线段与id数
                    foreach (var boundaryItem in diction)
                    {
                        var ID = boundaryItem.Key.Id;
                        // star counts the entries of this room that share the Id, the entry itself
                        // included. A wall cut into two segments by a column gives 2 for both
                        // entries. The ContainsKey check then keeps a single count per Id.
                        int star = 0;
                        foreach (var otherBoundaryItem in diction)
                        {
                            var ID2 = otherBoundaryItem.Key.Id;
                            if (ID == ID2)
                            {
                                star++;
                            }
                        }
                        if (dictionElementIdAndInt.ContainsKey(ID))
                            continue;
                        dictionElementIdAndInt.Add(ID, star);
                    }

                    WaterGetRoomCurveEntity waterGetRoomCurveEntity = new WaterGetRoomCurveEntity(room, diction, dictionElementIdAndInt);

                    waterGetRoomCurveEntityList.Add(waterGetRoomCurveEntity);
                }
                //获取房间里面墙和门的关系
                Dictionary<FamilyInstance, Wall> summaryWallAndDoor = new Dictionary<FamilyInstance, Wall>();
                List<FamilyInstance> allDoorList = new List<FamilyInstance>();
                // Collects openings that more than one room reports. An opening goes into
                // summaryWallAndDoor only when allDoorList already holds it from an earlier room.
                // So with rooms A and B sharing door D, D is added while B is processed, mapped to
                // its host cast to Wall. allDoorList grows only after the inner loop, so a room's
                // own list is never matched against itself.
                foreach (Room room in roomsAnd)
                {
                    List<FamilyInstance> DoorsIncludingWindows = room.GetDoors(Doc);
                    foreach (FamilyInstance summaryDoorsIncludingWindow in DoorsIncludingWindows)
                    {
                        bool isAdd = true;
                        foreach (FamilyInstance allDoor in allDoorList)
                        {
                            if (summaryDoorsIncludingWindow.Id == allDoor.Id)
                            {
                                isAdd = false;
                                break;
                            }
                        }
                        if (!isAdd)
                            summaryWallAndDoor.Add(summaryDoorsIncludingWindow, summaryDoorsIncludingWindow.Host as Wall);
                        else
                            continue;
                    }
                    allDoorList.AddRange(DoorsIncludingWindows);
                }

                //去除掉多余得墙
                List<Wall> allWall = new List<Wall>();
                // allWall becomes the distinct host walls of those shared openings, compared by
                // Id, in the order first seen.
                foreach (var summaryWallAndDoorItem in summaryWallAndDoor)
                {
                    bool isAdd = true;
                    foreach (var addWall in allWall)
                    {
                        if (summaryWallAndDoorItem.Value.Id == addWall.Id)
                        {
                            isAdd = false;
                            break;
                        }
                    }
                    if (isAdd)
                        allWall.Add(summaryWallAndDoorItem.Value);
                }

                //获取一个墙身里面得所有门
                Dictionary<Wall, List<FamilyInstance>> restoreMostJustToWallObjectsInformation = new Dictionary<Wall, List<FamilyInstance>>();
                //声明接收集合
                Dictionary<Wall, List<Curve>> currentWallAndCurve = new Dictionary<Wall, List<Curve>>();
                // Maps each host wall to the shared openings it hosts. allWall was built from the
                // same dictionary values, so every wall here gets at least one opening.
                foreach (Wall openingHostWall in allWall)
                {
                    List<FamilyInstance> familyInstanceList = new List<FamilyInstance>();
                    foreach (var summaryWallAndDoorItem in summaryWallAndDoor)
                    {
                        if (openingHostWall.Id == summaryWallAndDoorItem.Value.Id)
                            familyInstanceList.Add(summaryWallAndDoorItem.Key);
                    }
                    if (familyInstanceList != null && familyInstanceList.Count > 0)
                        restoreMostJustToWallObjectsInformation.Add(openingHostWall, familyInstanceList);
                }
                //找到一个墙所有线段
                foreach (Wall openingHostWall in allWall)
                {
                    // Collects every boundary curve, from all rooms, whose element is this host
                    // wall. A wall between two listed rooms therefore brings both faces. A wall
                    // with no boundary curve gets no entry in currentWallAndCurve.
                    List<Curve> wallCurveList = new List<Curve>();
                    foreach (var allDictionaryItem in allDictionary)
                    {
                        if (allDictionaryItem.Key is Wall)
                        {
                            Wall wallLimp = allDictionaryItem.Key as Wall;

                            if (openingHostWall.Id == wallLimp.Id)
                            {
                                wallCurveList.Add(allDictionaryItem.Value);
                            }
                            else
                                continue;
                        }
                        else
                            continue;
                    }
                    if (wallCurveList != null && wallCurveList.Count > 0)
                        currentWallAndCurve.Add(openingHostWall, wallCurveList);
                }
                // Cuts the wall's curves once per opening. workingWallCurves starts as the wall's
                // boundary curves. After each opening it is replaced by that opening's output, so
                // a second opening on the same wall cuts the pieces the first one left.
                // originalWallCurves keeps the uncut curves for the filter after the loop.
                foreach (var summ in restoreMostJustToWallObjectsInformation)
                {
                    List<Curve> splitWallCurves = new List<Curve>();
                    List<FamilyInstance> familyInstances = summ.Value;
                    List<Curve> workingWallCurves = new List<Curve>();
                    foreach (KeyValuePair<Wall, List<Curve>> currentWallAndCurveItem in currentWallAndCurve)
                    {
                        if (summ.Key.Id == currentWallAndCurveItem.Key.Id)
                        {
                            workingWallCurves.AddRange(currentWallAndCurveItem.Value);
                            break;
                        }
                    }
                    List<Curve> originalWallCurves = new List<Curve>();
                    originalWallCurves.AddRange(workingWallCurves);

                    foreach (FamilyInstance doorOrWindow in familyInstances)
                    {
                        splitWallCurves.Clear();
                        // The opening comes back as a line from GetWinDoorLine; its two end points
                        // are projected onto every working curve to find where the opening crosses
                        // it.
                        Line doorOrWindowLine = doorOrWindow.GetWinDoorLine();
                        XYZ doorPoint1 = doorOrWindowLine.GetEndPoint(0);
                        XYZ doorPoint2 = doorOrWindowLine.GetEndPoint(1);
                        FunctionCommon.SplitRectangle.SplitRectangle.HandleCurves(workingWallCurves);
                        foreach (Curve wallCurveItem in workingWallCurves)
                        {
                            Line wallLine = wallCurveItem.GetLine();
                            XYZ point1 = wallLine.GetEndPoint(0);
                            XYZ point2 = wallLine.GetEndPoint(1);
                            // point1Value and point2Value are the projections of the opening's end
                            // points onto the wall curve's line. IsInLine then tells whether each
                            // projection falls on the bounded curve itself.
                            XYZ point1Value = doorPoint1.GetProject(wallLine);
                            XYZ point2Value = doorPoint2.GetProject(wallLine);
                            //两点都在线上 帽檐上将线打断
                            if (point1Value.IsInLine(wallLine) && point2Value.IsInLine(wallLine))
                            {
                                // Both projections fall on this curve, so the opening cuts it. The
                                // two jamb lines, from the wall face to the opening's end points,
                                // go straight into the result. Only the parts of the curve outside
                                // the opening are passed on to the next opening.
                                currentRoomCurveLists.Add(Line.CreateBound(point1Value, doorPoint1));
                                currentRoomCurveLists.Add(Line.CreateBound(point2Value, doorPoint2));
                                // Pairs each projection with the curve end it is nearer to.
                                // Example: a curve from (0,0) to (10,0) with projections at 3 and
                                // 6 keeps the pieces 3–0 and 6–10. If the opening line runs the
                                // other way, the projections arrive as 6 and 3, the else branch
                                // runs, and the same two pieces result.
                                if (point1.DistanceTo(point1Value) < point1.DistanceTo(point2Value))
                                {
                                    //转换一个方向
                                    if (point1Value.DistanceTo(point1) > 0.003)
                                    {
                                        // A piece of 0.003 or less is dropped, so an opening flush
                                        // with a curve end leaves no stub.
                                        splitWallCurves.Add(Line.CreateBound(point1Value, point1));
                                    }
                                    if (point2Value.DistanceTo(point2) > 0.003)
                                    {
                                        splitWallCurves.Add(Line.CreateBound(point2Value, point2));
                                    }
                                }
                                else
                                {
                                    if (point2Value.DistanceTo(point1) > 0.003)
                                    {
                                        splitWallCurves.Add(Line.CreateBound(point2Value, point1));
                                    }
                                    if (point1Value.DistanceTo(point2) > 0.003)
                                    {
                                        splitWallCurves.Add(Line.CreateBound(point1Value, point2));
                                    }
                                }
                            }
                            //两点都不在现线上
                            else
                            {
                                // The projections are not both on this curve, so the whole curve
                                // is kept. The along1/along2 test below decides whether trimmed
                                // pieces are added as well.
                                splitWallCurves.Add(wallCurveItem);
                                // 门洞不在此段上（在其一端之外，如同一墙上另一房间的一段）时，此段保持原样
                                double along1 = (point1Value - point1).DotProduct(wallLine.Direction);
                                double along2 = (point2Value - point1).DotProduct(wallLine.Direction);
                                if ((along1 <= 0 && along2 <= 0) || (along1 >= wallLine.Length && along2 >= wallLine.Length))
                                {
                                    continue;
                                }
                                // Reached when one projection lies inside the curve or the two
                                // straddle it, say at 4 and 12 on a curve of length 10. The
                                // nearer-end pairing then adds the pieces 4–0 and 12–10 beside the
                                // whole curve.
                                if (point1.DistanceTo(point1Value) < point1.DistanceTo(point2Value))
                                {
                                    //转换一个方向
                                    if (point1Value.DistanceTo(point1) > 0.003)
                                    {
                                        splitWallCurves.Add(Line.CreateBound(point1Value, point1));
                                    }
                                    if (point2Value.DistanceTo(point2) > 0.003)
                                    {
                                        splitWallCurves.Add(Line.CreateBound(point2Value, point2));
                                    }
                                }
                                else
                                {
                                    if (point2Value.DistanceTo(point1) > 0.003)
                                    {
                                        splitWallCurves.Add(Line.CreateBound(point2Value, point1));
                                    }
                                    if (point1Value.DistanceTo(point2) > 0.003)
                                    {
                                        splitWallCurves.Add(Line.CreateBound(point1Value, point2));
                                    }
                                }

                                var door = doorOrWindow.Host;

                                var hostWall = door as Wall;

                                // Half the value of the host wall type's "厚度" parameter sets the
                                // length of the short lines added at the opening's end points.
                                double value = hostWall.WallType.GetParameters("厚度").FirstOrDefault().AsDouble() / 2;

                                // For each direction GetVertical returns, a line of that half
                                // length is added from both opening end points. The marks
                                // therefore stand out from the opening line on each returned side.
                                var doorLineDirectionList = doorOrWindowLine.Direction.GetVertical();

                                foreach (var verticalDirection in doorLineDirectionList)
                                {
                                    XYZ point1doorv1 = doorPoint1 + value * verticalDirection;
                                    splitWallCurves.Add(Line.CreateBound(doorPoint1, point1doorv1));

                                    XYZ point1doorv2 = doorPoint2 + value * verticalDirection;
                                    splitWallCurves.Add(Line.CreateBound(doorPoint2, point1doorv2));

                                    using (Transaction trans = new Transaction(Doc, "asf"))
                                    {
                                        trans.Start();
                                        Doc.Create.NewDetailCurve(Doc.ActiveView, Line.CreateBound(doorPoint1, point1doorv1));
                                        Doc.Create.NewDetailCurve(Doc.ActiveView, Line.CreateBound(doorPoint2, point1doorv2));
                                        trans.Commit();
                                    }
                                }
                            }
                        }
                        // This opening's output becomes the input for the next opening on the same
                        // wall.
                        workingWallCurves.Clear();
                        workingWallCurves.AddRange(splitWallCurves);
                    }
                    // After the last opening, splitWallCurves holds this wall's final pieces. A
                    // piece whose two ends match an original boundary curve of the wall, in either
                    // direction, is an uncut curve and is not added. Only the new pieces reach the
                    // result.
                    foreach (Curve curveItem in splitWallCurves)
                    {
                        bool isMatch = false;
                        foreach (var originalWallCurve in originalWallCurves)
                        {
                            if (isDoesItMatter(originalWallCurve.GetLine(), curveItem.GetLine()))
                            {
                                isMatch = true;
                                break;
                            }
                        }
                        if (isMatch == false)
                        {
                            currentRoomCurveLists.Add(curveItem);
                        }
                        else
                            continue;
                    }
                }

                // Boundary curves of walls that host no shared opening go into the result
                // unchanged, one per segment.
                foreach (var allDictionaryItem in allDictionary)
                {
                    if (allDictionaryItem.Key is Wall)
                    {
                        bool isAdd = true;
                        foreach (var allWallitem in allWall)
                        {
                            if (allWallitem.Id == allDictionaryItem.Key.Id)
                            {
                                isAdd = false;
                                break;
                            }
                        }
                        if (isAdd)
                        {
                            currentRoomCurveLists.Add(allDictionaryItem.Value);
                        }
                    }
                    else
                        continue;
                }
                // Handles non-wall boundary elements only. count1 is how many non-wall entries
                // with this Id the room entities hold in elemAndCurve. count2 is the count stored
                // for this Id in elemIdAndCount, taken from the last entity that has it, since the
                // break leaves only the inner loop.
                foreach (var allDictionaryItem in allDictionary)
                {
                    if (allDictionaryItem.Key is Wall)
                        continue;
                    int count1 = 0;
                    int count2 = 0;
                    foreach (WaterGetRoomCurveEntity waterGetRoomCurveEntityItem in waterGetRoomCurveEntityList)
                    {
                        foreach (var elemAndCurveItem in waterGetRoomCurveEntityItem.elemAndCurve)
                        {
                            if (elemAndCurveItem.Key is Wall)
                                continue;
                            else
                            {
                                if (allDictionaryItem.Key.Id == elemAndCurveItem.Key.Id)
                                    count1++;
                            }
                        }
                    }
                    foreach (WaterGetRoomCurveEntity waterGetRoomCurveEntityItem in waterGetRoomCurveEntityList)
                    {
                        foreach (var elemIdAndCountItem in waterGetRoomCurveEntityItem.elemIdAndCount)
                        {
                            if (elemIdAndCountItem.Key == allDictionaryItem.Key.Id)
                            {
                                count2 = elemIdAndCountItem.Value;
                                break;
                            }
                        }

                    }
                    // A curve is skipped when its element supplies more entries across rooms than
                    // in one room. If the entities hold the boundaries and counts built above, an
                    // element bounding rooms A and B with one segment each gives count1 = 2 and
                    // count2 = 1 and is skipped. One bounding only A gives 1 and 1 and is kept.
                    if (count1 > count2)
                        continue;
                    currentRoomCurveLists.Add(allDictionaryItem.Value);
                }

                //去掉不全的
                int no2 = 0;
                // Removes duplicates. A curve is dropped when another curve has the same start and
                // the same end within 0.001. After each removal, no2 = -1 followed by no2++
                // restarts the scan at index 0. Three copies of a curve shrink to one. Two curves
                // that match only with their ends swapped are both kept.
                while (no2 < currentRoomCurveLists.Count)
                {
                    XYZ data2SSS = currentRoomCurveLists[no2].GetEndPoint(0);
                    XYZ data2EEE = currentRoomCurveLists[no2].GetEndPoint(1);
                    int count3 = 0;

                    for (int go3 = 0; go3 < currentRoomCurveLists.Count; go3++)
                    {
                        XYZ dataSSS = currentRoomCurveLists[go3].GetEndPoint(0);
                        XYZ dataEEE = currentRoomCurveLists[go3].GetEndPoint(1);

                        if (data2SSS.IsEqual(dataSSS, 0.001) && data2EEE.IsEqual(dataEEE, 0.001))
                        {
                            count3++;
                        }
                    }
                    if (count3 > 1)
                    {
                        currentRoomCurveLists.Remove(currentRoomCurveLists[no2]);
                        no2 = -1;
                    }
                    no2++;
                }
                // HandleCurves runs first. Each curve is then rebuilt as a Line at height zValue,
                // so the gap search in ClosedArea compares points on one level.
                FunctionCommon.SplitRectangle.SplitRectangle.HandleCurves(currentRoomCurveLists);
                List<Curve> splitCurves = new List<Curve>();
                splitCurves.AddRange(currentRoomCurveLists);
                List<Curve> unitedCurves = new List<Curve>();
                foreach (var splitCurve in splitCurves)
                {
                    Line curveLine = splitCurve.GetLine();
                    unitedCurves.Add(curveLine.UniteZ(zValue));
                }
                // ClosedArea adds bridges across gaps shorter than 5 between loose ends and
                // returns them together with all the given curves.
                List<Curve> finalyCurves = ClosedArea(unitedCurves);
                FunctionCommon.SplitRectangle.SplitRectangle.HandleCurves(finalyCurves);
                var newFinalyLineSs = new List<Line>();

                foreach (var finalyCurve in finalyCurves)
                {
                    newFinalyLineSs.Add(finalyCurve.GetLine());
                }
                // CombinationLine splits the lines into groups, and LineGroupSorting returns a
                // bool for each group's curves.
                List<List<Line>> groupFinaly = newFinalyLineSs.CombinationLine();
                // isClosed is overwritten for every group, so only the last group's result decides
                // success.
                var isClosed = true;
                foreach (var groupFinalyItem in groupFinaly)
                {
                    List<Curve> curveList = new List<Curve>();
                    foreach (var groupLine in groupFinalyItem)
                    {
                        curveList.Add(groupLine);
                    }
                    isClosed = curveList.LineGroupSorting();
                }
                // An open outline is reported to the user and yields null. A closed one returns
                // finalyCurves, which include the bridge lines from ClosedArea.
                if (!isClosed)
                {
                    userMessage.AddLine("处理房间线失败,未能形成闭合区域!");
                    return null;
                }
                else
                    return finalyCurves;
            }
            catch (Exception e)
            {
                // Any exception is written to both builders and then falls through to return null.
                userMessage.AddLine("处理房间线失败");
                catchMessage.AddLine(JtException.ExceptionMessage(e, null));
            }
            return null;
        }
        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static bool isDoesItMatter(this Line line1, Line line2)
        {
            // Returns true when each end of line1 lies within 0.001 of one of line2's ends, in
            // either orientation, so (0,0)-(5,0) matches (5,0)-(0,0). Only end points are
            // compared: a shorter line lying inside line2 does not match.
            bool isMatch = true;
            XYZ newDo2SS = line1.GetEndPoint(0);
            XYZ newDo2EE = line1.GetEndPoint(1);
            XYZ newDo3SSS = line2.GetEndPoint(0);
            XYZ newDo3EEE = line2.GetEndPoint(1);
            if ((newDo2SS.IsEqual(newDo3SSS, 0.001) || newDo2SS.IsEqual(newDo3EEE, 0.001)) && (newDo2EE.IsEqual(newDo3SSS, 0.001) || newDo2EE.IsEqual(newDo3EEE, 0.001)))
            {
            }
            else
            {
                isMatch = false;
            }
            return isMatch;
        }

        /// <summary>
        /// 闭合图形
        /// </summary>
        /// <param name="curves">线</param>
        /// <returns></returns>
        public static List<Curve> ClosedArea(this List<Curve> curves)
        {

            // Bridges small gaps between curves. End points are grouped into clusters within 0.001
            // of each other, and a cluster with a single point is a loose end. Each unused loose
            // end is joined to its nearest other loose end when that gap is under 5. The result
            // holds the bridges first and then every input curve; the input list itself is not
            // changed.
            List<Curve> resultCurves = new List<Curve>();
            //起点终点集合
            List<XYZ> points = new List<XYZ>();
            //包含值
            Dictionary<XYZ, List<XYZ>> bekcs = new Dictionary<XYZ, List<XYZ>>();

            foreach (var curve in curves)
            {
                //起点
                var fromPoint = curve.GetEndPoint(0);
                //终点
                var toPoint = curve.GetEndPoint(1);

                bool isNewAddFrom = true;
                foreach (var bekc in bekcs)
                {
                    // A point joins the first cluster whose key lies within 0.001, otherwise it
                    // starts a new cluster. In a closed chain each cluster ends up with two
                    // points, one from each curve meeting there.
                    if (bekc.Key.DistanceTo(fromPoint) < 0.001)
                    {
                        bekc.Value.Add(fromPoint);
                        isNewAddFrom = false;
                        break;
                    }
                }
                if (isNewAddFrom)
                    bekcs.Add(fromPoint, new List<XYZ>() { fromPoint });

                bool isNewAddTo = true;
                foreach (var bekc in bekcs)
                {
                    if (bekc.Key.DistanceTo(toPoint) < 0.001)
                    {
                        bekc.Value.Add(toPoint);
                        isNewAddTo = false;
                        break;
                    }
                }
                if (isNewAddTo)
                    bekcs.Add(toPoint, new List<XYZ>() { toPoint });

            }

            // Only clusters with exactly one point become loose ends; a point where three curves
            // meet is not one.
            foreach (KeyValuePair<XYZ, List<XYZ>> bekc in bekcs)
            {
                if (bekc.Value.Count == 1)
                    points.Add(bekc.Key);
            }

            List<XYZ> collyXys = new List<XYZ>();
            // Example: loose ends at x = 0, 2, 20 and 21 along a line. From 0 the nearest is 2,
            // giving the bridge 0–2, and 2 is marked used. 2 is then skipped, 20 is bridged to 21,
            // and 21 is skipped. A loose end whose nearest partner is 8 away gets no bridge.
            foreach (XYZ startPoints in points)
            {
                if (collyXys.Contains(startPoints))
                    continue;
                else
                {
                    var toPoint = new XYZ();
                    double lenMin = double.MaxValue;
                    foreach (XYZ toPoints in points)
                    {
                        // Points within 0.001 of the start are ignored, so a loose end is never
                        // paired with itself.
                        if (startPoints.DistanceTo(toPoints) < 0.001)
                            continue;
                        if (startPoints.DistanceTo(toPoints) < lenMin)
                        {
                            lenMin = startPoints.DistanceTo(toPoints);
                            toPoint = toPoints;
                        }
                    }
                    Line line = Line.CreateBound(startPoints, toPoint);
                    // Only the target goes into collyXys. The start is left out of it because it
                    // comes first in the loop and is never visited again.
                    if (line.Length < 5)
                    {
                        collyXys.Add(toPoint);
                        resultCurves.Add(line);
                    }
                }
            }
            resultCurves.AddRange(curves);
            return resultCurves;
        }

        /// <summary>
        /// 获取房间边界构件与边界线
        /// </summary>
        /// <param name="room">房间</param>
        /// <param name="Doc">Document</param>
        /// <returns></returns>
        public static Dictionary<Autodesk.Revit.DB.Element, Curve> GetBoundsIsWallAndCurve2(Room room, Document Doc)
        {
            // Pairs each boundary segment of the room with the element that produces it, using
            // default SpatialElementBoundaryOptions. All boundary loops are read, and a null room
            // gives an empty dictionary rather than null.
            Dictionary<Autodesk.Revit.DB.Element, Curve> elementAndCurve = new Dictionary<Autodesk.Revit.DB.Element, Curve>();
            if (room != null)
            {
                SpatialElementBoundaryOptions options = new SpatialElementBoundaryOptions();
                IList<IList<BoundarySegment>> boundarySegments = room.GetBoundarySegments(options);
                foreach (IList<BoundarySegment> segments in boundarySegments)
                {
                    foreach (BoundarySegment segment in segments)
                    {
                        // Segments whose ElementId is -1, the invalid id, have no element, so
                        // their curves never reach the outline builders.
                        if (segment.ElementId.IntegerValue == -1)
                            continue;
                        Autodesk.Revit.DB.Element element = Doc.GetElement(segment.ElementId);
                        Curve curve = segment.GetCurve();
                        elementAndCurve.Add(element, curve);
                    }
                }
            }
            return elementAndCurve;
        }

        /// <summary>
        /// 去掉多余得线
        /// </summary>
        /// <param name="curves">线</param>
        /// <returns></returns>
        public static List<Curve> ExactValue(List<Curve> curves)
        {
            // Snaps each end point to 2 decimal places per coordinate, so 3.14159 becomes 3.14. It
            // then rebuilds the curve as a straight Line between the snapped points, which turns
            // an arc into its chord. Curves whose snapped ends lie within 0.001 are dropped.
            List<Curve> lines = new List<Curve>();

            foreach (var curve in curves)
            {
                var point1 = curve.GetEndPoint(0);
                var point2 = curve.GetEndPoint(1);
                XYZ point11 = new XYZ(Math.Round(point1.X, 2), Math.Round(point1.Y, 2), Math.Round(point1.Z, 2));
                XYZ point22 = new XYZ(Math.Round(point2.X, 2), Math.Round(point2.Y, 2), Math.Round(point2.Z, 2));
                if (point11.DistanceTo(point22) > 0.001)
                {
                    Curve curvess = Line.CreateBound(point11, point22);
                    lines.Add(curvess);
                }
            }
            return lines;
        }

        /// <summary>
        /// 获取房间线二维转换为三维
        /// </summary>
        /// <param name="Doc">Document</param>
        /// <param name="rooms">房间集合</param>
        /// <param name="Z">房间线Z轴偏移量</param>
        /// <param name="dis">偏移量</param>
        /// <returns></returns>
        public static List<Line> GetRoomLines(this Document Doc, List<Room> rooms, double Z, double dis, out StringBuilder catchMessage, out StringBuilder userMessage)
        {
            // Returns the rooms' outline at height Z with each line offset. Jamb lines at shared
            // openings move by dis less their distance, and other lines move by dis, toward the
            // side chosen below. Corners are then rejoined and loose ends bridged. Messages from
            // GetRoomLineList2 are passed on, and after an exception the lines built so far are
            // returned.
            List<Line> lines = new List<Line>();
            catchMessage = new StringBuilder();
            userMessage = new StringBuilder();
            try
            {
                // The returned entities carry isCrack and distance for the jamb pieces; the
                // offsets below depend on them.
                var correspondenceList = GetRoomLineList2(rooms, Doc, Z, out StringBuilder sb1, out StringBuilder sb2);
                if (sb1.Length > 0)
                    catchMessage.AddLine(sb1);
                if (sb2.Length > 0)
                    userMessage.AddLine(sb2);

                List<Curve> curves = new List<Curve>();
                correspondenceList.ForEach(x => curves.Add(x.wallCurve));
                // Groups the outline curves into separate connected line groups; each group is
                // offset on its own further down.
                List<List<Line>> lineGroup = WaterLine.GetLinesByCurves(curves).CombinationLine();
                Dictionary<Line, double> lineAndValue = new Dictionary<Line, double>();
                foreach (var v in correspondenceList)
                {
                    // Only jamb pieces get an entry. With dis = 1.0, a distance of 0.4 gives an
                    // offset of 0.6, and distances of 1.0 or 1.5 both give 0. Lines without an
                    // entry later use dis.
                    if (v.isCrack)
                    {
                        if (v.distance <= dis)
                        {
                            lineAndValue.Add(v.wallCurve.GetLine(), dis - v.distance);
                        }
                        else
                        {
                            lineAndValue.Add(v.wallCurve.GetLine(), 0);
                        }
                    }
                }
                List<Curve> thisCurvess = new List<Curve>();

                // thisCurvess is the reference outline that decides the offset side. With several
                // groups, it is the group whose polygon contains the living room's point, taken at
                // height Z. With no living room in the list, it is the first group
                // GetLineExpansionMethod flags false. With a single group, it is that group.
                if (lineGroup.Count > 1)
                {
                    XYZ living = null;
                    foreach (var room in rooms)
                    {
                        if (JtRoom.IsLivingRoom(room))
                        {

                            living = JtElement.GetPoint(room);
                            break;
                        }
                    }
                    // If no group qualifies, thisCurvess stays empty.
                    if (living == null)
                    {
                        var list = ElectricLine.GetLineExpansionMethod(lineGroup, false);

                        foreach (var kv in list)
                        {
                            if (!kv.Value)
                            {
                                thisCurvess = WaterLine.GetCurvesByLines(kv.Key);
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (var lineL in lineGroup)
                        {
                            var groupCurves = WaterLine.GetCurvesByLines(lineL);
                            if (JtXYZ.UniteZ(living, Z).IsInPolygon(groupCurves, false))
                            {
                                thisCurvess = groupCurves;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    thisCurvess = WaterLine.GetCurvesByLines(lineGroup.First());
                }
                // isVert is true when JtLine.IsContains finds every reference line in this group,
                // which marks the reference group itself. An empty reference makes count99 and
                // Count both 0, so isVert is then true for every group.
                foreach (var l in lineGroup)
                {
                    List<Curve> cl = WaterLine.GetCurvesByLines(l);
                    bool isVert = false;
                    int count99 = 0;
                    foreach (var v in thisCurvess)
                    {
                        if (JtLine.IsContains(l, v.GetLine()))
                            count99++;
                    }
                    if (count99 == thisCurvess.Count)
                        isVert = true;
                    cl.LineGroupSorting();

                    Dictionary<Curve, Dictionary<XYZ, double>> lineAndDistanceValue = new Dictionary<Curve, Dictionary<XYZ, double>>();


                    for (int i = 0; i < cl.Count; i++)
                    {

                        // For each line, two probe points are built with GetExtendPoint 0.2 to
                        // either side of the point GetEvaluate returns. The offset direction is
                        // the perpendicular whose probe passes the tests below.
                        var line = cl[i].GetLine();

                        XYZ xyz = null;
                        var pp = line.GetEvaluate();
                        var verticalDirections = line.Direction.GetVertical();
                        XYZ xyzPoint1 = pp.GetExtendPoint(verticalDirections.First(), 0.2);
                        XYZ xyzPoint2 = pp.GetExtendPoint(verticalDirections.Last(), 0.2);

                        // In the reference group, the side whose probe lies inside the reference
                        // polygon is chosen. In any other group, the chosen side's probe must lie
                        // inside the reference polygon but outside the group's own polygon.
                        if (isVert)
                        {
                            if (xyzPoint1.IsInPolygon(thisCurvess, false))
                                xyz = verticalDirections.First();
                            else if (xyzPoint2.IsInPolygon(thisCurvess, false))
                                xyz = verticalDirections.Last();
                            else
                                xyz = null;
                        }
                        else
                        {
                            if (xyzPoint1.IsInPolygon(thisCurvess, false) && !xyzPoint1.IsInPolygon(cl, false))
                                xyz = verticalDirections.First();
                            else if (xyzPoint2.IsInPolygon(thisCurvess, false) && !xyzPoint2.IsInPolygon(cl, false))
                                xyz = verticalDirections.Last();
                            else
                                xyz = null;
                        }
                        // 两侧探点都不满足时找不到偏移方向，此线不偏移，保持原位
                        if (xyz == null)
                        {
                            lineAndDistanceValue.Add(cl[i], new Dictionary<XYZ, double>() { { verticalDirections.First(), 0 } });
                            continue;
                        }

                        // A jamb entry whose line equals this line within 0.01 supplies the
                        // offset. Otherwise the full dis is used.
                        bool isAdd = false;
                        foreach (var v in lineAndValue)
                        {

                            if (v.Key.IsEqual(line, 0.01))
                            {
                                Dictionary<XYZ, double> dictionary = new Dictionary<XYZ, double>();
                                dictionary.Add(xyz, v.Value);
                                lineAndDistanceValue.Add(cl[i], dictionary);
                                isAdd = true;
                                break;
                            }
                        }
                        if (!isAdd)
                        {
                            Dictionary<XYZ, double> dictionary = new Dictionary<XYZ, double>();
                            dictionary.Add(xyz, dis);
                            lineAndDistanceValue.Add(cl[i], dictionary);
                        }
                    }

                    List<Curve> curve123s = new List<Curve>();
                    // A zero offset keeps the original curve. Any other offset passes a clone, the
                    // chosen direction and the offset to MoveCurve, so the curve stored as key
                    // stays unchanged.
                    foreach (var v1 in lineAndDistanceValue)
                    {
                        var curve = v1.Key;
                        var curveCopy = curve.Clone();
                        if (v1.Value.First().Value == 0)
                        {
                            curve123s.Add(curve);
                        }
                        else
                            curve123s.Add(curveCopy.MoveCurve(v1.Value.First().Key, v1.Value.First().Value));
                    }
                    List<Line> offsetLines = WaterLine.GetLinesByCurves(curve123s);
                    // After the move, neighbouring lines no longer share their corners.
                    // HandLineRemainsConnected treats the list as a closed ring in the order built
                    // from cl and re-ends neighbours at their intersections.
                    HandLineRemainsConnected(ref offsetLines);
                    lines.AddRange(offsetLines);
                }
                // All groups' lines are merged and passed through HandleCurves. Gaps under 5 are
                // bridged by ClosedArea, and every line is set to height Z at the end.
                List<Curve> offsetCurves = WaterLine.GetCurvesByLines(lines);
                FunctionCommon.SplitRectangle.SplitRectangle.HandleCurves(offsetCurves);
                List<Curve> sortAfterCurves = ClosedArea(offsetCurves);
                lines.Clear();
                lines = WaterLine.GetLinesByCurves(sortAfterCurves);
                WaterLine.SetCurvesZ(lines, Z);
            }
            catch (Exception e)
            {
                catchMessage.AddLine(JtException.ExceptionMessage(e, null));
            }
            return lines;
        }


        /// <summary>
        /// 维护线段整体线段长度
        /// </summary>
        /// <param name="roomCurveList">房间线段集合</param>
        public static void HandLineRemainsConnected(ref List<Line> roomCurveList)
        {
            // Walks roomCurveList as a ring and, for each neighbour pair i and i+1, with the last
            // pairing with the first, moves their facing ends onto their intersection. Parallel
            // pairs and pairs with no intersection are left alone. Lines are replaced in place by
            // index. Lines queued in removeLines are taken out only after the loop, so the indices
            // stay valid while it runs.
            List<Line> removeLines = new List<Line>();
            XYZ lastMovedPoint = null;
            for (int i = 0; i < roomCurveList.Count; i++)
            {
                Line line1 = null;
                Line line2 = null;
                int index1 = -1;
                int index2 = -1;
                // Indices wrap around. With 4 lines at i = 3, line1 is item 3, line2 is item 0,
                // previousLine is item 2 and line2Next is item 1. At i = 2, line2Next is item 0.
                if (i + 1 == roomCurveList.Count)
                {
                    line1 = JtLine.UniteZ(roomCurveList[i], 0);
                    line2 = JtLine.UniteZ(roomCurveList[0], 0);
                    index1 = i;
                    index2 = 0;
                }
                else
                {
                    line1 = JtLine.UniteZ(roomCurveList[i], 0);
                    line2 = JtLine.UniteZ(roomCurveList[i + 1], 0);
                    index1 = i;
                    index2 = i + 1;
                }


                Line previousLine = null;
                if (i == 0)
                {
                    previousLine = roomCurveList[roomCurveList.Count - 1];
                }
                else
                {
                    previousLine = roomCurveList[i - 1];
                }

                Line line2Next = null;
                if (i + 1 == roomCurveList.Count)
                {
                    line2Next = roomCurveList[1];
                }
                else if (i + 2 == roomCurveList.Count)
                {
                    line2Next = roomCurveList[0];
                }
                else
                {
                    line2Next = roomCurveList[i + 2];
                }

                // line1 and line2 are the UniteZ(…, 0) copies. linelZ is read from line1's start,
                // and every rebuilt line puts the intersection at that Z.
                var linelZ = line1.GetEndPoint(0).Z;

                XYZ line1EndPoint0 = line1.GetEndPoint(0);
                XYZ line1EndPoint1 = line1.GetEndPoint(1);
                XYZ line2EndPoint0 = line2.GetEndPoint(0);
                XYZ line2EndPoint1 = line2.GetEndPoint(1);

                if (line1.IsParallel(line2))
                    continue;
                // CurveRelationUtil.IntersectCurve, with its three flags set to true, supplies the
                // intersection. A null result leaves this pair untouched.
                CurveRelationUtil.IntersectCurve(line1, line2, out XYZ intersection, true, true, true);

                if (intersection != null)
                {
                    // When the intersection is not already an end of line1, line1 is rebuilt from
                    // one of its ends to the intersection. A kept end within 0.003 of the
                    // intersection would leave a stub, so line1 is queued for removal instead.
                    // Example: line1 (0,1)-(10,1) and line2 (9,0)-(9,10) meet at (9,1). (0,1) is
                    // the farther end and nothing touches (10,1), so line1 becomes (0,1)-(9,1).
                    if (!(line1EndPoint0.IsEqual(intersection, 0.001)) && !(line1EndPoint1.IsEqual(intersection, 0.001)))
                    {
                        //判断谁和交点进
                        if (line1.GetEndPoint(0).DistanceTo(intersection) > line1.GetEndPoint(1).DistanceTo(intersection))
                        {
                            // The end to keep is the one touching the previous line (0.1 ft), or
                            // the point already moved in the last step (lastMovedPoint). Otherwise
                            // the end farther from the intersection is kept.
                            if (lastMovedPoint != null && lastMovedPoint.DistanceTo(line1EndPoint1) < 0.01 || (previousLine.GetEndPoint(0).DistanceTo(line1EndPoint1) < 0.1 || previousLine.GetEndPoint(1).DistanceTo(line1EndPoint1) < 0.1))
                            {
                                if (JtXYZ.UniteZ(intersection, linelZ).DistanceTo(line1EndPoint1) > 0.003)
                                {
                                    roomCurveList[index1] = Line.CreateBound(line1EndPoint1,
                                        JtXYZ.UniteZ(intersection, linelZ));
                                }
                                else
                                    removeLines.Add(line1);
                            }
                            else
                            {
                                if (JtXYZ.UniteZ(intersection, linelZ).DistanceTo(line1EndPoint0) > 0.003)

                                {
                                    roomCurveList[index1] = Line.CreateBound(line1EndPoint0,
                                        JtXYZ.UniteZ(intersection, linelZ));
                                }
                                else
                                    removeLines.Add(line1);
                            }
                        }
                        else
                        {
                            if (lastMovedPoint != null && lastMovedPoint.DistanceTo(line1EndPoint0) < 0.01 || (previousLine.GetEndPoint(0).DistanceTo(line1EndPoint0) < 0.1 || previousLine.GetEndPoint(1).DistanceTo(line1EndPoint0) < 0.1))
                            {
                                if (JtXYZ.UniteZ(intersection, linelZ).DistanceTo(line1EndPoint0) > 0.003)
                                {
                                    roomCurveList[index1] = Line.CreateBound(JtXYZ.UniteZ(intersection, linelZ),
                                        line1EndPoint0);
                                }
                                else
                                    removeLines.Add(line1);
                            }
                            else
                            {
                                if (JtXYZ.UniteZ(intersection, linelZ).DistanceTo(line1EndPoint1) > 0.003)
                                {
                                    roomCurveList[index1] = Line.CreateBound(JtXYZ.UniteZ(intersection, linelZ),
                                        line1EndPoint1);
                                }
                                else
                                    removeLines.Add(line1);
                            }
                        }
                    }
                    // Handles line2 the same way. lastMovedPoint is set to the intersection first,
                    // so on the next step this point counts as an already moved end of the new
                    // line1. The near end is kept only when line2Next is parallel to line2 and
                    // touches that end within 0.1; otherwise the far end is kept. In the example,
                    // line2 becomes (9,1)-(9,10).
                    if (!(line2EndPoint0.IsEqual(intersection, 0.001)) && !(line2.GetEndPoint(1).IsEqual(intersection, 0.001)))
                    {
                        lastMovedPoint = intersection;
                        if (line2EndPoint0.DistanceTo(intersection) > line2EndPoint1.DistanceTo(intersection))
                        {
                            if (line2Next.IsParallel(line2) && (line2Next.GetEndPoint(1).DistanceTo(line2EndPoint1) < 0.1 || line2Next.GetEndPoint(0).DistanceTo(line2EndPoint1) < 0.1))
                            {
                                if (JtXYZ.UniteZ(intersection, linelZ).DistanceTo(line2EndPoint1) > 0.003)
                                {
                                    roomCurveList[index2] = Line.CreateBound(line2EndPoint1,
                                        JtXYZ.UniteZ(intersection, linelZ));
                                }
                                else
                                    removeLines.Add(line1);
                            }
                            else
                            {
                                if (JtXYZ.UniteZ(intersection, linelZ).DistanceTo(line2EndPoint0) > 0.003)
                                {
                                    roomCurveList[index2] = Line.CreateBound(line2EndPoint0,
                                        JtXYZ.UniteZ(intersection, linelZ));
                                }
                                else
                                    removeLines.Add(line1);
                            }
                        }
                        else
                        {
                            if (line2Next.IsParallel(line2) && (line2Next.GetEndPoint(1).DistanceTo(line2EndPoint0) < 0.1 || line2Next.GetEndPoint(0).DistanceTo(line2EndPoint0) < 0.1))
                            {
                                if (JtXYZ.UniteZ(intersection, linelZ).DistanceTo(line2EndPoint0) > 0.003)
                                {
                                    roomCurveList[index2] = Line.CreateBound(JtXYZ.UniteZ(intersection, linelZ),
                                        line2EndPoint0);
                                }
                                else
                                    removeLines.Add(line1);
                            }
                            else
                            {
                                if (JtXYZ.UniteZ(intersection, linelZ).DistanceTo(line2EndPoint1) > 0.003)
                                {
                                    roomCurveList[index2] = Line.CreateBound(JtXYZ.UniteZ(intersection, linelZ),
                                        line2EndPoint1);
                                }
                                else
                                    removeLines.Add(line1);
                            }
                        }
                    }
                }
            }
            // Each queued line removes the first list line equal to it within 0.01, then the
            // search stops.
            foreach (var line in removeLines)
            {
                foreach (var resultLine in roomCurveList)
                {
                    if (line.IsEqual(resultLine, 0.01))
                    {
                        roomCurveList.Remove(resultLine);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 避免线断裂，只能从纵数学维度编写
        /// </summary>
        /// <param name="roomsAnd">房间集合</param>
        /// <param name="Doc">Document</param>
        /// <param name="zValue">房间线Z值</param>
        public static List<WallCorrespondenceEntity> GetRoomLineList2(this List<Room> roomsAnd, Document Doc, double zValue, out StringBuilder catchMessage, out StringBuilder userMessage)
        {
            // Same steps as GetRoomLineList, but each piece becomes a WallCorrespondenceEntity
            // holding the wall or element Id, the opening, isCrack and distance. Jamb lines are
            // isCrack true. Their distance runs from the opening end to the nearer end of the host
            // wall, less half the width of a perpendicular wall found there. Returns null when the
            // outline does not close. After an exception it returns resultLines as it stood, which
            // is empty unless ClosedArea had already run.
            catchMessage = new StringBuilder();
            userMessage = new StringBuilder();
            List<WallCorrespondenceEntity> resultLines = new List<WallCorrespondenceEntity>();
            List<WallCorrespondenceEntity> finalyLineSs = new List<WallCorrespondenceEntity>();
            try
            {
                List<WaterGetRoomCurveEntity> waterGetRoomCurveEntityList = new List<WaterGetRoomCurveEntity>();
                Dictionary<Autodesk.Revit.DB.Element, Curve> allDictionary = new Dictionary<Autodesk.Revit.DB.Element, Curve>();//存储问题中所有的 墙线号
                // walls gathers every Wall element from all room boundaries, once per segment. It
                // is the pool searched for cross walls when jamb distances are computed.
                List<Wall> walls = new List<Wall>();
                foreach (Room room in roomsAnd)
                {
                    Dictionary<Autodesk.Revit.DB.Element, Curve> diction1 = GetBoundsIsWallAndCurve2(room, Doc);

                    #region 获取墙线
                    foreach (var curveItem in diction1)
                    {
                        if (curveItem.Key is Wall)
                        {
                            walls.Add(curveItem.Key as Wall);
                        }
                    }
                    #endregion

                    #region 获取房间与线对应关系
                    if (diction1 != null)
                    {
                        foreach (var curveItem in diction1)
                        {
                            allDictionary.Add(curveItem.Key, curveItem.Value);
                        }
                    }
                    #endregion

                }
                #region 获取房间与线对应关系 含量值
                // Per-room Id counts, built exactly as in GetRoomLineList, for the non-wall filter
                // near the end.
                foreach (Room room in roomsAnd)
                {
                    Dictionary<Autodesk.Revit.DB.Element, Curve> diction = GetBoundsIsWallAndCurve2(room, Doc);
                    Dictionary<ElementId, int> dictionElementIdAndInt = new Dictionary<ElementId, int>();

                    //重复线段与id数
                    foreach (var boundaryItem in diction)
                    {
                        var ID = boundaryItem.Key.Id;
                        int star = 0;
                        foreach (var otherBoundaryItem in diction)
                        {
                            var ID2 = otherBoundaryItem.Key.Id;
                            if (ID == ID2)
                            {
                                star++;
                            }
                        }
                        if (dictionElementIdAndInt.ContainsKey(ID))
                            continue;
                        dictionElementIdAndInt.Add(ID, star);
                    }

                    WaterGetRoomCurveEntity waterGetRoomCurveEntity = new WaterGetRoomCurveEntity(room, diction, dictionElementIdAndInt);

                    waterGetRoomCurveEntityList.Add(waterGetRoomCurveEntity);
                }
                #endregion

                //获取房间里面墙和门的关系
                Dictionary<FamilyInstance, Wall> summaryWallAndDoor = new Dictionary<FamilyInstance, Wall>();
                List<FamilyInstance> allDoorList = new List<FamilyInstance>();
                // Openings reported by more than one room, keyed to their host wall, by the same
                // rule as in GetRoomLineList.
                foreach (Room room in roomsAnd)
                {
                    List<FamilyInstance> DoorsIncludingWindows = room.GetDoors(Doc);
                    foreach (FamilyInstance summaryDoorsIncludingWindow in DoorsIncludingWindows)
                    {
                        bool isAdd = true;
                        foreach (FamilyInstance allDoor in allDoorList)
                        {
                            if (summaryDoorsIncludingWindow.Id == allDoor.Id)
                            {
                                isAdd = false;
                                break;
                            }
                        }
                        if (!isAdd)
                            summaryWallAndDoor.Add(summaryDoorsIncludingWindow, summaryDoorsIncludingWindow.Host as Wall);
                        else
                            continue;
                    }
                    allDoorList.AddRange(DoorsIncludingWindows);
                }

                //去除掉多余得墙
                List<Wall> allWall = new List<Wall>();
                foreach (var summaryWallAndDoorItem in summaryWallAndDoor)
                {
                    bool isAdd = true;
                    foreach (var addWall in allWall)
                    {
                        if (summaryWallAndDoorItem.Value.Id == addWall.Id)
                        {
                            isAdd = false;
                            break;
                        }
                    }
                    if (isAdd)
                        allWall.Add(summaryWallAndDoorItem.Value);
                }

                //获取一个墙身里面得所有门
                Dictionary<Wall, List<FamilyInstance>> restoreMostJustToWallObjectsInformation = new Dictionary<Wall, List<FamilyInstance>>();
                //声明接收集合
                Dictionary<Wall, List<Curve>> currentWallAndCurve = new Dictionary<Wall, List<Curve>>();
                foreach (Wall openingHostWall in allWall)
                {
                    List<FamilyInstance> familyInstanceList = new List<FamilyInstance>();
                    foreach (var summaryWallAndDoorItem in summaryWallAndDoor)
                    {
                        if (openingHostWall.Id == summaryWallAndDoorItem.Value.Id)
                            familyInstanceList.Add(summaryWallAndDoorItem.Key);
                    }
                    if (familyInstanceList != null && familyInstanceList.Count > 0)
                        restoreMostJustToWallObjectsInformation.Add(openingHostWall, familyInstanceList);
                }

                //找到一个墙所有线段
                foreach (Wall openingHostWall in allWall)
                {
                    List<Curve> wallCurveList = new List<Curve>();
                    foreach (var allDictionaryItem in allDictionary)
                    {
                        if (allDictionaryItem.Key is Wall)
                        {
                            Wall wallLimp = allDictionaryItem.Key as Wall;

                            if (openingHostWall.Id == wallLimp.Id)
                            {
                                wallCurveList.Add(allDictionaryItem.Value);
                            }
                        }
                    }
                    if (wallCurveList != null && wallCurveList.Count > 0)
                        currentWallAndCurve.Add(openingHostWall, wallCurveList);
                }
                // Splits each host wall opening by opening, as in GetRoomLineList.
                // wallCorrespondenceEntityList holds the tagged pieces that may reach the result.
                // wallCurveList holds plain curves that feed the next opening on the same wall.
                // Both are cleared for each opening.
                foreach (var restoreMostJustToWallObjectsInformationItem in restoreMostJustToWallObjectsInformation)
                {
                    List<Curve> wallCurveList = new List<Curve>();
                    List<WallCorrespondenceEntity> wallCorrespondenceEntityList = new List<WallCorrespondenceEntity>();

                    List<FamilyInstance> familyInstances = restoreMostJustToWallObjectsInformationItem.Value;
                    List<Curve> workingWallCurves = new List<Curve>();
                    foreach (KeyValuePair<Wall, List<Curve>> currentWallAndCurveItem in currentWallAndCurve)
                    {
                        if (restoreMostJustToWallObjectsInformationItem.Key.Id == currentWallAndCurveItem.Key.Id)
                        {
                            workingWallCurves.AddRange(currentWallAndCurveItem.Value);
                            break;
                        }
                    }
                    List<Curve> originalWallCurves = new List<Curve>();
                    originalWallCurves.AddRange(workingWallCurves);

                    foreach (FamilyInstance doorOrWindow in familyInstances)
                    {
                        wallCurveList.Clear();
                        wallCorrespondenceEntityList.Clear();
                        Line doorOrWindowLine = doorOrWindow.GetWinDoorLine();
                        XYZ doorPoint1 = doorOrWindowLine.GetEndPoint(0);
                        XYZ doorPoint2 = doorOrWindowLine.GetEndPoint(1);
                        FunctionCommon.SplitRectangle.SplitRectangle.HandleCurves(workingWallCurves);
                        foreach (Curve wallCurveItem in workingWallCurves)
                        {
                            Line wallLine = wallCurveItem.GetLine();
                            XYZ point1 = wallLine.GetEndPoint(0);
                            XYZ point2 = wallLine.GetEndPoint(1);
                            XYZ point1Value = doorPoint1.GetProject(wallLine);
                            XYZ point2Value = doorPoint2.GetProject(wallLine);
                            //两点都在线上 帽檐上将线打断
                            if (point1Value.IsInLine(wallLine) && point2Value.IsInLine(wallLine))
                            {
                                // c5 is the jamb line at the opening's first end. It is added to
                                // finalyLineSs at once, so the original-curve filter after the
                                // loop never sees it.
                                WallCorrespondenceEntity c5 = new WallCorrespondenceEntity();
                                c5.wallCurve = Line.CreateBound(point1Value, doorPoint1);
                                c5.elementId = restoreMostJustToWallObjectsInformationItem.Key.Id;
                                c5.door = doorOrWindow;
                                c5.isCrack = true;
                                Wall wall = restoreMostJustToWallObjectsInformationItem.Key;
                                // The distance is measured on the host wall's location line from
                                // wall.GetCurve, not on the boundary face. nearWallPoint1 is the
                                // wall end nearer to point1Value, and distancevalue1 starts as the
                                // straight distance from doorPoint1 to it.
                                Line wallLine2 = wall.GetCurve().GetLine();
                                var wallpoint1 = wallLine2.GetEndPoint(0);
                                var wallpoint2 = wallLine2.GetEndPoint(1);
                                double distancevalue1 = 0;
                                XYZ nearWallPoint1 = null;
                                if (point1Value.DistanceTo(wallpoint1) < point1Value.DistanceTo(wallpoint2))
                                {
                                    distancevalue1 = doorPoint1.DistanceTo(wallpoint1);
                                    nearWallPoint1 = wallpoint1;
                                }
                                else
                                {
                                    nearWallPoint1 = wallpoint2;
                                    distancevalue1 = doorPoint1.DistanceTo(wallpoint2);
                                }

                                // The cross wall is the first wall in walls that passes the
                                // IsVertical test against the host's direction and either has
                                // nearWallPoint1 among its tessellated points or an end within 55
                                // mm of it. Example: opening end 1.2 from the wall end and a cross
                                // wall of Width 0.6 give a distance of 0.9. With no cross wall
                                // found, the distance stays 1.2.
                                Wall currentWallobject = null;
                                foreach (var allWallitem in walls)
                                {
                                    Line lineLimp = allWallitem.GetCurve().GetLine();
                                    if (JtXYZ.IsVertical(JtXYZ.GetNormal(lineLimp.Direction), JtXYZ.GetNormal(wallLine2.Direction)))
                                    {
                                        if (lineLimp.Tessellate().ToList<XYZ>().IsContains(nearWallPoint1) || lineLimp.GetEndPoint(0).DistanceTo(nearWallPoint1) < 55.MmToFoot() || lineLimp.GetEndPoint(1).DistanceTo(nearWallPoint1) < 55.MmToFoot())
                                        {
                                            currentWallobject = allWallitem;
                                            break;
                                        }
                                    }
                                }
                                double crossWallHalfWidth1 = 0;
                                if (currentWallobject != null)
                                {
                                    crossWallHalfWidth1 = currentWallobject.Width / 2;
                                }
                                distancevalue1 -= crossWallHalfWidth1;
                                c5.distance = distancevalue1;
                                finalyLineSs.Add(c5);

                                // c6 is the jamb line at the opening's second end, measured to the
                                // host wall end nearer to point2Value.
                                WallCorrespondenceEntity c6 = new WallCorrespondenceEntity();
                                c6.wallCurve = Line.CreateBound(point2Value, doorPoint2);
                                c6.elementId = restoreMostJustToWallObjectsInformationItem.Key.Id;
                                c6.door = doorOrWindow;
                                c6.isCrack = true;
                                double distancevalue2 = 0;
                                XYZ currentver = null;
                                if (point2Value.DistanceTo(wallpoint1) < point2Value.DistanceTo(wallpoint2))
                                {
                                    distancevalue2 = doorPoint2.DistanceTo(wallpoint1);
                                    currentver = wallpoint1;
                                    if (doorOrWindow.Id.IntegerValue == 3456405)
                                    {
                                        using (Transaction trans = new Transaction(Doc, "s"))
                                        {
                                            trans.Start();
                                            var detailCurve = Doc.Create.NewDetailCurve(Doc.ActiveView, Line.CreateBound(doorPoint2, wallpoint1));
                                            Autodesk.Revit.UI.TaskDialog.Show("a", detailCurve.Id?.ToString() + ";");
                                            trans.Commit();
                                        }
                                    }
                                }
                                else
                                {
                                    distancevalue2 = doorPoint2.DistanceTo(wallpoint2);
                                    currentver = wallpoint2;
                                    if (doorOrWindow.Id.IntegerValue == 3456405)
                                    {
                                        using (Transaction trans = new Transaction(Doc, "s"))
                                        {
                                            trans.Start();
                                            var detailCurve = Doc.Create.NewDetailCurve(Doc.ActiveView, Line.CreateBound(doorPoint2, wallpoint2));
                                            Autodesk.Revit.UI.TaskDialog.Show("a", detailCurve.Id?.ToString() + ";");
                                            trans.Commit();
                                        }
                                    }
                                }

                                // This search has no break, so the last matching wall in walls
                                // supplies the half width, while c5 uses the first.
                                Wall TargetWall = null;
                                foreach (Wall candidateWall in walls)
                                {
                                    Line lineLimp = JtCurve.GetLine(JtElement.GetCurve(candidateWall));
                                    if (JtXYZ.IsVertical(JtXYZ.GetNormal(lineLimp.Direction), JtXYZ.GetNormal(wallLine2.Direction)))
                                    {
                                        if (lineLimp.Tessellate().ToList<XYZ>().IsContains(currentver) || lineLimp.GetEndPoint(0).DistanceTo(currentver) < 55.MmToFoot() || lineLimp.GetEndPoint(1).DistanceTo(currentver) < 55.MmToFoot())
                                        {
                                            TargetWall = candidateWall;
                                        }
                                    }
                                }
                                double crossWallHalfWidth2 = 0;
                                if (TargetWall != null)
                                    crossWallHalfWidth2 = TargetWall.Width / 2;
                                distancevalue2 -= crossWallHalfWidth2;
                                c6.distance = distancevalue2;
                                finalyLineSs.Add(c6);
                                //帽檐上将线打断

                                if (point1.DistanceTo(point1Value) < point1.DistanceTo(point2Value))
                                {
                                    //转换一个方向
                                    if (point1Value.DistanceTo(point1) > 0.003)
                                    {
                                        // The outer pieces carry the host wall's Id with no
                                        // opening and isCrack false, so GetRoomLines offsets them
                                        // by the full dis. Each is also copied into wallCurveList
                                        // for the next opening.
                                        WallCorrespondenceEntity c = new WallCorrespondenceEntity();
                                        c.wallCurve = Line.CreateBound(point1Value, point1);
                                        c.elementId = restoreMostJustToWallObjectsInformationItem.Key.Id;
                                        c.door = null;
                                        c.isCrack = false;
                                        wallCorrespondenceEntityList.Add(c);
                                        wallCurveList.Add(Line.CreateBound(point1Value, point1));
                                    }
                                    if (point2Value.DistanceTo(point2) > 0.003)
                                    {
                                        WallCorrespondenceEntity endWallPiece = new WallCorrespondenceEntity();
                                        endWallPiece.wallCurve = Line.CreateBound(point2Value, point2);
                                        endWallPiece.elementId = restoreMostJustToWallObjectsInformationItem.Key.Id;
                                        endWallPiece.door = null;
                                        endWallPiece.isCrack = false;
                                        wallCorrespondenceEntityList.Add(endWallPiece);
                                        wallCurveList.Add(Line.CreateBound(point2Value, point2));
                                    }
                                }
                                else
                                {
                                    if (point2Value.DistanceTo(point1) > 0.003)
                                    {
                                        WallCorrespondenceEntity wallPiece = new WallCorrespondenceEntity();
                                        wallPiece.wallCurve = Line.CreateBound(point2Value, point1);
                                        wallPiece.elementId = restoreMostJustToWallObjectsInformationItem.Key.Id;
                                        wallPiece.door = null;
                                        wallPiece.isCrack = false;
                                        wallCorrespondenceEntityList.Add(wallPiece);
                                        wallCurveList.Add(Line.CreateBound(point2Value, point1));
                                    }
                                    if (point1Value.DistanceTo(point2) > 0.003)
                                    {
                                        WallCorrespondenceEntity wallPiece = new WallCorrespondenceEntity();
                                        wallPiece.wallCurve = Line.CreateBound(point1Value, point2);
                                        wallPiece.elementId = restoreMostJustToWallObjectsInformationItem.Key.Id;
                                        wallPiece.door = null;
                                        wallPiece.isCrack = false;
                                        wallCorrespondenceEntityList.Add(wallPiece);
                                        wallCurveList.Add(Line.CreateBound(point1Value, point2));
                                    }
                                }
                            }
                            //两点都不在现线上
                            else
                            {
                                // Qc keeps the whole curve as a tagged piece, as the plain builder
                                // does at this point.
                                WallCorrespondenceEntity Qc = new WallCorrespondenceEntity();
                                Qc.wallCurve = wallCurveItem;
                                Qc.elementId = restoreMostJustToWallObjectsInformationItem.Key.Id;
                                Qc.door = null;
                                Qc.isCrack = false;
                                wallCorrespondenceEntityList.Add(Qc);
                                //帽檐上将线打断
                                wallCurveList.Add(wallCurveItem);
                                // The nearer-end pairing and the 0.003 stub rule match the branch
                                // above.
                                if (point1.DistanceTo(point1Value) < point1.DistanceTo(point2Value))
                                {
                                    //转换一个方向
                                    if (point1Value.DistanceTo(point1) > 0.003)
                                    {
                                        WallCorrespondenceEntity c = new WallCorrespondenceEntity();
                                        c.wallCurve = Line.CreateBound(point1Value, point1);
                                        c.elementId = restoreMostJustToWallObjectsInformationItem.Key.Id;
                                        c.door = null;
                                        c.isCrack = false;
                                        wallCorrespondenceEntityList.Add(c);
                                        wallCurveList.Add(Line.CreateBound(point1Value, point1));
                                    }
                                    if (point2Value.DistanceTo(point2) > 0.003)
                                    {
                                        WallCorrespondenceEntity endWallPiece = new WallCorrespondenceEntity();
                                        endWallPiece.wallCurve = Line.CreateBound(point2Value, point2);
                                        endWallPiece.elementId = restoreMostJustToWallObjectsInformationItem.Key.Id;
                                        endWallPiece.door = null;
                                        endWallPiece.isCrack = false;
                                        wallCorrespondenceEntityList.Add(endWallPiece);
                                        wallCurveList.Add(Line.CreateBound(point2Value, point2));
                                    }
                                }
                                else
                                {
                                    if (point2Value.DistanceTo(point1) > 0.003)
                                    {
                                        WallCorrespondenceEntity wallPiece = new WallCorrespondenceEntity();
                                        wallPiece.wallCurve = Line.CreateBound(point2Value, point1);
                                        wallPiece.elementId = restoreMostJustToWallObjectsInformationItem.Key.Id;
                                        wallPiece.door = null;
                                        wallPiece.isCrack = false;
                                        wallCorrespondenceEntityList.Add(wallPiece);
                                        wallCurveList.Add(Line.CreateBound(point2Value, point1));
                                    }
                                    if (point1Value.DistanceTo(point2) > 0.003)
                                    {
                                        WallCorrespondenceEntity wallPiece = new WallCorrespondenceEntity();
                                        wallPiece.wallCurve = Line.CreateBound(point1Value, point2);
                                        wallPiece.elementId = restoreMostJustToWallObjectsInformationItem.Key.Id;
                                        wallPiece.door = null;
                                        wallPiece.isCrack = false;
                                        wallCorrespondenceEntityList.Add(wallPiece);
                                        wallCurveList.Add(Line.CreateBound(point1Value, point2));
                                    }
                                }

                                var door = doorOrWindow.Host;

                                var hostWall = door as Wall;

                                // Half the "厚度" value of the host wall type sets the length of the
                                // perpendicular marks at both opening ends.
                                double value = hostWall.WallType.GetParameters("厚度").FirstOrDefault().AsDouble() / 2;

                                var doorLineDirectionList = doorOrWindowLine.Direction.GetVertical();

                                foreach (var verticalDirection in doorLineDirectionList)
                                {
                                    XYZ point1doorv1 = doorPoint1 + value * verticalDirection;
                                    wallCurveList.Add(Line.CreateBound(doorPoint1, point1doorv1));

                                    XYZ point1doorv2 = doorPoint2 + value * verticalDirection;
                                    wallCurveList.Add(Line.CreateBound(doorPoint2, point1doorv2));

                                    // The marks become untagged pieces too, with isCrack false, so
                                    // they are offset by the full dis.
                                    WallCorrespondenceEntity c11 = new WallCorrespondenceEntity();
                                    c11.wallCurve = Line.CreateBound(doorPoint1, point1doorv1);
                                    c11.elementId = restoreMostJustToWallObjectsInformationItem.Key.Id;
                                    c11.door = null;
                                    c11.isCrack = false;
                                    wallCorrespondenceEntityList.Add(c11);
                                    wallCurveList.Add(Line.CreateBound(doorPoint1, point1doorv1));

                                    WallCorrespondenceEntity c12 = new WallCorrespondenceEntity();
                                    c12.wallCurve = Line.CreateBound(doorPoint2, point1doorv2);
                                    c12.elementId = restoreMostJustToWallObjectsInformationItem.Key.Id;
                                    c12.door = null;
                                    c12.isCrack = false;
                                    wallCorrespondenceEntityList.Add(c12);
                                    wallCurveList.Add(Line.CreateBound(doorPoint2, point1doorv2));
                                }
                            }
                        }
                        // The plain curves of this opening become the working set for the next
                        // opening on the wall.
                        workingWallCurves.Clear();
                        workingWallCurves.AddRange(wallCurveList);
                    }
                    // After the last opening, the list holds that opening's pieces. A piece whose
                    // ends match an original boundary curve of the wall is an uncut curve and is
                    // dropped. The jamb entities went straight into finalyLineSs earlier.
                    foreach (WallCorrespondenceEntity wallCorrespondenceEntityItem in wallCorrespondenceEntityList)
                    {
                        bool isMatch = false;
                        foreach (var originalWallCurve in originalWallCurves)
                        {
                            if (isDoesItMatter(JtCurve.GetLine(originalWallCurve), JtCurve.GetLine(wallCorrespondenceEntityItem.wallCurve)))
                            {
                                isMatch = true;
                                break;
                            }
                        }
                        if (isMatch == false)
                        {
                            finalyLineSs.Add(wallCorrespondenceEntityItem);
                        }
                    }
                }

                // Walls with no shared opening enter as untagged pieces under their own Id, one
                // per boundary segment.
                foreach (var allDictionaryItem in allDictionary)
                {
                    if (allDictionaryItem.Key is Wall)
                    {
                        bool isAdd = true;
                        foreach (var allWallitem in allWall)
                        {
                            if (allWallitem.Id == allDictionaryItem.Key.Id)
                            {
                                isAdd = false;
                                break;
                            }
                        }
                        if (isAdd)
                        {
                            WallCorrespondenceEntity unsplitWallEntity = new WallCorrespondenceEntity();
                            unsplitWallEntity.wallCurve = allDictionaryItem.Value;
                            unsplitWallEntity.elementId = allDictionaryItem.Key.Id;
                            unsplitWallEntity.door = null;
                            unsplitWallEntity.isCrack = false;
                            finalyLineSs.Add(unsplitWallEntity);
                        }
                    }
                    else
                        continue;
                }
                // Uses the same count rule as GetRoomLineList for non-wall elements. elementId0 is
                // the matching key from elemIdAndCount, which equals the element's Id, and it
                // becomes the piece's elementId.
                foreach (var allDictionaryItem in allDictionary)
                {
                    if (allDictionaryItem.Key is Wall)
                        continue;
                    int count1 = 0;
                    int count2 = 0;
                    foreach (WaterGetRoomCurveEntity waterGetRoomCurveEntityItem in waterGetRoomCurveEntityList)
                    {
                        foreach (var elemAndCurveItem in waterGetRoomCurveEntityItem.elemAndCurve)
                        {
                            if (elemAndCurveItem.Key is Wall)
                                continue;
                            else
                            {
                                if (allDictionaryItem.Key.Id == elemAndCurveItem.Key.Id)
                                    count1++;
                            }
                        }
                    }
                    Autodesk.Revit.DB.ElementId elementId0 = null;
                    foreach (WaterGetRoomCurveEntity waterGetRoomCurveEntityItem in waterGetRoomCurveEntityList)
                    {
                        foreach (var elemIdAndCountItem in waterGetRoomCurveEntityItem.elemIdAndCount)
                        {
                            if (elemIdAndCountItem.Key == allDictionaryItem.Key.Id)
                            {
                                count2 = elemIdAndCountItem.Value;
                                elementId0 = elemIdAndCountItem.Key;
                                break;
                            }
                        }

                    }
                    if (count1 > count2)
                        continue;
                    WallCorrespondenceEntity nonWallEntity = new WallCorrespondenceEntity();
                    nonWallEntity.elementId = elementId0;
                    nonWallEntity.door = null;
                    nonWallEntity.wallCurve = allDictionaryItem.Value;
                    nonWallEntity.isCrack = false;
                    finalyLineSs.Add(nonWallEntity);
                }

                //去掉不全的
                int no2 = 0;
                // Removes duplicates as in GetRoomLineList, comparing the pieces' curves by start
                // and end within 0.001 and restarting from index 0 after each removal.
                while (no2 < finalyLineSs.Count)
                {
                    XYZ data2SSS = finalyLineSs[no2].wallCurve.GetEndPoint(0);
                    XYZ data2EEE = finalyLineSs[no2].wallCurve.GetEndPoint(1);
                    int count3 = 0;

                    for (int go3 = 0; go3 < finalyLineSs.Count; go3++)
                    {
                        XYZ dataSSS = finalyLineSs[go3].wallCurve.GetEndPoint(0);
                        XYZ dataEEE = finalyLineSs[go3].wallCurve.GetEndPoint(1);

                        if (data2SSS.IsEqual(dataSSS, 0.001) && data2EEE.IsEqual(dataEEE, 0.001))
                        {
                            count3++;
                        }
                    }
                    if (count3 > 1)
                    {
                        finalyLineSs.Remove(finalyLineSs[no2]);
                        no2 = -1;
                    }
                    no2++;
                }

                List<WallCorrespondenceEntity> wallCorrespondenceEntityList22 = new List<WallCorrespondenceEntity>();
                // Snaps the pieces' end points to 2 decimals and moves each to height zValue.
                // Every field is copied into a new entity, so the jamb tags and distances survive
                // both steps.
                wallCorrespondenceEntityList22 = ExactValue(finalyLineSs);
                List<WallCorrespondenceEntity> wallCorrespondenceEntityList11 = new List<WallCorrespondenceEntity>();
                foreach (var roundedEntity in wallCorrespondenceEntityList22)
                {
                    Line curveLine = JtCurve.GetLine(roundedEntity.wallCurve);
                    Line unitedLine = JtLine.UniteZ(curveLine, zValue);

                    WallCorrespondenceEntity newWallCorrespondenceEntity1 = new WallCorrespondenceEntity();
                    newWallCorrespondenceEntity1.wallCurve = unitedLine;
                    newWallCorrespondenceEntity1.door = roundedEntity.door;
                    newWallCorrespondenceEntity1.elementId = roundedEntity.elementId;
                    newWallCorrespondenceEntity1.isCrack = roundedEntity.isCrack;
                    newWallCorrespondenceEntity1.distance = roundedEntity.distance;
                    wallCorrespondenceEntityList11.Add(newWallCorrespondenceEntity1);
                }
                // The entity overload of ClosedArea bridges gaps under 5 and gives each bridge the
                // tags of a nearby piece.
                resultLines = ClosedArea(wallCorrespondenceEntityList11);

                var newFinalyLineSs = new List<Line>();

                foreach (var wallCorrespondenceEntity11 in resultLines)
                {
                    newFinalyLineSs.Add(JtCurve.GetLine(wallCorrespondenceEntity11.wallCurve));
                }
                // Groups the pieces' lines, and LineGroupSorting returns a bool for each group's
                // curves.
                List<List<Line>> groupFinaly = JtLine.CombinationLine(newFinalyLineSs);
                // isClosed is overwritten for every group, so only the last group's result decides
                // success.
                bool isClosed = true;
                foreach (var groupFinalyItem in groupFinaly)
                {
                    List<Curve> curveList = new List<Curve>();
                    foreach (var groupLine in groupFinalyItem)
                    {
                        curveList.Add(groupLine);
                    }
                    isClosed = JtCurve.LineGroupSorting(curveList);
                }
                // An open outline is reported to the user and yields null; a closed one returns
                // the tagged pieces, bridges included.
                if (!isClosed)
                {
                    userMessage.AddLine("处理房间线失败,未能形成闭合区域!");
                    return null;
                }
                else
                    return resultLines;
            }
            catch (Exception e)
            {
                // The exception is written to both builders, and resultLines is returned as it
                // stood.
                userMessage.AddLine("处理房间线失败");
                catchMessage.AddLine(JtException.ExceptionMessage(e, null));
            }
            return resultLines;
        }


        /// <summary>
        /// 闭合图形
        /// </summary>
        /// <param name="WallCorrespondenceList">线</param>
        /// <returns></returns>
        public static List<WallCorrespondenceEntity> ClosedArea(this List<WallCorrespondenceEntity> WallCorrespondenceList)
        {

            // Works like the Curve overload but returns the input entities first and the bridges
            // after them. Each bridge copies door, elementId, isCrack and distance from the entity
            // whose curve is closest to the bridge's start point. Since that start is a loose end
            // of some input piece, that piece is at distance 0. The strict comparison keeps the
            // first entity at the smallest distance.
            List<WallCorrespondenceEntity> datas = new List<WallCorrespondenceEntity>();
            datas.AddRange(WallCorrespondenceList);
            //起点终点集合
            List<XYZ> points = new List<XYZ>();
            //包含值
            Dictionary<XYZ, List<XYZ>> bekcs = new Dictionary<XYZ, List<XYZ>>();

            foreach (var WallCorrespondence in WallCorrespondenceList)
            {
                Curve curve = WallCorrespondence.wallCurve;
                //起点
                var fromPoint = curve.GetEndPoint(0);
                //终点
                var toPoint = curve.GetEndPoint(1);

                bool isNewAddFrom = true;
                foreach (var bekc in bekcs)
                {
                    // Clusters end points within 0.001 exactly as the Curve overload does;
                    // single-point clusters are the loose ends.
                    if (bekc.Key.DistanceTo(fromPoint) < 0.001)
                    {
                        bekc.Value.Add(fromPoint);
                        isNewAddFrom = false;
                        break;
                    }
                }
                if (isNewAddFrom)
                    bekcs.Add(fromPoint, new List<XYZ>() { fromPoint });

                bool isNewAddTo = true;
                foreach (var bekc in bekcs)
                {
                    if (bekc.Key.DistanceTo(toPoint) < 0.001)
                    {
                        bekc.Value.Add(toPoint);
                        isNewAddTo = false;
                        break;
                    }
                }
                if (isNewAddTo)
                    bekcs.Add(toPoint, new List<XYZ>() { toPoint });

            }

            foreach (KeyValuePair<XYZ, List<XYZ>> bekc in bekcs)
            {
                if (bekc.Value.Count == 1)
                    points.Add(bekc.Key);
            }

            List<XYZ> collyXys = new List<XYZ>();
            foreach (XYZ startPoints in points)
            {
                if (collyXys.Contains(startPoints))
                    continue;
                else
                {
                    var toPoint = new XYZ();
                    double lenMin = double.MaxValue;
                    foreach (XYZ toPoints in points)
                    {
                        if (startPoints.DistanceTo(toPoints) < 0.001)
                            continue;
                        if (startPoints.DistanceTo(toPoints) < lenMin)
                        {
                            lenMin = startPoints.DistanceTo(toPoints);
                            toPoint = toPoints;
                        }
                    }
                    Line line = Line.CreateBound(startPoints, toPoint);
                    // A gap of 5 or more gets no bridge, and its target stays available to a later
                    // loose end.
                    if (line.Length < 5)
                    {
                        collyXys.Add(toPoint);

                        WallCorrespondenceEntity wallCorrespondenceEntity = null;
                        double distanceMin = double.MaxValue;
                        // datas already holds earlier bridges, so a bridge can also inherit its
                        // tags from a bridge added before it. A bridge beside a jamb line inherits
                        // isCrack true and its distance, and GetRoomLines offsets it like that
                        // jamb.
                        foreach (var candidateEntity in datas)
                        {
                            if (candidateEntity.wallCurve.Distance(startPoints) < distanceMin)
                            {
                                distanceMin = candidateEntity.wallCurve.Distance(startPoints);
                                wallCorrespondenceEntity = candidateEntity;
                            }

                        }
                        WallCorrespondenceEntity f = new WallCorrespondenceEntity();
                        f.wallCurve = line;
                        f.door = wallCorrespondenceEntity.door;
                        f.elementId = wallCorrespondenceEntity.elementId;
                        f.isCrack = wallCorrespondenceEntity.isCrack;
                        f.distance = wallCorrespondenceEntity.distance;
                        datas.Add(f);
                    }
                }
            }

            return datas;
        }

        /// <summary>
        /// 去掉多余得线
        /// </summary>
        /// <param name="WallCorrespondenceList"></param>
        /// <returns></returns>
        public static List<WallCorrespondenceEntity> ExactValue(List<WallCorrespondenceEntity> WallCorrespondenceList)
        {
            // Snaps each piece's end points to 2 decimal places and rebuilds the curve as a Line
            // between them, carrying door, elementId, isCrack and distance along. A piece whose
            // snapped ends lie within 0.001 is dropped together with its tags.
            List<WallCorrespondenceEntity> lines = new List<WallCorrespondenceEntity>();

            foreach (var Q in WallCorrespondenceList)
            {
                Curve curve = Q.wallCurve;
                var point1 = curve.GetEndPoint(0);
                var point2 = curve.GetEndPoint(1);
                XYZ point11 = new XYZ(Math.Round(point1.X, 2), Math.Round(point1.Y, 2), Math.Round(point1.Z, 2));
                XYZ point22 = new XYZ(Math.Round(point2.X, 2), Math.Round(point2.Y, 2), Math.Round(point2.Z, 2));
                Curve curvess = null;
                if (point11.DistanceTo(point22) > 0.001)
                {
                    curvess = Line.CreateBound(point11, point22);
                }
                if (curvess != null)
                {
                    WallCorrespondenceEntity d = new WallCorrespondenceEntity();
                    d.wallCurve = curvess;
                    d.door = Q.door;
                    d.elementId = Q.elementId;
                    d.isCrack = Q.isCrack;
                    d.distance = Q.distance;
                    lines.Add(d);
                }
            }
            return lines;
        }
    }
}

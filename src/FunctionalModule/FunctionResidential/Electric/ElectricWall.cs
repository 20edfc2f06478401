/*
 * Turns a Revit room's boundary into straight wall lines with door openings cut out, and finds
 * related walls for doors and windows. The room-based GetCurveExpendDoor walks the first boundary
 * loop and removes the width of each wall's first door from that wall's segment. It also shortens
 * the wall meeting that segment at the corner nearer the door, drops the longer line of any
 * overlapping pair, rounds the endpoints and joins parallel pieces that touch. The line-based
 * overload splits one given wall line around one door. GetWallInRoomLine and
 * GetFamilyInsOppositeWall read the same first boundary loop and share no state with the other
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric
{
    /// <summary>
    /// 电气墙面操作类
    /// </summary>
    public static class ElectricWall
    { 

        /// <summary>
        /// 分割带门的面获取代替原始曲线的线
        /// </summary>
        /// <param name="room">房间</param>
        /// <param name="door">门（传空,对象内获取）</param>
        /// <param name="outErrorMessage">输出错误信息</param>
        /// <returns>分割带门的面获取代替原始曲线的线</returns>
        public static List<Curve> GetCurveExpendDoor(Autodesk.Revit.DB.Document doc, Room room, ref FamilyInstance door, out StringBuilder outErrorMessage)
        {
            // The out message is created before the try, so it exists even when the catch below
            // records an error and rethrows.
            outErrorMessage = new StringBuilder();
            List<Curve> curves = new List<Curve>();
            try
            {
                List<Room> rooms = new List<Room>();
                rooms.Add(room);
                //获取标高
                Level level = room.Level;

                //获取房间墙
                IList<BoundarySegment> boundarySegments = room.GetBoundarySegments(new SpatialElementBoundaryOptions()).FirstOrDefault();

                //获取楼层所有门
                List<FamilyInstance> allDoors = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Doors).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(x => x.LevelId == level.Id).ToList();
                // Remembers the neighbouring wall most recently shortened beside a door, so the
                // main loop can skip that wall's own untrimmed segment when it reaches it. Only
                // the last match is kept, so a neighbour that came earlier in the loop is still
                // added untrimmed and is cleared later by the overlap pass.
                Wall lastWall = null;
                // Only the first boundary loop is used. If the room has no loops, boundarySegments
                // is null, and the foreach throws into the catch, which records the message and
                // rethrows.
                foreach (BoundarySegment bs in boundarySegments)
                {
                    Element element = doc.GetElement(bs.ElementId);
                    // Only wall segments go into the result, so boundaries formed by other
                    // elements produce no line.
                    if (element is Wall)
                    {
                        Wall wall = element as Wall;
                        if (lastWall == null)
                        { }
                        else if (wall.Equals(lastWall))
                        {
                            continue;
                        }
                        // A null result sends the whole segment to the branch at 205. Otherwise
                        // only the first door in the list is cut out of this wall.
                        List<FamilyInstance> doors = WaterWall.GetDoorWindowsDoorByWall(wall, allDoors);
                        Curve curve = bs.GetCurve();
                        if (doors != null)
                        {
                            // The ref parameter is overwritten for every wall that has doors, so
                            // after the loop the caller sees the door of the last such wall
                            // processed.
                            door = doors.FirstOrDefault();
                            // The segment must be a straight line. For an arc the cast gives null
                            // and reading Direction throws.
                            XYZ normalize = (curve as Line).Direction;//归一化
                            double distance = 0;//直线相交后距离
                            // The width comes from the door type by its parameter name, in Revit
                            // feet. If the parameter is missing, 800 mm is used instead: 800 /
                            // 304.8 ≈ 2.625 ft.
                            Parameter parameter = doors.FirstOrDefault().Symbol.LookupParameter("宽度");//获取门对象的宽度参数
                            if (parameter != null)
                            {
                                distance = parameter.AsDouble();
                            }
                            else if (parameter == null) { distance = 800 / 304.8; };
                            // The opening is taken as centred on the door's location point, half
                            // its width to each side along the wall. Example: the point is at x =
                            // 2 on a wall running along +X, with width 3. Then p1 is at x = 3.5
                            // and p2 at x = 0.5.
                            XYZ pArc = (doors.FirstOrDefault().Location as LocationPoint).Point;//弧的中心点

                            XYZ p1 = pArc + normalize * (distance / 2);
                            XYZ p2 = pArc + (-normalize) * (distance / 2);
                            // Both opening ends are projected onto the boundary segment's line, so
                            // the cut lies on the room face and not on the door's own location.
                            XYZ pp1 = curve.GetLine().Project(p1).XYZPoint;
                            XYZ pp2 = curve.GetLine().Project(p2).XYZPoint;//求出相交的点
                            Line lineExceptDoor = Line.CreateBound(pp1, pp2);//门在墙上截取的那段线

                            //把剩余的线截取之后添加入集合
                            if (pp2.DistanceTo(curve.GetEndPoint(0)) < pp1.DistanceTo(curve.GetEndPoint(1)))
                            {
                                Curve curve1 = Line.CreateBound(curve.GetEndPoint(1), pp1);
                                curves.Add(curve1);

                                // The other wall that meets this segment's start corner (within
                                // 0.001 ft) is shortened by the full door width, measured from the
                                // shared corner.
                                foreach (BoundarySegment bsItem in boundarySegments)
                                {
                                    Element elementItem = doc.GetElement(bsItem.ElementId);
                                    if (elementItem is Wall && elementItem.Id != wall.Id)
                                    {
                                        Curve curveItem = bsItem.GetCurve();
                                        XYZ curveEndStart = curveItem.GetEndPoint(0);
                                        XYZ curveEndEnd = curveItem.GetEndPoint(1);
                                        XYZ normalizeItem = curveItem.GetLine().Direction;//归一化
                                        if (JtXYZ.IsEqual(curveEndStart,curve.GetEndPoint(0),0.001))
                                        {
                                            // Example: the neighbour runs (0,0)→(0,8), shares its
                                            // start with the corner and has width 3. Its new line
                                            // is (0,3)→(0,8).
                                            XYZ pointItem = curveEndStart + normalizeItem * distance;
                                            Curve curveLiTerms = Line.CreateBound(pointItem, curveEndEnd);
                                            curves.Add(curveLiTerms);
                                            lastWall = elementItem as Wall;
                                        }
                                        else if (JtXYZ.IsEqual(curveEndEnd, curve.GetEndPoint(0), 0.001))
                                        {
                                            // When the neighbour ends at the corner, its end is
                                            // pulled back along its own direction by the door
                                            // width instead.
                                            XYZ pointItem = curveEndEnd - normalizeItem * distance;
                                            Curve curveLiTerms = Line.CreateBound(curveEndStart, pointItem);
                                            curves.Add(curveLiTerms);
                                            lastWall = elementItem as Wall;
                                        }


                                    }
                                }
                            }
                            else if (pp2.DistanceTo(curve.GetEndPoint(0)) > pp1.DistanceTo(curve.GetEndPoint(1)))
                            {
                                Curve curve1 = Line.CreateBound(curve.GetEndPoint(0), pp2);
                                curves.Add(curve1);
                                foreach (BoundarySegment bsItem in boundarySegments)
                                {
                                    Element elementItem = doc.GetElement(bsItem.ElementId);
                                    if (elementItem is Wall && elementItem.Id != wall.Id)
                                    {
                                        Curve curveItem = bsItem.GetCurve();
                                        XYZ curveEndStart = curveItem.GetEndPoint(0);
                                        XYZ curveEndEnd = curveItem.GetEndPoint(1);
                                        XYZ normalizeItem = curveItem.GetLine().Direction;//归一化
                                        if (JtXYZ.IsEqual(curveEndStart, curve.GetEndPoint(1), 0.001))
                                        {
                                            XYZ pointItem = curveEndStart + normalizeItem * distance;
                                            Curve curveLiTerms = Line.CreateBound(pointItem, curveEndEnd);
                                            curves.Add(curveLiTerms);
                                            lastWall = elementItem as Wall;
                                        }
                                        else if (JtXYZ.IsEqual(curveEndEnd, curve.GetEndPoint(1), 0.001))
                                        {
                                            XYZ pointItem = curveEndEnd - normalizeItem * distance;
                                            Curve curveLiTerms = Line.CreateBound(curveEndStart, pointItem);
                                            curves.Add(curveLiTerms);
                                            lastWall = elementItem as Wall;
                                        }
                                    }
                                }

                            }
                            else if (pp2.DistanceTo(curve.GetEndPoint(0)) < pp2.DistanceTo(curve.GetEndPoint(1)))
                            {
                                Curve curve1 = Line.CreateBound(curve.GetEndPoint(1), pp1);
                                curves.Add(curve1);
                                foreach (BoundarySegment bsItem in boundarySegments)
                                {
                                    Element elementItem = doc.GetElement(bsItem.ElementId);
                                    if (elementItem is Wall && elementItem.Id != wall.Id)
                                    {
                                        Curve curveItem = bsItem.GetCurve();
                                        XYZ curveEndStart = curveItem.GetEndPoint(0);
                                        XYZ curveEndEnd = curveItem.GetEndPoint(1);
                                        XYZ normalizeItem = curveItem.GetLine().Direction;//归一化
                                        if (JtXYZ.IsEqual(curveEndStart, curve.GetEndPoint(0), 0.001))
                                        {
                                            XYZ pointItem = curveEndStart + normalizeItem * distance;
                                            Curve curveLiTerms = Line.CreateBound(pointItem, curveEndEnd);
                                            curves.Add(curveLiTerms);
                                            lastWall = elementItem as Wall;
                                        }
                                        else if (JtXYZ.IsEqual(curveEndEnd, curve.GetEndPoint(0), 0.001))
                                        {
                                            XYZ pointItem = curveEndEnd - normalizeItem * distance;
                                            Curve curveLiTerms = Line.CreateBound(curveEndStart, pointItem);
                                            curves.Add(curveLiTerms);
                                            lastWall = elementItem as Wall;
                                        }
                                    }
                                }
                            }
                            else if (pp2.DistanceTo(curve.GetEndPoint(0)) > pp2.DistanceTo(curve.GetEndPoint(1)))
                            {
                                Curve curve1 = Line.CreateBound(curve.GetEndPoint(0), pp1);
                                curves.Add(curve1);
                                foreach (BoundarySegment bsItem in boundarySegments)
                                {
                                    Element elementItem = doc.GetElement(bsItem.ElementId);
                                    if (elementItem is Wall && elementItem.Id != wall.Id)
                                    {
                                        Curve curveItem = bsItem.GetCurve();
                                        XYZ curveEndStart = curveItem.GetEndPoint(0);
                                        XYZ curveEndEnd = curveItem.GetEndPoint(1);
                                        XYZ normalizeItem = curveItem.GetLine().Direction;//归一化
                                        if (JtXYZ.IsEqual(curveEndStart, curve.GetEndPoint(1), 0.001))
                                        {
                                            XYZ pointItem = curveEndStart + normalizeItem * distance;
                                            Curve curveLiTerms = Line.CreateBound(pointItem, curveEndEnd);
                                            curves.Add(curveLiTerms);
                                            lastWall = elementItem as Wall;
                                        }
                                        else if (JtXYZ.IsEqual(curveEndEnd, curve.GetEndPoint(1), 0.001))
                                        {
                                            XYZ pointItem = curveEndEnd - normalizeItem * distance;
                                            Curve curveLiTerms = Line.CreateBound(curveEndStart, pointItem);
                                            curves.Add(curveLiTerms);
                                            lastWall = elementItem as Wall;
                                        }
                                    }
                                }
                            }

                        }
                        else if (doors == null)
                        {
                            // Walls without doors keep their boundary segment unchanged.
                            curves.Add(curve);
                        }

                    }
                }

                //处理墙身外侧相交
                for (int i = 0; i < curves.Count; i++)
                {
                    Curve item1 = curves[i];
                    for (int j = 0; j < curves.Count; j++)
                    {
                        if (i == j) continue;
                        Curve item2 = curves[j];
                        // Both curves are cast to Line, so this pass expects only straight lines
                        // in the list.
                        Line item = (item2 as Line).GetOverlappingLine(item1 as Line);

                        if (item == null || item.Length < 0.01)
                            continue;
                        // A removal restarts the scan, so only lines still in the list are
                        // compared and none is skipped.
                        if (item2.Length < item1.Length)
                        {
                            curves.Remove(item1);
                            i = -1; break;
                        }
                        else if (item2.Length > item1.Length)
                        {
                            curves.Remove(item2);
                            i = -1; break;
                        }
                    }

                }


            }
            catch (Exception ex)
            {
                // The message is recorded and the exception rethrown, so the rounding and joining
                // below run only when the scan succeeds.
                outErrorMessage.AddLine(JtException.ExceptionMessage(ex));
                throw;
            }


            // Endpoints are rounded to two decimals of a foot, so points that differ only by
            // floating noise compare equal in the join pass. Example: (3.14159, 2.71828, 0)
            // becomes (3.14, 2.72, 0). This runs outside the try, so a line too short to create
            // after rounding throws to the caller with no entry in outErrorMessage.
            List<Curve> curvesUnite = new List<Curve>();
            foreach (Curve curveItem in curves)
            {
                Curve curveUnite = curveItem;
                XYZ pp1 = new XYZ(Math.Round(curveUnite.GetEndPoint(0).X, 2), Math.Round(curveUnite.GetEndPoint(0).Y, 2), Math.Round(curveUnite.GetEndPoint(0).Z, 2));
                XYZ pp2 = new XYZ(Math.Round(curveUnite.GetEndPoint(1).X, 2), Math.Round(curveUnite.GetEndPoint(1).Y, 2), Math.Round(curveUnite.GetEndPoint(1).Z, 2));
                Curve liRound = Line.CreateBound(pp1, pp2).UniteZ();
                curvesUnite.Add(liRound);
            }
            curves = curvesUnite;

            // Joins pairs of parallel lines that share an endpoint into one line spanning their
            // two far ends, then adds a result only if it does not overlap anything already
            // returned; a join takes the place of its own line if that was returned first.
            List<Curve> returnCurves = new List<Curve>();
            // curve is reset only once per i. After a j sets it to curves[i] or to a join, it
            // carries over until a later matching j replaces it, and the add check repeats for
            // each j.
            for (int i = 0; i < curves.Count; i++)
            {
                Curve curve = null;
                XYZ pp1 = curves[i].GetEndPoint(0);
                XYZ pp2 = curves[i].GetEndPoint(1);
                for (int j = 0; j < curves.Count; j++)
                {
                    XYZ pp3 = curves[j].GetEndPoint(0);
                    XYZ pp4 = curves[j].GetEndPoint(1);
                    // Skips any line with the same endpoints in the same order, which includes
                    // curves[i] itself.
                    if (JtXYZ.IsEqual(pp1,pp3,0.001) && JtXYZ.IsEqual(pp2, pp4, 0.001))
                        continue;
                    else if (JtXYZ.IsEqual(pp1, pp3, 0.001) && curves[i].GetLine().IsParallel(curves[j].GetLine()))//判断是否有平行的线
                    {
                        // Two parallel lines sharing an endpoint become one line between their far
                        // ends. Example: (0,0)–(3,0) and (3,0)–(10,0) meet at pp2 = pp3, giving
                        // (0,0)–(10,0) in the pp1–pp4 case below.
                        curve = Line.CreateBound(pp2, pp4);
                    }
                    else if (JtXYZ.IsEqual(pp1, pp4, 0.001) && curves[i].GetLine().IsParallel(curves[j].GetLine()))//判断是否有平行的线
                    {
                        curve = Line.CreateBound(pp2, pp3);
                    }
                    else if (JtXYZ.IsEqual(pp2, pp3, 0.001) && curves[i].GetLine().IsParallel(curves[j].GetLine()))//判断是否有平行的线
                    {
                        curve = Line.CreateBound(pp1, pp4);
                    }
                    else if (JtXYZ.IsEqual(pp2, pp4, 0.001) && curves[i].GetLine().IsParallel(curves[j].GetLine()))//判断是否有平行的线
                    {
                        // Only in this case is the far end's Z set to pp1's Z before the line is
                        // built.
                        pp3 = new XYZ(pp3.X, pp3.Y, pp1.Z);
                        curve = Line.CreateBound(pp1, pp3);
                    }
                    if (curve == null)
                    {
                        curve = curves[i];
                    }
                    bool isAdd = true;
                    if (returnCurves != null)
                    {
                        foreach (Curve itemReturn in returnCurves)
                        {
                            // The line's own entry is passed over, so a join made from it can
                            // still be added and take its place.
                            if (itemReturn == curves[i]) continue;
                            if (itemReturn.GetLine().GetOverlappingLine(curve.GetLine()) != null)
                            {
                                isAdd = false;
                                break;
                            }
                        }
                    }
                    if (isAdd)
                    {
                        // Removing curves[i] before adding keeps the same line from being listed
                        // twice when the candidate is curves[i] itself.
                        returnCurves.Remove(curves[i]);
                        returnCurves.Add(curve);
                    }
                }


            }
            curves = returnCurves;

            return curves;
        }

        /// <summary>
        /// 分割带门的面获取代替原始曲线的线
        /// </summary>
        /// <param name="wallLine">墙曲线</param>
        /// <param name="door">门</param>
        /// <param name="outErrorMessage">输出错误信息</param>
        /// <returns>分割带门的面获取代替原始曲线的线</returns>
        public static List<Curve> GetCurveExpendDoor(Line wallLine, FamilyInstance door, out StringBuilder outErrorMessage)
        {
            // Unlike the room overload, the catch here does not rethrow. On an error the caller
            // gets whatever pieces were already added, possibly none, together with the message.
            outErrorMessage = new StringBuilder();
            List<Curve> curves = new List<Curve>();
            try
            {
                //归一化分割线,并拿到点位
                Line doorLine = ElectricFamilyInstance.GetDoorLine(door,wallLine).UniteZ();
                XYZ doorPoint = door.GetPoint().UniteZ();

                XYZ pp1 = wallLine.Project(doorLine.GetEndPoint(0)).XYZPoint.UniteZ();
                XYZ pp2 = wallLine.Project(doorLine.GetEndPoint(1)).XYZPoint.UniteZ();

                XYZ p21 = wallLine.GetEndPoint(0).UniteZ();
                XYZ p22 = wallLine.GetEndPoint(1).UniteZ();

                // Each cut point is paired with the wall end nearest to it. Example: wall
                // (0,0)–(10,0) with cut points at x = 4 and x = 6. pp1 is nearer the start, giving
                // (4,0)–(0,0) and (6,0)–(10,0). Each piece runs from the door toward the wall end.
                if (pp1.DistanceTo(p21) < pp2.DistanceTo(p21))
                {
                    // A piece shorter than 0.0001 ft is skipped, so a door flush with a wall end
                    // yields only one line.
                    if (pp1.DistanceTo(p21) > 0.0001)
                    {
                        Line line1 = Line.CreateBound(pp1, p21);
                        curves.Add(line1);
                    }
                    if (pp2.DistanceTo(p22) > 0.0001)
                    {
                        Line line2 = Line.CreateBound(pp2, p22);
                        curves.Add(line2);
                    }


                }
                else
                {
                    if (pp1.DistanceTo(p22) > 0.0001)
                    {
                        Line line1 = Line.CreateBound(pp1, p22);
                        curves.Add(line1);
                    }
                    if (pp2.DistanceTo(p21) > 0.0001)
                    {
                        Line line2 = Line.CreateBound(pp2, p21);
                        curves.Add(line2);
                    }

                }
            }
            catch (Exception ex)
            {
                outErrorMessage.AddLine(JtException.ExceptionMessage(ex));
            }

            return curves;


        }




        /// <summary>
        /// 获取墙在房间面内的线
        /// </summary>
        /// <param name="wall">墙</param>
        /// <param name="room">房间</param>
        /// <returns>墙在房间面内的线</returns>
        public static Line GetWallInRoomLine(this Wall wall, Room room, out StringBuilder outErrorMessage)
        {
            outErrorMessage = new StringBuilder();
            IList<IList<BoundarySegment>> boundarySegments = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
            //先拿到墙边界的边界
            Curve curveFrom = boundarySegments.FirstOrDefault().Where(x => x.ElementId == wall.Id).FirstOrDefault().GetCurve();
            List<Curve> curves = new List<Curve>();
            curves.Add(curveFrom);
            foreach (BoundarySegment boundarySegment in boundarySegments.FirstOrDefault())
            {
                Curve curve = boundarySegment.GetCurve();
                // The wall's own segment, matched in either direction, is skipped. Other segments
                // collinear with it within 0.7 mm (0.7 / 304.8 ft) are collected, even when they
                // belong to other walls.
                if (JtXYZ.IsEqual(curve.GetEndPoint(0), curveFrom.GetEndPoint(0), 0.001) && JtXYZ.IsEqual(curve.GetEndPoint(1), curveFrom.GetEndPoint(1), 0.001)
                    || JtXYZ.IsEqual(curve.GetEndPoint(0), curveFrom.GetEndPoint(1), 0.001) && JtXYZ.IsEqual(curve.GetEndPoint(1), curveFrom.GetEndPoint(0), 0.001))
                {
                    continue;
                }
                else if (curve.GetLine().IsCollinear(curveFrom.GetLine(), 0.7 / 304.8))
                {
                    curves.Add(curve);
                }
            }

            //处理一个面穿过多个墙的情况
            if (curves.Count > 1)
            {
                StringBuilder stringBuilder = new StringBuilder();
                curves.HandleCurves(out stringBuilder);
                if (stringBuilder.Length > 0)
                {
                    outErrorMessage.AddLine(stringBuilder);
                }
            }
            // A single remaining curve becomes the result. If more than one remains, the wall's
            // own segment found above is returned.
            if (curves.Count == 1)
            {
                curveFrom = curves[0];
            }


            Line line = curveFrom.GetLine();

            return line;
        }


        /// <summary>
        /// 获取门或窗的对面的墙及对面的线
        /// </summary>
        /// <param name="familyInstance">族实例</param>
        /// <param name="wall">门或窗的墙</param>
        /// <param name="doc">文档</param>
        /// <returns>对面的墙及对面的曲线</returns>
        public static Dictionary<Line, Wall> GetFamilyInsOppositeWall(this FamilyInstance familyInstance, Wall wall, Autodesk.Revit.DB.Document doc)
        {
            Line liOppositeWall = null;

            Wall oppositeWall = null;

            // The instance must be point-based. Otherwise the cast gives null and reading Point
            // throws.
            XYZ windowPoint = (familyInstance.Location as LocationPoint).Point;


            //拿到房间
            Room room = familyInstance.Room;
            IList<IList<BoundarySegment>> boundarySegments = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
            // The host wall's first segment in the room's first loop, cast to Line. It is null
            // when that segment is an arc.
            Line lineRfWall = boundarySegments.FirstOrDefault().Where(x => x.ElementId == wall.Id).FirstOrDefault().GetCurve() as Line;
            //判断所在墙上是否有门，如果有，挑选离门窗比较远的那面墙，如果没有，用门窗原点到墙的垂线与墙边界线验证
            //从门窗所在的墙附近的墙中验证
            FamilyInstance winOnWall = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Doors).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(x => x.Host.Id == wall.Id).FirstOrDefault();
            if (winOnWall != null)
            {
                // Starts at MinValue so that the first candidate always takes the lead.
                double max = double.MinValue;
                foreach (BoundarySegment boundarySegment in boundarySegments.FirstOrDefault())
                {
                    Element element = doc.GetElement(boundarySegment.ElementId);
                    if (element is Wall)
                    {
                        //如果是和门窗所在的墙共线则跳过
                        Curve curveItem = boundarySegment.GetCurve();
                        // Segments collinear with the host wall within 0.7 mm are passed over,
                        // including the host's own segment.
                        if (curveItem.GetLine().IsCollinear(lineRfWall, 0.7 / 304.8))
                        {
                            continue;
                        }

                        IntersectionResultArray intersectionResultArray;
                        // Only segments whose intersection array comes back non-null, meaning they
                        // meet the host wall's line, are candidates. Among these, the one whose
                        // projection of the instance point lies farthest from it wins.
                        lineRfWall.Intersect(curveItem, out intersectionResultArray);
                        if (intersectionResultArray != null)
                        {
                            XYZ project = curveItem.Project(windowPoint).XYZPoint;
                            project = project.UniteZ();
                            windowPoint = windowPoint.UniteZ();
                            if (project.DistanceTo(windowPoint) > max)
                            {

                                max = project.DistanceTo(windowPoint);

                                liOppositeWall = curveItem.GetLine();
                                oppositeWall = element as Wall;
                            }
                        }
                    }
                }
            }
            else
            {
                //门窗原点到墙的垂线与墙边界线验证
                Line line = lineRfWall.Clone() as Line;
                line.MakeUnbound();
                XYZ project = line.Project(windowPoint).XYZPoint;
                project = project.UniteZ();
                windowPoint = windowPoint.UniteZ();
                // The line from that foot to the instance point is then made unbounded. If the
                // point lies on the host line, both ends coincide and CreateBound throws.
                Line lineWindow = Line.CreateBound(project.UniteZ(), windowPoint.UniteZ());
                Line lineWindowClone = lineWindow.Clone() as Line;
                lineWindowClone.MakeUnbound();

                foreach (BoundarySegment boundarySegment in boundarySegments.FirstOrDefault())
                {
                    Element element = doc.GetElement(boundarySegment.ElementId);
                    if (element is Wall)
                    {
                        //如果是和门窗所在的墙共线则跳过
                        Curve curveItem = boundarySegment.GetCurve();
                        if (curveItem.GetLine().IsCollinear(lineRfWall, 0.7 / 304.8))
                        {
                            continue;
                        }

                        IntersectionResultArray intersectionResultArray;
                        lineWindowClone.Intersect(curveItem, out intersectionResultArray);
                        // The first segment in loop order that meets the perpendicular line is
                        // taken, and the loop stops there.
                        if (intersectionResultArray != null)
                        {
                            liOppositeWall = curveItem.GetLine();
                            oppositeWall = element as Wall;
                            break;
                        }
                    }
                }
            }

            // If no opposite wall is found, liOppositeWall stays null and the dictionary is empty.
            Dictionary<Line, Wall> dic = new Dictionary<Line, Wall>();
            if (liOppositeWall != null)
                dic.Add(liOppositeWall, oppositeWall);
            return dic;
        }
    }
}

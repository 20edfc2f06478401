/*
 * Computes riser pipe points inside the water shafts of a Revit document. ReturnToRiserPointEntity
 * gets the shaft regions for the "水" major and takes each shaft's boundary and first door. It
 * passes them to NoAndLine, which walks three shaft edges chained from the door and places
 * numbered points spaced by a measured pipe size plus 80 mm. The caller then labels the leading
 * points as zoned supply and the next one as waste, based on how many selected partitions stack
 * vertically with the shaft. AllPipeType and AllSystemType filter document types by class and
 * name. Failures are reported through StringBuilders, not exceptions.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.GetWaterRoomRectangle.cmd;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.GetWaterRoomRectangle.pojo;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SplitRectangle;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.TubeWellPipes;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.TubeWellPipes
{
    public static class TubePipes
    {
        /// <summary>
        /// Inside NoAndLine a parameter with the same name hides this field, so that method only
        /// sees the value passed by its caller.
        /// </summary>
        public static XYZ fireHydrantPipe;
        /// <summary>
        /// 返回所有的管井对应的管线群
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="selectWaterRoomPartitionInfos"></param>
        /// <param name="errorMessage"></param>
        /// <param name="userMessage"></param>
        /// <returns></returns>
        public static List<List<PointRelatedInformation>> ReturnToRiserPointEntity(Document Doc, List<DFWaterRoomPartitionInfo> selectWaterRoomPartitionInfos, out StringBuilder errorMessage, out StringBuilder userMessage)
        {
            // The out builders are created before any check, so callers always receive non-null
            // builders, even when an empty list comes back.
            errorMessage = new StringBuilder();
            userMessage = new StringBuilder();
            List<List<PointRelatedInformation>> lists = new List<List<PointRelatedInformation>>();
            //判断传入的分区是否为空
            if (selectWaterRoomPartitionInfos == null || selectWaterRoomPartitionInfos.Count == 0)
            {
                // With no partitions the method falls through and returns an empty outer list.
                JtString.AddLine(errorMessage, "该项目没有分区信息，请检查");
            }
            else
            {
                //获取管井分割区域
                StopWatchUtil.Start();
                StringBuilder polygonUserMessage;
                StringBuilder polygonErrorMessage;
                // Gets the shaft regions for the whole document, then keeps only those for the "水"
                // major; timing wraps both calls.
                List<RouteGenerationInfo> GetWaterRoomPolygonsMethod = GetWaterRoomPolygons.GetWaterRoomPolygonsMethod(Doc, out polygonUserMessage, out polygonErrorMessage);
                GetWaterRoomPolygonsMethod = GetWaterRoomPolygons.GetWaterRoomPolygonsByMajor(GetWaterRoomPolygonsMethod, "水");
                StopWatchUtil.Stop();
                // Messages from the polygon step are merged into the caller's builders so one
                // report covers both stages.
                if (polygonErrorMessage.Length > 0)
                {
                    JtString.AddLine(errorMessage, polygonErrorMessage);
                }
                if (polygonUserMessage.Length > 0)
                {
                    JtString.AddLine(userMessage, polygonUserMessage);
                }
                //确保分区分割的管井不为空
                if (GetWaterRoomPolygonsMethod == null || GetWaterRoomPolygonsMethod.Count == 0)
                {
                    // The same text goes to both builders; the outer list is returned empty.
                    JtString.AddLine(errorMessage, "获取管井分割区域失败");
                    JtString.AddLine(userMessage, "获取管井分割区域失败");

                }
                else
                {
                   
                    //循环创建管线群
                    foreach (RouteGenerationInfo GetWaterRoomPolygon in GetWaterRoomPolygonsMethod)
                    {
                        #region 绘制进水管管线群
                        //创建动态储存分割点数据的列表
                        List<PointRelatedInformation> horizonTubes = new List<PointRelatedInformation>();
                        //获取管井的所有边界线
                        List<Curve> addCurve = ExpansionModule.JtElementId.MergeCollection(JtRoom.GetCurve(GetWaterRoomPolygon.waterRoom));
                        // Called for its effect on addCurve; the return value is not used.
                        FunctionCommon.SplitRectangle.SplitRectangle.HandleCurves(addCurve);//清除短线
                        // 程序是否正确运行
                        bool isOK = true; 
                        //获取所有进水管的原始点位
                        var shaftDoor = JtRoom.GetDoors(GetWaterRoomPolygon.waterRoom, Doc).FirstOrDefault();
                        // A shaft without a door cannot be oriented, so it gets an error line and
                        // is skipped while the other shafts are still processed.
                        if (shaftDoor == null)
                        {
                            JtString.AddLine(errorMessage, "该管井没有门，请检查");
                            continue;
                        }
                        // The split region's curves go in as the candidate edges and the room
                        // boundary as the reference edges; null is passed for the hydrant point,
                        // so the hydrant branches inside NoAndLine are not taken. An empty result
                        // just yields no entry for this shaft.
                        Dictionary<int, XYZ> noAndLine = NoAndLine(Doc, shaftDoor, GetWaterRoomPolygon.resultCurve, addCurve, null, ref errorMessage, ref isOK);                        
                        // Sorting by key makes the labelling loop below see points in their
                        // placement order 1, 2, 3 and so on.
                        noAndLine = noAndLine.OrderBy(o => o.Key).ToDictionary(p => p.Key, p => p.Value);
                        Room waterRoom = GetWaterRoomPolygon.waterRoom;
                        //获取管井中点的XYZ
                        XYZ point = JtElement.GetPoint(waterRoom);
                        //获取点位所在的房间
                        List<Room> verticalRooms = JtRoom.GetVerticalRooms(Doc, point);
                        //获取分区的数量
                        int waterZoningNo = 0;
                        // Counts the partitions whose waterRoomId matches any room found
                        // vertically at the shaft's point; each partition counts at most once.
                        foreach (DFWaterRoomPartitionInfo part in selectWaterRoomPartitionInfos)
                        {
                            //分区分割
                            bool isInWater = false;
                            foreach (Room room in verticalRooms)
                            {
                                ElementId roomId = new ElementId(part.waterRoomId);
                                if (roomId == room.Id) isInWater = true;
                            }
                            if (isInWater)
                            {
                                waterZoningNo++;
                            }
                        }

                        // Example: if three partitions match, waterNo is 4. Points 1 to 3 become
                        // J1 to J3 supply, point 4 becomes FS waste, and points 5 and later get no
                        // pipePoint.
                        int waterNo = waterZoningNo + 1;
                        foreach (KeyValuePair<int, XYZ> ss in noAndLine)
                        {
                            //创建保存数据的实体类
                            PointRelatedInformation PointRelatedInformation = new PointRelatedInformation();
                            //判断点的需要为给水还是废水
                            if (ss.Key < waterNo)
                            {
                                PointRelatedInformation.pipePoint = ss.Value;
                                PointRelatedInformation.systemType = "J" + ss.Key.ToString() + "区给水";
                                // The 70 mm and 75 mm distances are converted to feet, Revit's
                                // internal length unit, and stored with the point.
                                PointRelatedInformation.pipeDistance = JtUnitConversion.MmToFoot(70);
                                PointRelatedInformation.tubeWellId = GetWaterRoomPolygon.waterRoom.Id;
                            }
                            else if (ss.Key == waterNo)
                            {
                                PointRelatedInformation.pipePoint = ss.Value;
                                PointRelatedInformation.systemType = "FS废水";
                                PointRelatedInformation.pipeDistance = JtUnitConversion.MmToFoot(75);
                                PointRelatedInformation.tubeWellId = GetWaterRoomPolygon.waterRoom.Id;
                            }
                            // The object is never null here; the pipePoint check drops points
                            // numbered above waterNo, which were left unfilled.
                            if (PointRelatedInformation != null && PointRelatedInformation.pipePoint != null)
                            {
                                horizonTubes.Add(PointRelatedInformation);
                            }
                        }
                        //将创立的有效的实体类添加到集合
                        if (horizonTubes != null && horizonTubes.Count > 0)
                        {
                            // Shafts that produce no labelled point are left out, so an index in
                            // the outer list does not match an index in the shaft list.
                            lists.Add(horizonTubes);
                        }
                            #endregion
                    }
                }
            }
            return lists;
        }       
        /// <summary>
        /// 在一个管井中获取所有的管线点位
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="door"></param>
        /// <param name="curves"></param>
        /// <param name="roomcurveList"></param>
        /// <param name="fireHydrantPipe"></param>
        /// <param name="problem"></param>
        /// <param name="isOK"></param>
        /// <returns></returns>
        public static Dictionary<int, XYZ> NoAndLine(Document Doc, FamilyInstance door, List<Curve> curves, List<Curve> roomcurveList, XYZ fireHydrantPipe, ref StringBuilder problem, ref bool isOK)
        {
            // Both lookups take the first type whose name contains the text, in collector order.
            List<MEPCurveType> pipeTypes = AllPipeType(ProfessionType.Water, Doc);
            List<MEPSystemType> systemTypes = AllSystemType(WaterSystemType.Water, Doc);
            MEPCurveType galvanizedSteelPipe = pipeTypes.Where(x => x.Name.Contains("镀锌钢")).FirstOrDefault();
            MEPSystemType WaterSupply = systemTypes.Where(x => x.Name.Contains("J4区给水")).FirstOrDefault();
            // A view with no associated level, such as a 3D view or a schedule, has a null
            // GenLevel, and the temporary pipe needs a level id.
            if (galvanizedSteelPipe == null || WaterSupply == null || Doc.ActiveView.GenLevel == null)
            {
                JtString.AddLine(problem, "缺少镀锌钢管道类型、J4区给水系统类型或当前视图没有标高，请检查");
                isOK = false;
                // Returns an empty dictionary and clears isOK, so the caller adds nothing for this
                // shaft.
                return new Dictionary<int, XYZ>();
            }
            Pipe pipe = null;
            using (Transaction transaction = new Transaction(Doc, "创建管道后回滚"))
            {
                transaction.Start();
                // The location does not matter because the pipe is deleted right after; the points
                // are in feet, so the pipe is 3 ft long and vertical.
                XYZ point1 = new XYZ(1, 1, 0);
                XYZ point2 = new XYZ(1, 1, 3);
                // Revit does not expose a pipe type's outer diameter directly, so a short
                // temporary 70 mm galvanized steel pipe is built to read it.
                pipe = Pipe.Create(Doc, WaterSupply.Id, galvanizedSteelPipe.Id, Doc.ActiveView.GenLevel.Id, point1, point2);
                // The size must be set before the commit so that the parameter read below reflects
                // it.
                pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(UnitConversion.ToFoot(70));
                transaction.Commit();
            }
            // Read after the commit, in feet; this value is the pipe footprint used in every
            // spacing calculation below.
            double pipeRadius = pipe.GetParameter("外径").AsDouble();
            using (Transaction transaction =
                    new Transaction(Doc,
                        "创建管道后回滚"))
            {
                transaction.Start();
                // The temporary pipe is removed in a second transaction, so the document ends
                // without it.
                Doc.Delete(pipe.Id);
                transaction.Commit();
            }
            //创建一个相互绑定的集合
            Dictionary<int, Line> FinalCollection = new Dictionary<int, Line>();
            //用于储存所有进水点的集合
            Dictionary<int, XYZ> Nono2 = new Dictionary<int, XYZ>();
            //将传进来的管道转化为线的类型
            List<Line> LineEntity = new List<Line>();
            foreach (Curve curve in curves)
            {
                // These converted split-region edges are searched for the edge beside the door
                // edge.
                LineEntity.Add(JtCurve.GetLine(curve));
            }

            //将管井对应的门的XYZ获取到
            XYZ householdWet = JtElement.GetPoint(door);
            //将所有的线绑定到一个线的集合
            List<Line> LineList = new List<Line>();
            foreach (Curve curve in roomcurveList)
            {
                LineList.Add(JtCurve.GetLine(curve));
            }
            //获取距离门最最近的线，然后将这条线绑定到门前方线的集合，且将线在集合中移除
            Line GetLine = GetNearLine(householdWet, LineList);
            for (int i = 0; i < LineList.Count; i++)
            {
                if (JtCurve.IsEqual(LineList[i], GetLine, 0.01))
                {
                    LineList.Remove(LineList[i]);
                    break;
                }
            }
            //获取门前方线的开始点和结束点
            XYZ GetLineStart = GetLine.GetEndPoint(0);
            XYZ GetLineEnd = GetLine.GetEndPoint(1);
            //创建一个集合用于存储与门前面线连接的线段的集合
            List<Line> ConnectLine = new List<Line>();
            //遍历寻找与门前面的线相接的线
            foreach (Line l in LineEntity)
            {
                //判断线的点是否与门前方的线相接
                XYZ startPoint = l.GetEndPoint(0);
                XYZ endPoint = l.GetEndPoint(1);
                // Any split-region edge whose end touches either end of the door edge, within
                // 0.001 ft, is a candidate for the side edge.
                if (JtXYZ.IsEqual(GetLineStart, startPoint, 0.001) || JtXYZ.IsEqual(GetLineStart, endPoint, 0.001) ||
                    JtXYZ.IsEqual(GetLineEnd, startPoint, 0.001) || JtXYZ.IsEqual(GetLineEnd, endPoint, 0.001))
                {
                    ConnectLine.Add(l);
                    continue;
                }
            }
            //在相接的线中找出属于管井边界的线
            Line doorSideLine = null;
            // Keeps a candidate only if it also equals a remaining room edge; when several match,
            // the last one wins. The door edge was removed above, so it cannot match itself.
            if (ConnectLine != null && ConnectLine.Count > 0)
            {
                foreach (Line connect in ConnectLine)
                {
                    bool isRoomLine = false;
                    foreach (Line roomLine in LineList)
                    {
                        if (JtCurve.IsEqual(connect, roomLine, 0.01))
                        {
                            isRoomLine = true;
                            break;
                        }
                    }
                    if (isRoomLine)
                    {
                        doorSideLine = connect;
                    }
                }
            }
            else
            {
                // When nothing touches the door edge, doorSideLine stays null, so the check below
                // also adds its message and returns.
                problem.Append("没有找到门旁边的线");
            }
            if (doorSideLine == null)
            {
                JtString.AddLine(problem, "该管井对应的管井先和管井门有问题，请检查");
                isOK = false;
                return Nono2;
            }
            //将更接近门的点位设置为线的开始点
            XYZ GetEndXYZ = null;
            // If no adjacent wall is found, the method has already returned above.
            XYZ factPoint1 = doorSideLine.GetEndPoint(0);
            // From here on GetLine no longer holds the door edge; it holds the side edge, oriented
            // to start at its end nearer the door.
            XYZ factPoint2 = doorSideLine.GetEndPoint(1);
            XYZ point3 = JtElement.GetPoint(door);
            // Example: if the door point is 0.5 ft from factPoint1 and 3 ft from factPoint2, the
            // edge runs from factPoint1 to factPoint2 and GetEndXYZ is factPoint2.
            if (point3.DistanceTo(factPoint1) > point3.DistanceTo(factPoint2))
            {
                GetLine = Line.CreateBound(factPoint2, factPoint1);
                GetEndXYZ = factPoint1;
            }
            else
            {
                GetLine = Line.CreateBound(factPoint1, factPoint2);
                GetEndXYZ = factPoint2;
            }
            // The side edge is removed so the next search finds the edge after it and not the side
            // edge again.
            for (int i = 0; i < LineList.Count; i++)
            {
                if (JtCurve.IsEqual(LineList[i], GetLine, 0.01))
                {
                    LineList.Remove(LineList[i]);
                    break;
                }
            }
            //创建一个用于计算进水管管线群距离的线
            Line straightLive = null;
            XYZ originalPoint = null;
            // The second edge is the room edge that shares the far end of the side edge;
            // originalPoint is its other end, where the third edge must start.
            foreach (Line line in LineList)
            {
                XYZ startPoint = line.GetEndPoint(0);
                XYZ endPoint = line.GetEndPoint(1);
                if (JtXYZ.IsEqual(GetEndXYZ, startPoint, 0.001))
                {
                    straightLive = line;
                    originalPoint = endPoint;
                    break;
                }
                else if (JtXYZ.IsEqual(GetEndXYZ, endPoint, 0.001))
                {
                    straightLive = line;
                    originalPoint = startPoint;
                    break;
                }
            }
            if (straightLive == null)
            {
                JtString.AddLine(problem, "获取线时判断有误");
                isOK = false;
                return Nono2;
            }
            XYZ originalPoint2 = straightLive.GetEndPoint(0);
            XYZ endPoint2 = straightLive.GetEndPoint(1);
            // Orients the second edge to start at the shared corner, so the edges run head to
            // tail.
            if (JtXYZ.IsEqual(originalPoint2, GetEndXYZ, 0.001))
            {
                straightLive = Line.CreateBound(originalPoint2, endPoint2);
            }
            else
            {
                straightLive = Line.CreateBound(endPoint2, originalPoint2);
            }
            // Removing the second edge should leave exactly one room edge, as with a four-sided
            // shaft outline.
            for (int i = 0; i < LineList.Count; i++)
            {
                if (JtCurve.IsEqual(LineList[i], straightLive, 0.01))
                {
                    LineList.Remove(LineList[i]);
                    break;
                }
            }
            Line line1 = null;
            if (LineList != null)
            {
                // The last edge is oriented to start at originalPoint, closing the chain of three
                // edges. With any other count a message is appended but the method goes on with
                // line1 null.
                if (LineList.Count == 1)
                {
                    line1 = LineList.First();
                    XYZ firstpoint = line1.GetEndPoint(0);
                    XYZ secondpoint = line1.GetEndPoint(1);
                    if (JtXYZ.IsEqual(firstpoint, originalPoint, 0.001))
                    {
                        line1 = Line.CreateBound(firstpoint, secondpoint);
                    }
                    else
                    {
                        line1 = Line.CreateBound(secondpoint, firstpoint);
                    }
                }
                else
                {
                    problem.Append("获取线时判断有误");
                }
            }
            else
            {
                problem.Append("获取线时判断有误");
            }
            // If any edge is missing the dictionary stays empty, and the length branch below is
            // skipped.
            if (GetLine != null && straightLive != null && line1 != null)
            {
                FinalCollection.Add(1, GetLine);
                FinalCollection.Add(2, straightLive);
                FinalCollection.Add(3, line1);
            }
            // Only when the first edge is longer than the second is its start moved 700 mm along
            // it, or 750 mm when the hydrant point is within 200 mm of that start. Example: a 2000
            // mm first edge and a 1500 mm second edge give a first edge of 1300 mm starting 700 mm
            // further from the door.
            if (FinalCollection.Count > 0 && GetLine.Length > straightLive.Length)
            {
                //判断长度 调整管线群的分割点
                Line ChangeLine = null;
                Dictionary<int, Line> NewFinalCollection = new Dictionary<int, Line>();
                foreach (KeyValuePair<int, Line> kvp in FinalCollection)
                {
                    XYZ changePoint = GetLine.GetEndPoint(0);
                    double getAddDistance = UnitConversion.ToFoot(700); ;
                    if (fireHydrantPipe != null)
                    {
                        XYZ firePipePo = GetLine.Project(fireHydrantPipe).XYZPoint;
                        if (firePipePo != null)
                        {
                            isOK = false;
                        }
                        //给水点位距离消火栓的距离比较小
                        if (changePoint.DistanceTo(fireHydrantPipe) < UnitConversion.ToFoot(200))
                        {
                            getAddDistance = UnitConversion.ToFoot(750);
                        }
                    }
                    if (kvp.Key == 1)
                    {
                        //获取线的方向
                        XYZ direction = kvp.Value.Direction;
                        //让点位沿着方向移动一段距离
                        XYZ changepoint = kvp.Value.GetEndPoint(0) + getAddDistance * (direction);
                        ChangeLine = Line.CreateBound(changepoint, kvp.Value.GetEndPoint(1));
                    }
                    else
                    {
                        NewFinalCollection.Add(kvp.Key, kvp.Value);
                    }
                }
                // Keys 2 and 3 are re-added first and key 1 last; the sort below restores the 1,
                // 2, 3 order.
                FinalCollection.Clear();
                foreach (KeyValuePair<int, Line> kvp in NewFinalCollection)
                {
                    FinalCollection.Add(kvp.Key, kvp.Value);
                }
                FinalCollection.Add(1, ChangeLine);
            }
            //最终的线按照编号进行相应的排序
            FinalCollection = FinalCollection.OrderBy(o => o.Key).ToDictionary(p => p.Key, p => p.Value);
            //创建一个变量用来绑定最终获取的点位的编号
            int pointNo = 1;
            //遍历最终线的集合
            foreach (Line line in FinalCollection.Values)
            {
                //获取线的方向
                XYZ directionLine = line.Direction;
                //将线的线的中间位置转化为XYZ类型
                XYZ pointOfLine = JtCurve.GetEvaluate(line);
                // A line through the door point parallel to the current edge. Projecting the
                // edge's middle point onto it gives the foot used to get a direction perpendicular
                // to the edge, pointing toward the door's side.
                XYZ no2Point = householdWet + 10 * directionLine;
                //创建线用于判断是否相交
                Line Noline = Line.CreateBound(householdWet, no2Point);
                Noline.MakeUnbound();//无限延伸
                                                //创建直线与此时的线相交的点位
                XYZ no5point = Noline.Project(pointOfLine).XYZPoint;
                //创建变量存储线的开始点和结束点
                XYZ lineStart = line.GetEndPoint(0);
                XYZ lineEnd2 = line.GetEndPoint(1);
                // One spacing step is the measured pipe size plus 80 mm (about 0.262 ft).
                double SignalDistance = pipeRadius + UnitConversion.ToFoot(80);
                double SignalConnect = 0;
                XYZ no3Direction = Line.CreateBound(pointOfLine, no5point).Direction;
                // Upper bound on steps along the edge. Example: if the measured value is 0.25 ft
                // and the edge is 3 ft long, a step is about 0.512 ft and getBigInt is 5.
                int getBigInt = (int)(line.Length / (pipeRadius + UnitConversion.ToFoot(80)));
                // The first candidate sits one step in from the edge start, offset perpendicular
                // to the edge toward the door line.
                XYZ no4Point = lineStart + SignalDistance * no3Direction;
                // Candidates must stay at least one step plus 150 mm away from the edge end. On
                // the last edge, checked by comparing middle points with line1, only one step is
                // kept.
                double endSignleChange = pipeRadius + UnitConversion.ToFoot(80) + UnitConversion.ToFoot(150);

                //如果当前的线为最后一条线 那么缩短与线结束点的判断距离
                if (JtXYZ.IsEqual(JtCurve.GetEvaluate(line), JtCurve.GetEvaluate(line1), 0.001))
                {

                    endSignleChange = pipeRadius + UnitConversion.ToFoot(80);
                }
                int number = 0;
                for (int i = 0; i < getBigInt; i++)
                {
                    // On the first pass SignalConnect is still 0, so the first candidate is
                    // no4Point itself; after that each candidate is one step beyond the last
                    // no4Point.
                    XYZ thirdPoint = no4Point + SignalConnect * directionLine;
                    SignalConnect = pipeRadius + UnitConversion.ToFoot(80);
                    if (fireHydrantPipe != null)
                    {
                        // Once a candidate is within the end margin the loop stops, even if
                        // getBigInt steps have not been used.
                        if (thirdPoint.DistanceTo(lineEnd2) >= endSignleChange)
                        {
                           
                            // A candidate closer to the hydrant than the pipe size plus 200 mm is
                            // never added to the result.
                            if (thirdPoint.DistanceTo(fireHydrantPipe) >= pipeRadius + UnitConversion.ToFoot(200))
                            {
                                no4Point = thirdPoint;
                                //转换Z坐标
                                JtLine.UniteZ(line, thirdPoint.Z);
                                // A point is kept only if its projection falls on the edge and
                                // lies more than 100 mm from both ends. pointNo is shared across
                                // all edges, so keys run on from edge 1 through edge 3.
                                XYZ pointPro2 = line.Project(thirdPoint).XYZPoint;
                                if (JtXYZ.IsInLine(pointPro2, line, false))
                                {
                                    if (line.GetEndPoint(1).DistanceTo(pointPro2) > UnitConversion.ToFoot(100) && line.GetEndPoint(0).DistanceTo(pointPro2) > UnitConversion.ToFoot(100))
                                    {
                                        Nono2.Add(pointNo, thirdPoint);
                                        pointNo++;
                                    }
                                }
                            }
                            else
                            {
                                // The first time the hydrant blocks a candidate, stepping restarts
                                // from a point beside the hydrant. That point is the hydrant's
                                // projection on the edge, moved toward the hydrant by one step
                                // plus 20 mm. Later blocked candidates just advance by one step.
                                if (number == 0)
                                {
                                    number++;
                                    //转换Z坐标
                                    no4Point = fireHydrantPipe;
                                    no4Point = JtXYZ.UniteZ(no4Point, JtCurve.GetEvaluate(line).Z);
                                    XYZ pointPro4 = JtXYZ.GetProject(no4Point, line);
                                    XYZ SiganalReset1 = Line.CreateBound(pointPro4, no4Point).Direction;
                                    XYZ changePoi = pointPro4 + (pipeRadius + UnitConversion.ToFoot(80) + UnitConversion.ToFoot(20)) * SiganalReset1;
                                    no4Point = changePoi;
                                }
                                else
                                {
                                    no4Point = thirdPoint;
                                }
                            }
                        }
                        else
                        {
                            break;
                        }

                    }
                    else//消火栓管线为空
                    {
                        // Without a hydrant point every candidate inside the end margin is tested
                        // only against the edge-bounds and 100 mm end checks.
                        if ((thirdPoint.DistanceTo(lineEnd2)) >= endSignleChange)
                        {
                            no4Point = thirdPoint;
                            //转换Z坐标
                            JtLine.UniteZ(line, thirdPoint.Z);
                            XYZ pointPro1 = line.Project(thirdPoint).XYZPoint;
                            if (JtXYZ.IsInLine(pointPro1, line, false))
                            {
                                if (line.GetEndPoint(1).DistanceTo(pointPro1) > UnitConversion.ToFoot(100) && line.GetEndPoint(0).DistanceTo(pointPro1) > UnitConversion.ToFoot(100))
                                {
                                    Nono2.Add(pointNo, thirdPoint);
                                    pointNo++;
                                }
                            }
                        }
                        else
                        {
                            break;
                        }

                    }


                }

            }

            // Keys start at 1 and increase by one for each accepted point. The dictionary is empty
            // when an earlier check returned or when no edge chain was built.
            return Nono2;
        }
        /// <summary>
        /// 寻找距离点位xyz最近的线
        /// </summary>
        /// <param name="point"></param>
        /// <param name="Lines"></param>
        /// <returns></returns>
        public static Line GetNearLine(XYZ point, List<Line> Lines)
        {
            // Starting from Double.MaxValue, the first line always replaces the null result; an
            // empty list returns null.
            Line result = null;
            double distance = Double.MaxValue;
            foreach (Line l in Lines)
            {
                // The comparison is strict, so when two lines are equally near, the earlier one in
                // the list is kept.
                if (l.Distance(point) < distance)
                {
                    result = l;
                    distance = l.Distance(point);
                }
                else
                {
                    continue;
                }
            }
            return result;
        }
        /// <summary>
        /// 获取文档中所有的管道类型
        /// </summary>
        /// <param name="profession"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<MEPCurveType> AllPipeType(ProfessionType profession, Document Doc)
        {
            // Stays null for Architecture, Structure and any value without a case, so callers must
            // handle null.
            List<MEPCurveType> mepCurveTypes = null;
            switch (profession)
            {
                case ProfessionType.Architecture: break;
                case ProfessionType.Structure: break;
                case ProfessionType.Water:
                    FilteredElementCollector trayCollector6 = new FilteredElementCollector(Doc)
                        .OfClass(typeof(MEPCurveType));
                    // Water and HVAC give the same result: every pipe type in the document.
                    mepCurveTypes = trayCollector6.Where(x => x is PipeType)
                        .Cast<MEPCurveType>().ToList();
                    break;
                case ProfessionType.HVAC:
                    FilteredElementCollector trayCollector7 = new FilteredElementCollector(Doc)
                     .OfClass(typeof(MEPCurveType));
                    mepCurveTypes = trayCollector7.Where(x => x is PipeType)
                        .Cast<MEPCurveType>().ToList();
                    break;
                case ProfessionType.Electric:
                    FilteredElementCollector electricCollector = new FilteredElementCollector(Doc).OfClass(typeof(MEPCurveType));
                    // Electric returns cable tray types, cast to the shared MEPCurveType base.
                    mepCurveTypes = electricCollector.Where(x => x is CableTrayType).Cast<MEPCurveType>().ToList();
                    break;
            }
            return mepCurveTypes;
        }
        /// <summary>
        /// 所有的系统类型
        /// </summary>
        /// <param name="waterSystemType"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<MEPSystemType> AllSystemType(WaterSystemType waterSystemType, Document Doc)
        {
            // A value of waterSystemType without a case leaves onlyString empty, so an empty list
            // is returned.
            List<MEPSystemType> result = new List<MEPSystemType>();
            FilteredElementCollector collector = new FilteredElementCollector(Doc).OfClass(typeof(MEPSystemType));
            List<MEPSystemType> AllSystemType = collector.Cast<MEPSystemType>().ToList();
            List<string> onlyString = new List<string>();
            switch (waterSystemType)
            {
                case WaterSystemType.Water:
                    // The entries are matched as substrings, so a system type whose name contains
                    // one of them with extra text also matches.
                    onlyString.Add("J1区给水");
                    onlyString.Add("J2区给水");
                    onlyString.Add("J3区给水");
                    onlyString.Add("J4区给水");
                    onlyString.Add("J5区给水");
                    onlyString.Add("家用热水");
                    onlyString.Add("家用冷水");
                    onlyString.Add("通气管");
                    onlyString.Add("WS污水");
                    onlyString.Add("FS废水");
                    onlyString.Add("Y雨水");
                    onlyString.Add("Z中水");
                    onlyString.Add("N冷凝水");
                    onlyString.Add("YF压力废水");
                    break;
                case WaterSystemType.SprinklerSystem:
                    // The three firefighting names appear in both this case and the next, so those
                    // types are returned for either value.
                    onlyString.Add("PL喷淋");
                    onlyString.Add("湿式消防系统");
                    onlyString.Add("干式消防系统");
                    onlyString.Add("其他消防系统");
                    break;
                case WaterSystemType.FireFightingSystem:
                    onlyString.Add("湿式消防系统");
                    onlyString.Add("干式消防系统");
                    onlyString.Add("其他消防系统");
                    onlyString.Add("XHS消火栓");
                    onlyString.Add("预作用消防系统");
                    onlyString.Add("GXHS消火栓");
                    onlyString.Add("DXHS消火栓");
                    break;
            }
            //在这个集合当中
            List<MEPSystemType> ChoseSystemType = new List<MEPSystemType>();
            foreach (MEPSystemType systemType in AllSystemType)
            {
                foreach (string item in onlyString)
                {
                    // The Contains check on ChoseSystemType keeps a type from being added twice
                    // when its name contains more than one entry. The result follows collector
                    // order, not the order of onlyString.
                    if (systemType.Name.Contains(item) && !ChoseSystemType.Contains(systemType))
                    {
                        ChoseSystemType.Add(systemType);
                    }
                }

            }
            result = ChoseSystemType;
            return result;
        }
    }
}

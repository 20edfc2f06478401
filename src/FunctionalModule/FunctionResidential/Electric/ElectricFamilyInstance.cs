/*
 * Static Revit helpers for residential electrical layout: finding weak-current boxes that face
 * into a room, picking a back line from a family instance's geometry, building a door's width
 * segment, reading a connector, rotating instances, placing instances and resizing legend
 * parameters. The three GetFamilyInstanceMaxLine overloads share one pattern: they read nested
 * instance geometry at fine detail, keep the lines that are not near-vertical, choose one, and
 * fall back to the edges of the instance's bounding box in the given plan view when nothing
 * qualifies. Rotate and both CreateFamilyInstance overloads open their own transactions, so they
 * need no other transaction open. The two legend-size methods only call Parameter.Set, so the
 * caller must already hold an open transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.ExpansionModule;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric
{
    /// <summary>
    /// 用于实现弱电箱的实例
    /// </summary>
    public static class ElectricFamilyInstance
    {
        /// <summary>
        /// 弱电箱门图例
        /// </summary>
        /// <param name="pdxTypeName"></param>
        /// <param name="doc"></param>
        /// <param name="level"></param>
        /// <param name="room"></param>
        /// <param name="weakboxList"></param>
        /// <param name="weakBoxRoom"></param>
        public static void GetInDoorPDX(string pdxTypeName, Document doc, Level level, Room room, ref List<ElementId> weakboxList, ref Room weakBoxRoom)
        {
            //房间内弱电箱的
            List<FamilyInstance> weakboxinfos = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_ElectricalEquipment).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(x => x.LevelId != null && x.LevelId == level.Id && (x.Location as LocationPoint).Point != null && !string.IsNullOrEmpty(x.Symbol.FamilyName) && x.Symbol.FamilyName.Contains(pdxTypeName)).ToList();
            // Gathers the curves of every loop the room reports, the outer boundary and any inner
            // ones, into one flat list with no marker where one loop ends. IsInPolygon is then
            // given the whole list.
            var pdxRoomCurves = new List<Curve>();
            IList<IList<BoundarySegment>> segments = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
            foreach (IList<BoundarySegment> outlist in segments)
            {
                foreach (var boundarysegment in outlist)
                {
                    // Each boundary curve is added as it is, so arc segments are kept as well.
                    pdxRoomCurves.Add(boundarysegment.GetCurve());
                }
            }
            // The candidates are electrical equipment instances on the given level whose type's
            // family name contains pdxTypeName as a case-sensitive substring. Instances with an
            // empty family name were already dropped by the collector query.
            foreach (FamilyInstance weakbox in weakboxinfos)
            {
                XYZ Location = new XYZ();
                if (weakboxinfos != null)
                {
                    Location = (weakbox.Location as LocationPoint).Point;
                }
                // Pushes the test point out along the facing direction by 300 mm (300 / 304.8 ≈
                // 0.984 ft) plus the 图例进深 value. For example, a depth of 0.5 ft moves the point
                // about 1.484 ft in front of the box, so the room test uses a point ahead of the
                // box face rather than its insertion point.
                Location += weakbox.FacingOrientation * (300 / 304.8 + weakbox.LookupParameter("图例进深").AsDouble());
                bool isInRoom = JtXYZ.IsInPolygon(Location, pdxRoomCurves);
                // weakboxList is shared across calls through ref. Calling this once per room
                // gathers boxes from all of them, and the Contains check stops a box found from
                // two rooms from being listed twice.
                if (isInRoom && !weakboxList.Contains(weakbox.Id) && weakbox != null)
                {
                    weakboxList.Add(weakbox.Id);
                    // Overwritten on each new hit, so after several calls it holds the room where
                    // the most recent new box was found.
                    weakBoxRoom = room;
                }
            }
        }


        /// <summary>
        /// 通过族类别从文档中获取族实例
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="builtInCategory"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static List<FamilyInstance> GetFamInsByCollector(Document doc, BuiltInCategory builtInCategory, Room room)
        {
            List<FamilyInstance> resultInfo = new List<FamilyInstance>();
            // Keeps only instances whose Room property is non-null and has the same id as the
            // given room. Instances with no room are dropped.
            resultInfo = new FilteredElementCollector(doc).OfCategory(builtInCategory).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(x => (x.Room) != null && (x.Room).Id == room.Id).ToList();
            return resultInfo;
        }

        /// <summary>
        /// 通过平面族类获取族实例
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="builtInCategory"></param>
        /// <returns></returns>
        public static List<FamilyInstance> GetFamInsByCollector(Document doc, BuiltInCategory builtInCategory)
        {
            List<FamilyInstance> resultInfo = new List<FamilyInstance>();
            // Returns every instance of the category in the document, with no level or room
            // filter.
            resultInfo = new FilteredElementCollector(doc).OfCategory(builtInCategory).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();
            return resultInfo;
        }

        /// <summary>
        /// 获取族实例所在房间内的最长的墙线和非墙线
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <param name="viewPlan"></param>
        /// <param name="pdxRoomCurves"></param>
        /// <param name="longLine"></param>
        /// <param name="longLine2"></param>
        public static void GetFamilyInstanceMaxLine(FamilyInstance familyInstance, ViewPlan viewPlan, List<Curve> pdxRoomCurves, ref Line longLine, ref Line longLine2)
        {
            // The bounding box is taken in the given plan view and is used only by the fallback at
            // the end.
            BoundingBoxXYZ box = familyInstance.get_BoundingBox(viewPlan);
            double num = double.MinValue;
            // Fine detail level and non-visible objects are requested so that lines a coarser view
            // would hide are still present in the geometry.
            Options options = new Options();
            options.ComputeReferences = true;
            options.DetailLevel = ViewDetailLevel.Fine;
            options.IncludeNonVisibleObjects = true;
            GeometryElement geometryElement = familyInstance.get_Geometry(options);
            // Only lines nested inside GeometryInstance objects are examined. Lines lying directly
            // in the top-level geometry element, and curves that are not lines, are ignored.
            foreach (GeometryObject item in geometryElement)
            {
                if (item is GeometryInstance)
                {
                    GeometryElement geoms = ((GeometryInstance)item).GetInstanceGeometry();
                    foreach (GeometryObject g in geoms)
                    {
                        if (g is Line)
                        {
                            Line line = g as Line;
                            //去除门的高度方向墙体
                            if (1 >= Math.Abs(line.Direction.Z) && 0.99 <= Math.Abs(line.Direction.Z))
                            {
                                continue;
                            }
                            // num holds the length of the longest in-room line so far. A line of
                            // equal length replaces the previous one, so on ties the later line
                            // wins.
                            if (line.Length >= num)
                            {
                                // The point returned by GetEvaluate is flattened to z = 0 before
                                // the polygon test, so the line's height does not affect whether
                                // it counts as inside the room.
                                if (line.GetEvaluate().UniteZ(0).IsInPolygon(pdxRoomCurves))
                                {
                                    num = line.Length;
                                    longLine = line;
                                }
                                else
                                {
                                    // longLine2 is not a true maximum. It is the last outside line
                                    // whose length was at least the in-room maximum at the moment
                                    // it was met. For example, with lines met in the order outside
                                    // 5, inside 3, outside 4: longLine2 becomes 5, then 4 replaces
                                    // it, because 4 ≥ 3.
                                    longLine2 = line;
                                }
                            }
                        }
                    }
                }
            }
            //传递的viewPlan或者viewSection不是相应的族视图时，族类会取不到线
            if ((GeometryObject)longLine == (GeometryObject)null)
            {
                // The fallback runs only when longLine is still null, so the caller must pass null
                // in. Here ties keep the first edge, because the comparison is strictly greater
                // than.
                num = double.MinValue;
                //如果没有取到线，那么有可能是因为族的视图不对，取包围盒最长边
                List<Line> boundBoxList = box.GetBoxBounds();
                //循环求最长线
                foreach (Line line in boundBoxList)
                {
                    //赋值背靠墙直线长度
                    if (line.Length > num)
                    {
                        if (line.GetEvaluate().UniteZ(0).IsInPolygon(pdxRoomCurves))
                        {
                            num = line.Length;
                            longLine = line;
                        }
                        else
                        {
                            longLine2 = line;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取使用平面视图得到的线可能出现偏差 获取族实例最长边
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <param name="viewPlan"></param>
        /// <returns></returns>
        public static Line GetFamilyInstanceMaxLine(FamilyInstance familyInstance, ViewPlan viewPlan)
        {
            XYZ correctDire = familyInstance.FacingOrientation;
            Line resultLine = null;

            BoundingBoxXYZ box = familyInstance.get_BoundingBox(viewPlan);
            double num = double.MinValue;
            Options options = new Options();
            options.ComputeReferences = true;
            options.DetailLevel = ViewDetailLevel.Fine;
            options.IncludeNonVisibleObjects = true;
            GeometryElement geometryElement = familyInstance.get_Geometry(options);
            // Collects the non-vertical lines first, so the parallel filter below can compare them
            // as a set.
            List<Curve> curveList = new List<Curve>();
            foreach (GeometryObject item in geometryElement)
            {
                if (item is GeometryInstance)
                {
                    GeometryElement geoms = ((GeometryInstance)item).GetInstanceGeometry();
                    foreach (GeometryObject g in geoms)
                    {
                        if (g is Line)
                        {
                            Line line = g as Line;
                            //去除门的高度方向墙体
                            if (1 >= Math.Abs(line.Direction.Z) && 0.99 <= Math.Abs(line.Direction.Z))
                            {
                                continue;
                            }
                            curveList.Add(line);
                        }
                    }
                }
            }

            // A lone line is returned at once. The parallel filter would otherwise remove it,
            // since it has no partner.
            if (curveList.Count == 1)
            {
                return curveList[0].GetLine();
            }
            // Removes every line that has no parallel partner among the others. For example, the
            // four edges of a rectangle plus one diagonal: the diagonal has no parallel partner
            // and is removed, while each edge has one partner and stays. flag starts at 1 and
            // counts the partners found.
            for (int i = 0; i < curveList.Count; i++)
            {
                Line line1 = curveList[i].GetLine();
                int flag = 1;
                for (int j = 0; j < curveList.Count; j++)
                {
                    if (i == j)
                    {

                    }
                    else
                    {
                        Line line2 = curveList[j].GetLine();
                        if (line1.IsParallel(line2))
                        {
                            flag++;
                        }
                    }
                }
                if (flag == 1)
                {
                    // List.Remove deletes the first element equal to curveList[i]. If two entries
                    // compare equal, the one removed may sit at an earlier index than i.
                    curveList.Remove(curveList[i]);
                    // Setting i to -1 restarts the scan at index 0 after the increment. A removal
                    // can leave another line without its only partner, so earlier lines must be
                    // checked again.
                    i = -1;
                }

            }
            // Chooses the longest surviving line, with ties going to the later line. If every line
            // was filtered out, resultLine stays null and the bounding-box fallback below applies.
            foreach (Line tempLine in curveList)
            {
                ////赋值背靠墙直线长度
                if (tempLine.Length >= num)
                {
                    num = tempLine.Length;
                    resultLine = tempLine;
                }
            }


            //传递的viewPlan或者viewSection不是相应的族视图时，族类会取不到线
            if ((GeometryObject)resultLine == (GeometryObject)null)
            {
                // Uses the longest edge of the view bounding box. On ties the first edge is kept.
                num = double.MinValue;
                //如果没有取到线，那么有可能是因为族的视图不对，取包围盒最长边
                List<Line> boundBoxList = box.GetBoxBounds();
                //循环求最长线
                foreach (Line line in boundBoxList)
                {
                    //赋值背靠墙直线长度
                    if (line.Length > num)
                    {
                        num = line.Length;
                        resultLine = line;
                    }
                }
            }
            return resultLine;
        }

        /// <summary>
        /// 使用房间得到的线获取设备族背后的线
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <param name="viewPlan"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static Line GetFamilyInstanceMaxLine(FamilyInstance familyInstance, ViewPlan viewPlan, Room room)
        {
            Line resultLine = null;

            BoundingBoxXYZ box = familyInstance.get_BoundingBox(viewPlan);
            double num = double.MinValue;
            Options options = new Options();
            options.ComputeReferences = true;
            options.DetailLevel = ViewDetailLevel.Fine;
            options.IncludeNonVisibleObjects = true;
            GeometryElement geometryElement = familyInstance.get_Geometry(options);
            List<Curve> curveList = new List<Curve>();
            foreach (GeometryObject item in geometryElement)
            {
                if (item is GeometryInstance)
                {
                    GeometryElement geoms = ((GeometryInstance)item).GetInstanceGeometry();
                    foreach (GeometryObject g in geoms)
                    {
                        if (g is Line)
                        {
                            Line line = g as Line;
                            //去除门的高度方向墙体
                            if (1 >= Math.Abs(line.Direction.Z) && 0.99 <= Math.Abs(line.Direction.Z))
                            {
                                continue;
                            }
                            curveList.Add(line);
                        }
                    }
                }
            }

            // Same partner filter as the overload above, but with no early return for a single
            // line. A lone line is removed here, which leads to the bounding-box fallback.
            for (int i = 0; i < curveList.Count; i++)
            {
                Line line1 = curveList[i].GetLine();
                int flag = 1;
                for (int j = 0; j < curveList.Count; j++)
                {
                    if (i == j)
                    {

                    }
                    else
                    {
                        Line line2 = curveList[j].GetLine();
                        if (line1.IsParallel(line2))
                        {
                            flag++;
                        }
                    }
                }
                if (flag == 1)
                {
                    curveList.Remove(curveList[i]);
                    i = -1;
                }

            }

            List<Curve> roomCurves = new List<Curve>();
            // Each curve from every loop of the room is converted to a line and flattened to z =
            // 0, so the polygon test below works in plan.
            foreach (IList<Curve> circle in room.GetCurve())
            {
                foreach (Curve c in circle)
                {
                    roomCurves.Add(c.GetLine().UniteZ(0));
                }
            }

            foreach (Line tempLine in curveList)
            {
                ////赋值背靠墙直线长度
                if (tempLine.GetEvaluate().UniteZ(0).IsInPolygon(roomCurves))
                if (tempLine.Length >= num)
                {
                    num = tempLine.Length;
                    resultLine = tempLine;
                }
            }


            //传递的viewPlan或者viewSection不是相应的族视图时，族类会取不到线
            if ((GeometryObject)resultLine == (GeometryObject)null)
            {
                num = double.MinValue;
                //如果没有取到线，那么有可能是因为族的视图不对，取包围盒最长边
                List<Line> boundBoxList = box.GetBoxBounds();
                //循环求最长线
                foreach (Line line in boundBoxList)
                {
                    //赋值背靠墙直线长度
                    if (line.Length > num)
                    {
                        num = line.Length;
                        resultLine = line;
                    }
                }
            }
            return resultLine;
        }

        /// <summary>
        /// 获取门的线
        /// </summary>
        /// <param name="houseDoor"></param>
        /// <param name="houseDoorLine"></param>
        /// <returns></returns>
        public static Line GetDoorLine(this FamilyInstance houseDoor, Line houseDoorLine)
        {
            // The door's location point is projected onto houseDoorLine, then the door's own
            // height is restored. The result is the centre of the segment built below.
            XYZ bPoint = (houseDoor.Location as LocationPoint).Point;
            XYZ cPoint = houseDoorLine.Project(bPoint).XYZPoint;
            cPoint = cPoint.UniteZ(bPoint.Z);
            Parameter parameter = null;
            // Width comes from the door type. FAMILY_ROUGH_WIDTH_PARAM is read only when the type
            // has no FAMILY_WIDTH_PARAM.
            parameter = houseDoor.Symbol.get_Parameter(BuiltInParameter.FAMILY_WIDTH_PARAM);
            if (parameter == null)
            {
                parameter = houseDoor.Symbol.get_Parameter(BuiltInParameter.FAMILY_ROUGH_WIDTH_PARAM);
            }
            // The segment runs half a width each way along the line's direction. For example, a
            // width of 3 ft gives endpoints at the centre ± 1.5 × Direction, so the segment is 3
            // ft long.
            var p1 = cPoint + houseDoorLine.Direction * (parameter.AsDouble() / 2);
            var p2 = cPoint + (-houseDoorLine.Direction) * (parameter.AsDouble() / 2);
            Line bline = Line.CreateBound(p1, p2);
            return bline;
        }

        /// <summary>
        /// 获取族实例的电气连接器
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <returns></returns>
        public static Connector GetElectricFamConn(this FamilyInstance familyInstance)
        {
            Connector conn = null;
            // Returns null when there is no ConnectorManager or when no connector matches. When
            // several connectors have an Invalid profile shape, the last one enumerated is
            // returned.
            if (familyInstance.MEPModel.ConnectorManager != null)
            {
                foreach (Connector item in familyInstance.MEPModel.ConnectorManager.Connectors)
                {
                    if (item.Shape == ConnectorProfileType.Invalid)
                    {
                        conn = item;
                    }
                }
            }
            return conn;
        }

        /// <summary>
        /// 获取户型的门  以及所在的房间
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="houseRooms"></param>
        /// <param name="dooInRoom"></param>
        /// <returns></returns>
        public static FamilyInstance GetDoorInHouseType(this Document doc, List<Room> houseRooms, ref Room dooInRoom)
        {
            FamilyInstance houseDoor = null;
            // Doors qualify when their first 户型门 parameter has the integer value 1 and they sit on
            // the level of the first room in houseRooms. The list must therefore hold at least one
            // room.
            List<FamilyInstance> doors = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Doors).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(x => x.GetParameters("户型门").FirstOrDefault()?.AsInteger() == 1 && x.LevelId.IntegerValue == houseRooms.FirstOrDefault().Level.Id.IntegerValue).ToList();
            // break leaves only the inner door loop, so later rooms can overwrite an earlier
            // match. The result is the first matching door, in collector order, for the last room
            // that has one. For each door the checks run in the order Room, ToRoom, FromRoom.
            foreach (Room room in houseRooms)
            {
                foreach (FamilyInstance door in doors)
                {
                    if (door.Room != null && door.Room.Id.IntegerValue == room.Id.IntegerValue)
                    {
                        houseDoor = door;
                        dooInRoom = room;
                        break;
                    }
                    if (door.ToRoom != null && door.ToRoom.Id.IntegerValue == room.Id.IntegerValue)
                    {
                        houseDoor = door;
                        dooInRoom = room;
                        break;
                    }
                    if (door.FromRoom != null && door.FromRoom.Id.IntegerValue == room.Id.IntegerValue)
                    {
                        houseDoor = door;
                        dooInRoom = room;
                        break;
                    }
                }
            }
            return houseDoor;
        }

        /// <summary>
        /// 旋转弱电箱
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <param name="document"></param>
        /// <param name="wall"></param>
        public static void Rotate(this FamilyInstance familyInstance, Document document, Wall wall)
        {
            using (Transaction trans = new Transaction(document, "旋转族"))
            {
                trans.Start();
                // The turn that aligns the facing direction with the wall's normal through the
                // instance is computed here. The instance must lie off the wall's line, because
                // Line.CreateBound rejects a zero-length segment when the projected point equals
                // the location.
                XYZ positive = familyInstance.FacingOrientation.GetNormal();
                XYZ location = familyInstance.GetPoint();
                XYZ pointProject = location.GetProject(wall.GetCurve().GetLine());
                // This direction runs from the wall toward the instance, flattened to z = 0, so it
                // is horizontal and perpendicular to the wall line.
                XYZ crossLine = Line.CreateBound(pointProject, location).UniteZ(0).Direction;
                //获取两线角度
                var angle = positive.GetAngle(crossLine);
                // The rotation is about a vertical axis through the instance's point, which keeps
                // the insertion point where it is.
                Line axis_rotation = location.GetAxisRotation(XYZ.BasisZ);
                //旋转正立面垂直于墙
                ElementTransformUtils.RotateElement(document, familyInstance.Id, axis_rotation, angle.AngleToRadian());

                trans.Commit();
            }
        }

        /// <summary>
        /// 旋转弱电箱
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <param name="document"></param>
        /// <param name="correctDire"></param>
        public static void Rotate(this FamilyInstance familyInstance, Document document, XYZ correctDire)
        {
            using (Transaction trans = new Transaction(document, "旋转族"))
            {
                trans.Start();
                XYZ positive = familyInstance.FacingOrientation.GetNormal();
                //获取两线角度
                var angle = positive.GetAngle(correctDire);
                Line axis_rotation = familyInstance.GetPoint().GetAxisRotation(XYZ.BasisZ);
                ElementTransformUtils.RotateElement(document, familyInstance.Id, axis_rotation, angle.AngleToRadian());
                trans.Commit();
            }
        }

        /// <summary>
        /// 创建一组照明灯具
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="room"></param>
        /// <param name="placePoints"></param>
        /// <param name="lightSymbol"></param>
        /// <param name="outErrorMessage"></param>
        /// <returns></returns>
        public static List<FamilyInstance> CreateFamilyInstance(Document doc, Room room, List<XYZ> placePoints, FamilySymbol lightSymbol, out StringBuilder outErrorMessage)
        {
            outErrorMessage = new StringBuilder();
            List<FamilyInstance> resultInstances = new List<FamilyInstance>();
            try
            {
                // The room's floor face is preferred. The roof face is tried only when no floor
                // face is found, and if both are null the points are placed at z = 0.
                Autodesk.Revit.DB.Face roomFace = ElectricCommonTools.GetRoomFloorFace(doc, room.Level, room);
                if (roomFace == null)
                {
                    roomFace = ElectricCommonTools.GetRoomRoofFace(doc, room.Level, room); 
                }

                using (Transaction trans = new Transaction(doc, "Place Lamp"))
                {
                    trans.Start();
                    // A family symbol must be active before Revit can place instances of it, so it
                    // is activated inside the same transaction.
                    if (!lightSymbol.IsActive)
                    {
                        lightSymbol.Activate();
                    }
                    foreach (XYZ placePoint in placePoints)
                    {
                        XYZ newPlacePoint = new XYZ();//在某个坐标位置创建族
                        XYZ newplacePoint = placePoint.UniteZ(0);
                        if (roomFace != null)
                        {
                            // The point's X and Y are used directly as the face's UV parameters to
                            // get a height.
                            UV uv = new UV(newplacePoint.X, newplacePoint.Y);
                            XYZ faceNormal = roomFace.ComputeNormal(uv);
                            XYZ normal = faceNormal.CrossProduct(XYZ.BasisZ);
                            XYZ evaluatedPoint = roomFace.Evaluate(uv);
                            // Stores the face height relative to the level's elevation. For
                            // example, an evaluated Z of 10.5 ft on a level at 10 ft gives z =
                            // 0.5.
                            newplacePoint = new XYZ(newplacePoint.X, newplacePoint.Y, evaluatedPoint.Z - room.Level.Elevation);
                        }
                        newPlacePoint = newplacePoint;
                        FamilyInstance resultInstance = doc.Create.NewFamilyInstance(newPlacePoint, lightSymbol, room.Level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                        resultInstances.Add(resultInstance);
                    }

                    trans.Commit();
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole batch. Its message is appended to outErrorMessage
                // and the list built so far is returned, and the transaction is disposed without
                // Commit, which rolls back any instances placed in it.
                outErrorMessage.AddLine(ex.ExceptionMessage());
            }
            return resultInstances;
        }

        /// <summary>
        /// 创建一个构件
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="level"></param>
        /// <param name="locationPoint"></param>
        /// <param name="familySymbol"></param>
        /// <param name="outErrorMessage"></param>
        /// <param name="structuralType"></param>
        /// <returns></returns>
        public static FamilyInstance CreateFamilyInstance(this Document doc, Level level, XYZ locationPoint, FamilySymbol familySymbol, out StringBuilder outErrorMessage, Autodesk.Revit.DB.Structure.StructuralType structuralType = Autodesk.Revit.DB.Structure.StructuralType.NonStructural)
        {
            outErrorMessage = new StringBuilder();
            FamilyInstance familyInstance = null;
            using (Transaction trans = new Transaction(doc, "Create FamilyInstance"))
            {
                try
                {
                    trans.Start();
                    if (!familySymbol.IsActive)
                    {
                        familySymbol.Activate();
                    }
                    // Regenerate runs after activation and before placement, inside the same
                    // transaction.
                    doc.Regenerate();
                    familyInstance = doc.Create.NewFamilyInstance(locationPoint, familySymbol, level, structuralType);
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // On failure the message is recorded and the method returns null, because
                    // familyInstance is assigned only when NewFamilyInstance succeeds.
                    outErrorMessage.Append(ex.ExceptionMessage());
                }
            }
            return familyInstance;
        }


        /// <summary>
        /// 修改插座图例大小
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static void UpdateSocketLegendSize(this FamilyInstance instance)
        {
            // Each size is given in millimetres and converted to feet by MmToFoot before Set,
            // since Revit stores lengths internally in feet. Missing parameters are skipped
            // silently, so families lacking some of them still take the rest.
            Autodesk.Revit.DB.Parameter parameter1 = instance.LookupParameter("图例长度");
            if (parameter1 != null)
            {
                parameter1.Set(250.0.MmToFoot());
            }
            Autodesk.Revit.DB.Parameter parameter2 = instance.LookupParameter("图例宽度");
            if (parameter2 != null)
            {
                parameter2.Set(250.0.MmToFoot());
            }
            Autodesk.Revit.DB.Parameter parameter3 = instance.LookupParameter("线宽度");
            if (parameter3 != null)
            {
                parameter3.Set(100.0.MmToFoot());
            }
            Autodesk.Revit.DB.Parameter parameter4 = instance.LookupParameter("半径");
            if (parameter4 != null)
            {
                parameter4.Set(125.0.MmToFoot());
            }
        }

        /// <summary>
        /// 修改开关图例尺寸
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static void UpdateSwitchLegendSize(this FamilyInstance instance)
        {
            // Same pattern as the socket method: the length is set to 200 mm and the diameter to
            // 100 mm, each converted to feet, and absent parameters are ignored.
            Autodesk.Revit.DB.Parameter parameter1 = instance.LookupParameter("图例长度");
            if (parameter1 != null)
            {
                parameter1.Set(200.0.MmToFoot());
            }
            Autodesk.Revit.DB.Parameter parameter2 = instance.LookupParameter("图例直径");
            if (parameter2 != null)
            {
                parameter2.Set(100.0.MmToFoot());
            }
        }

    }
}

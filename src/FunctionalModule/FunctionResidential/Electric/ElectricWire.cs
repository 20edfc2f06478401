/*
 * Builds Revit wires between family instances in a plan view and computes the bend vertices that
 * route each wire around room outlines, walls or the weak box. CreateSocketWire and the
 * Document-first CreateWire join two devices, and they add bends only where the straight link
 * between the devices crosses room edges. For CreateSocketWire, GetResultPoints and GetXYZs turn
 * those crossed edges into corner vertices. The two list-returning CreateWire overloads join
 * devices to a box: one runs the GetPath search once per device, and the other lays one wire per
 * call, carrying its offsets to the next call through ref parameters. GetLampsByWire walks
 * wire-to-device links recursively and records visited ids in the static excludeIds1, which
 * nothing here clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Plumbing;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric.entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water;
using ObnoRex.RevitCommon.ExpansionModule;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric
{
    /// <summary>
    /// Static helpers, several written as Document extension methods. The only state they keep is
    /// the excludeIds1 list; everything else passes through parameters, ref and out arguments, and
    /// the model itself.
    /// </summary>
    public static class ElectricWire
    {
        /// <summary>
        ///         创建导线
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="fam1">fam1</param>
        /// <param name="fam2">fam2</param>
        /// <param name="viewPlan">viewPlan</param>
        /// <param name="wireTypeName">导线名称</param>
        /// <param name="getSortRooms">房间集合</param>
        /// <returns></returns>
        public static Wire CreateSocketWire(this Document doc, FamilyInstance fam1,
           FamilyInstance fam2, ViewPlan viewPlan,
           string wireTypeName, List<Room> getSortRooms = null)
        {
            // Returns null when the document has no wire types. Otherwise it returns the wire from
            // con1 to con2, or null when a connector is absent. pointList holds the interior
            // vertices and stays empty unless getSortRooms is given and the straight link crosses
            // a wet room that neither device is in.
            Wire wire = null;
            // The transaction is started only just before Wire.Create. The early return below
            // therefore leaves the using block with nothing started, and an absent connector skips
            // both the start and the commit.
            using (Transaction ts = new Transaction(doc, "Connect FamilyInstance"))
            {
                Connector con1 = null;
                Connector con2 = null;
                // Each loop keeps the last connector the manager yields, so for a family with
                // several connectors only that last one is wired. MEPModel must be non-null, or
                // this throws before any model change.
                foreach (Connector conn in fam1.MEPModel.ConnectorManager.Connectors)
                {
                    con1 = conn;
                }
                // The same rule applies to fam2: con2 is the last of its connectors, and it stays
                // null when the family has none.
                foreach (Connector conn in fam2.MEPModel.ConnectorManager.Connectors)
                {
                    con2 = conn;
                }

                if (con1 != null && con2 != null)
                {
                    //获取导线类型
                    FilteredElementCollector collector = new FilteredElementCollector(doc);
                    // Wire types are collected by both category and class. When there are none,
                    // the method returns null before any model change.
                    List<WireType> wireTypes = collector.OfCategory(BuiltInCategory.OST_Wire)
                        .OfClass(typeof(WireType)).Cast<WireType>().ToList();
                    // Returning here skips the transaction entirely, so the caller cannot tell an
                    // empty wire-type list from an absent connector.
                    if (wireTypes.Count == 0)
                    {
                        return null;
                    }
                    // The name match is exact and case-sensitive, and an unknown wireTypeName
                    // falls back to the first collected type instead of failing.
                    WireType wireType = wireTypes.Where(x => x.Name.Equals(wireTypeName)).FirstOrDefault();
                    if (wireType == null)
                    {
                        // The list has at least one entry at this point, so wireType is non-null
                        // from here on.
                        wireType = wireTypes.FirstOrDefault();
                    }

                    //取回路设备的参考点连线，求连线与房间相交的面积
                    var bounding1 = fam1.get_BoundingBox(viewPlan);
                    // Both centres come from the instances' bounding boxes in viewPlan, so the
                    // instances must be visible in that view or get_BoundingBox gives null and
                    // GetCenterPoint throws.
                    var bounding2 = fam2.get_BoundingBox(viewPlan);
                    var point1 = bounding1.GetCenterPoint().UniteZ();
                    var point2 = bounding2.GetCenterPoint().UniteZ();
                    // lineAll is the straight, flattened link between the two device centres, and
                    // every crossing test below measures against it. If the centres coincide in
                    // plan, CreateBound throws before the transaction starts.
                    var lineAll = Line.CreateBound(point1, point2).UniteZ();

                    //布线住所
                    List<XYZ> pointList = new List<XYZ>();
                    // Without getSortRooms, pointList stays empty and the wire is drawn between
                    // the connectors with no interior vertices.
                    if (getSortRooms != null)
                    {
                        //先获取房间所有ID
                        List<ElementId> roomIds = new List<ElementId>();
                        // roomIds keeps the order and any duplicates of getSortRooms.
                        foreach (var item in getSortRooms)
                        {
                            roomIds.Add(item.Id);
                        }
                        //房间轮廓
                        var roomCurves = new List<Curve>();
                        foreach (var item in getSortRooms.GetMaxBounds(doc, viewPlan))
                        {
                            roomCurves.Add(item.GetLine().UniteZ());
                        }
                        //取厨房，卫生间，阳台
                        List<Room> rooms = new List<Room>();
                        List<ElementId> waterRoomIds = new List<ElementId>();
                        // Rooms are split by name. Any room whose GetName contains one of the four
                        // listed characters goes to rooms and waterRoomIds, and a plain substring
                        // test means a longer name containing one of them also counts.
                        foreach (var item in getSortRooms)
                        {
                            if (item.GetName().Contains("洗") ||
                                item.GetName().Contains("厨") ||
                                item.GetName().Contains("阳") ||
                                item.GetName().Contains("卫"))
                            {
                                rooms.Add(item);
                                waterRoomIds.Add(item.Id);
                            }
                        }
                        //先获取其他房间
                        var auxiliaryRoomsIds = roomIds.Where(x => !waterRoomIds.Exists(y => x == y)).ToList();
                        //其他房间轮廓
                        var Curves = new List<Curve>();
                        List<Room> rooms1 = new List<Room>();
                        //获取房间
                        foreach (var item in auxiliaryRoomsIds)
                        {
                            // Each kept room is read back from the document by id, which gives the
                            // getSortRooms set minus the wet rooms.
                            Room room = doc.GetElement(item) as Room;
                            rooms1.Add(room);
                        }
                        // Curves is the merged outline of the non-wet rooms from GetMaxBounds.
                        // GetResultPoints detours around this outline, not around the wet rooms.
                        Curves = rooms1.GetMaxBounds(doc, viewPlan);
                        //确定厨房，卫生间，阳台的哪个在线上
                        Room room1 = null;
                        bool flag = false;
                        // The break leaves only the inner edge loop, so the outer loop goes on.
                        // When several wet rooms are crossed, room1 ends as the last of them in
                        // list order.
                        foreach (var room in rooms)
                        {
                            //单个房间所有边线
                            var curves = room.GetCurve().FirstOrDefault();
                            // Only the first boundary loop of each room is tested. If GetCurve
                            // yields no loop, curves is null and the foreach throws.
                            foreach (var curve in curves)
                            {
                                // Each edge is flattened before GetInterPoint, so the crossing
                                // test happens in plan against the flattened lineAll.
                                Line line = curve.GetLine().UniteZ();
                                //与线求交
                                XYZ xyz = line.GetInterPoint(lineAll);
                                if (!(xyz is null))
                                {
                                    room1 = room;
                                    flag = true;
                                    break;
                                }
                            }
                        }


                        //用来判断是否在线上，只有在线上才布线求交
                        if (flag && !room1.Id.Equals(fam1.Room.Id) && !room1.Id.Equals(fam2.Room.Id))
                        {
                            //判断边界值，避免遇线报错
                            var lines = Curves.LinePrecision();
                            lines.GetCloseCurves();
                            // Detour points are computed only when a wet room is crossed and it is
                            // neither device's own room. fam1.Room and fam2.Room are dereferenced
                            // here, so both instances must report a room.
                            pointList = GetResultPoints(lines, lineAll);
                        }
                    }

                    // The document changes only from here on. One wire is created from con1 to
                    // con2, with pointList as the vertices between them.
                    ts.Start();
                    //创建导线
                    wire = Wire.Create(doc, wireType.Id, viewPlan.Id,
                        WiringType.Arc, pointList, con1, con2);
                    ts.Commit();
                }
            }
            // The result is null when a connector or wire type was absent, and otherwise the new
            // wire. If Wire.Create throws, the exception leaves the method and the using block
            // disposes the started transaction.
            return wire;
        }
        /// <summary>
        /// 获取转换后的XYZ点集合
        /// </summary>
        /// <param name="roomCurves">曲线集合</param>
        /// <param name="line">线</param>
        /// <returns></returns>
        public static List<XYZ> GetResultPoints(List<Curve> roomCurves, Line line)
        {
            //临时变量
            XYZ start = line.GetEndPoint(0);
            //结果
            List<XYZ> SplitList = new List<XYZ>();
            // Each room curve that line crosses gives one crossing. Crossings are ordered by
            // distance from line's start and paired in order, and each pair yields detour
            // vertices. Any exception ends the work, and the vertices gathered so far are
            // returned, possibly none.
            try
            {
                // Each entry couples a crossing point with the unflattened room curve it lies on,
                // because GetXYZs needs the whole edge to pick a detour end.
                List<PointCurveInfo> pointCurves = new List<PointCurveInfo>();
                //和线段求交，获取交点位置和线的方向
                foreach (var item in roomCurves)
                {
                    // Each room curve is flattened before the test, so crossings are found in
                    // plan; the stored curve is still the original item.
                    Line line1 = item.GetLine().UniteZ();
                    line.Intersect(line1, out IntersectionResultArray _IntersectionResultArray);
                    if (_IntersectionResultArray != null)
                    {
                        // Only the first entry of the intersection result is kept, even when
                        // Intersect reports more than one point for a curve.
                        pointCurves.Add(new PointCurveInfo(_IntersectionResultArray[0].XYZPoint, item));
                    }
                }
                // Sorting by distance from line's start puts crossings in the order the wire meets
                // them. For example, crossings 1.2, 3.5, 7.0 and 9.4 ft from the start form the
                // pairs (1.2, 3.5) and (7.0, 9.4).
                pointCurves = pointCurves.OrderBy(x => x.point.DistanceTo(start)).ToList();
                List<List<PointCurveInfo>> listCurves = new List<List<PointCurveInfo>>();
                // Indices are paired as (0,1), (2,3) and so on. With an odd count the last
                // crossing has no partner, so five crossings give two pairs and the fifth is
                // dropped.
                for (int i = 1; i < pointCurves.Count; i += 2)
                {
                    List<PointCurveInfo> curves = new List<PointCurveInfo>();
                    if (i % 2 == 1)
                    {
                        curves.Add(pointCurves[i - 1]);
                        curves.Add(pointCurves[i]);
                    }
                    // Each inner list holds exactly two crossings, the nearer one first.
                    listCurves.Add(curves);
                }
                foreach (var item in listCurves)
                {
                    // Because each pair keeps the sort order, a is the nearer crossing and b the
                    // farther.
                    var a = item.First();
                    var b = item.Last();
                    //交点一
                    XYZ xyz1 = a.point;
                    Curve curve1 = a.curve;
                    //交点二
                    XYZ xyz2 = b.point;
                    Curve curve2 = b.curve;
                    // Intersecting the two original crossed curves tests whether they meet at a
                    // shared point. That decides between one combined corner vertex and two
                    // independent detours.
                    curve1.Intersect(curve2, out IntersectionResultArray _IntersectionResultArray);
                    if (_IntersectionResultArray != null)
                    {
                        // Both detours go round the corner the two edges share.
                        XYZ xyz3 = _IntersectionResultArray[0].XYZPoint;
                        // first marks where this pair's vertices begin in SplitList, so the
                        // entries added here can be found and replaced below.
                        int first = SplitList.Count;
                        // As below, a crossing for which GetXYZs finds no way round ((0,0,0)) adds
                        // no point; with neither, the corner gets no vertex.
                        var linePoint1 = GetXYZs(roomCurves, curve1, xyz1, ref xyz3);
                        if (!linePoint1.IsZeroLength())
                        {
                            SplitList.Add(linePoint1);
                            SplitList.Add(new XYZ(linePoint1.X + 0.001, linePoint1.Y, linePoint1.Z));
                        }
                        // After the first call, xyz3 holds the edge end chosen for curve1 (or the
                        // origin), not the corner. The second call's direction choice and the pt1
                        // test below compare against that updated value.
                        var linePoint2 = GetXYZs(roomCurves, curve2, xyz2, ref xyz3);
                        if (!linePoint2.IsZeroLength())
                        {
                            SplitList.Add(linePoint2);
                            SplitList.Add(new XYZ(linePoint2.X + 0.001, linePoint2.Y, linePoint2.Z));
                        }
                        if (SplitList.Count == first) continue;
                        //将points中最大的点放在某个坐标方向上与lines中最近的点一致，避免出现另一个坐标方向相交的报错
                        var point1 = SplitList[first];
                        var point2 = SplitList.Last();
                        // pt1 mixes coordinates to form a corner of the axis-aligned rectangle
                        // spanned by the two vertices. For example, point1 (2,5) and point2
                        // (8.001,1) give pt1 (2,1). If that matches xyz3 within IsAlmostEqualTo's
                        // tolerance, the other corner (8.001,5) is used instead.
                        var pt1 = new XYZ(point1.X, point2.Y, point1.Z);
                        if (pt1.IsAlmostEqualTo(xyz3))
                        {
                            pt1 = new XYZ(point2.X, point1.Y, point2.Z);
                        }
                        // Of this crossing's points only the corner vertex and its 0.001 ft twin
                        // survive. The linePoint entries are used only to derive pt1.
                        SplitList.RemoveRange(first, SplitList.Count - first);
                        SplitList.Add(pt1);
                        SplitList.Add(new XYZ(pt1.X + 0.001, pt1.Y, pt1.Z));
                    }
                    else
                    {
                        // A crossing for which GetXYZs finds no way round ((0,0,0)) adds no vertex.
                        XYZ xyz3 = new XYZ();
                        var linePoint1 = GetXYZs(roomCurves, curve1, xyz1, ref xyz3);
                        if (!linePoint1.IsZeroLength())
                        {
                            SplitList.Add(linePoint1);
                            SplitList.Add(new XYZ(linePoint1.X + 0.001, linePoint1.Y, linePoint1.Z));
                        }
                        // Unlike the corner case, both crossings keep their own vertex pairs here,
                        // so one pair of crossings can add up to four points.
                        var linePoint2 = GetXYZs(roomCurves, curve2, xyz2, ref xyz3);
                        if (!linePoint2.IsZeroLength())
                        {
                            SplitList.Add(linePoint2);
                            SplitList.Add(new XYZ(linePoint2.X + 0.001, linePoint2.Y, linePoint2.Z));
                        }

                    }
                }
            }
            catch (Exception)
            {
            }
            // The result lists vertices in crossing order, each followed by a twin shifted 0.001
            // ft along X whatever the detour direction; the list is empty when nothing was crossed
            // or an exception came first.
            return SplitList;
        }
        /// <summary>
        /// 获取转换后的点
        /// </summary>
        /// <param name="roomCurves">线集合</param>
        /// <param name="curveFirst">线</param>
        /// <param name="pointFirst">点</param>
        /// <param name="resultPoint">结果点</param>
        /// <returns></returns>
        public static XYZ GetXYZs(List<Curve> roomCurves,
            Curve curveFirst, XYZ pointFirst, ref XYZ resultPoint)
        {
            // point1 starts at (0,0,0) and is overwritten only at the end of the try. An exception
            // anywhere earlier therefore returns the origin, which callers treat as no detour.
            XYZ point1 = new XYZ();
            try
            {
                //求所在线的方向
                var direction = curveFirst.GetLine().Direction;
                //求交点距离线的两个端点哪个更近
                var distance1 = pointFirst.DistanceTo(curveFirst.GetEndPoint(0));
                var distance2 = pointFirst.DistanceTo(curveFirst.GetEndPoint(1));
                // The probes take the Z of the first room curve's start. roomCurves must be
                // non-empty, or FirstOrDefault gives null and the catch returns the origin.
                var z = roomCurves.FirstOrDefault().GetEndPoint(0).Z;
                // Probe points lie just beyond each end of the crossed edge, with a 100 mm margin
                // (100 / 304.8 ≈ 0.328 ft). The probe that lands inside the outlines decides which
                // way the wire detours; when both do, towards end 0 only if resultPoint comes in as
                // that end (the corner shared with the other crossed edge). When neither does,
                // (0,0,0) comes back.
                var pointMax = pointFirst + direction * (distance2 + 100 / 304.8);
                pointMax = pointMax.UniteZ(z);
                // Worked example: edge (0,0)→(10,0) crossed at (4,0) gives distance1 4 and
                // distance2 6. pointMax is then (10.328,0) and pointMin (-0.328,0), each 0.328 ft
                // beyond its end.
                var pointMin = pointFirst + direction.Negate() * (distance1 + 100 / 304.8);
                var line1 = Line.CreateBound(pointMax, pointFirst);
                pointMin = pointMin.UniteZ(z);
                var line = Line.CreateBound(pointMin, pointFirst);
                // xyz stays the zero vector when neither probe lies inside the outlines, and that
                // zero direction is what later yields the (0,0,0) result.
                XYZ xyz = new XYZ();
                //判断延长后的点是否在轮廓线内
                if (pointMax.IsInPolygon(roomCurves, false) && !(pointMin.IsInPolygon(roomCurves, false) && resultPoint.IsEqual(curveFirst.GetEndPoint(0))))
                {
                    xyz = direction;
                }
                else if (pointMin.IsInPolygon(roomCurves, false))
                {
                    // The negative direction is taken when pointMax is outside but pointMin
                    // inside. It is also taken when both probes are inside and resultPoint came in
                    // equal to end 0.
                    xyz = direction.Negate();
                }
                var curveStart = curveFirst.GetEndPoint(0);
                var curveEnd = curveFirst.GetEndPoint(1);
                // If the crossing lies exactly on an edge end, one of these CreateBound calls gets
                // a zero-length segment and throws, and the origin is returned.
                var lineStart = Line.CreateBound(pointFirst, curveStart);
                var lineEnd = Line.CreateBound(pointFirst, curveEnd);
                // resultPoint is a ref: it comes in as the corner above, if any, and callers get the
                // bare edge end, before the 700 mm push.
                resultPoint = new XYZ();
                // Each end's direction from pointFirst is compared with the chosen unit vector at
                // 0.001 tolerance. A zero xyz matches neither, so resultPoint stays (0,0,0).
                if (lineEnd.Direction.IsEqual(xyz, 0.001))
                {
                    resultPoint = curveEnd;
                }
                else if (lineStart.Direction.IsEqual(xyz, 0.001))
                {
                    resultPoint = curveStart;
                }
                // The chosen end is pushed 700 mm (2.297 ft at 304.8 mm per foot) along the detour
                // direction. In the example above with xyz (1,0,0), end (10,0) becomes (12.297,0).
                // With no direction this is (0,0,0) plus zero, i.e. the origin.
                point1 = resultPoint + xyz * JtUnitConversion.MmToFoot(700);
            }
            catch (Exception ex)
            {

                // The exception is passed to ShowExceptionMessage, and the method still returns
                // point1 rather than rethrowing.
                ex.ShowExceptionMessage();
            }
            return point1;
        }

        /// <summary>
        /// 连接相关的参考设备
        /// </summary>
        /// <param name="Doc">项目文件</param>
        /// <param name="viewPlan">视图</param>
        /// <param name="rooms">房间</param>
        /// <param name="fam1">参考设备1</param>
        /// <param name="fam2">参考设备2</param>
        /// <param name="wireTypeName">导线类型名称</param>
        public static Wire CreateWire(this Document Doc, ViewPlan viewPlan,
            List<Room> rooms, FamilyInstance fam1, FamilyInstance fam2, string wireTypeName)
        {
            Wire wire = null;
            #region 单根回路创建
            // Only the first boundary loop of each room is kept, and the SetCurvesZ calls below
            // change these lists in place.
            List<List<Curve>> roomCurves = new List<List<Curve>>();
            foreach (var item in rooms)
            {
                roomCurves.Add(item.GetCurve().FirstOrDefault());
            }
            #endregion
            //创建导线
            Connector con1 = fam1.GetElectricFamConn();
            Connector con2 = fam2.GetElectricFamConn();
            if (con1 != null && con2 != null)
            {
                FilteredElementCollector collector = new FilteredElementCollector(Doc);
                List<WireType> wireTypes = new List<WireType>();
                // The wire-type rule is the same as in CreateSocketWire: an exact name match, else
                // the first type, and null when the document has none.
                wireTypes = collector.OfCategory(BuiltInCategory.OST_Wire)
                    .OfClass(typeof(WireType)).Cast<WireType>().ToList();

                if (wireTypes.Count == 0)
                {
                    return null;
                }
                WireType wireType = wireTypes.Where(x => x.Name.Equals(wireTypeName)).FirstOrDefault();
                if (wireType == null)
                {
                    wireType = wireTypes.FirstOrDefault();
                }




                //单根回路创建>>>>>>>>>>>>
                Line line = Line.CreateBound(fam1.GetPoint(),
                    fam2.GetPoint()).UniteZ();
                // XYZs stays empty unless the straight link meets a room edge and an L-corner
                // inside a room is found; the wire is then a direct link with no interior
                // vertices.
                List<XYZ> XYZs = new List<XYZ>();
                //判断交点是否不在风管直线绗架内
                bool isInLine = false;
                // The search stops at the first room edge for which GetIntersectionPoint returns a
                // non-null point. SetCurvesZ(0) brings each room's curves to Z 0 so they are
                // compared with the flattened line in plan.
                foreach (var item in roomCurves)
                {
                    item.SetCurvesZ(0);
                    foreach (var item1 in item)
                    {
                        XYZ xyz = item1.GetLine().GetIntersectionPoint(line, 0);
                        if (xyz != null)
                        {
                            isInLine = true;
                            break;
                        }
                    }
                    if (isInLine) break;
                }
                if (isInLine)
                {
                    //单根回路创建>>>>>>>>>>>>
                    XYZ XYZ1 = new XYZ(fam1.GetPoint().X, fam2.GetPoint().Y, 0);
                    XYZ XYZ2 = new XYZ(fam2.GetPoint().X, fam1.GetPoint().Y, 0);
                    XYZ finalXYZ = null;
                    // Rooms are tried in list order, and within a room XYZ1 is tried before XYZ2,
                    // so the first room containing either corner decides. If no room contains one,
                    // the wire stays straight despite the crossing.
                    foreach (var item in roomCurves)
                    {
                        item.SetCurvesZ(0);
                        // Each IsInPolygon test runs against a single room's curve list, not
                        // against a merged outline as in the other methods.
                        if (XYZ1.IsInPolygon(item, false))
                        {
                            finalXYZ = XYZ1;
                            break;
                        }
                        if (XYZ2.IsInPolygon(item, false))
                        {
                            finalXYZ = XYZ2;
                            break;
                        }
                    }
                    if (finalXYZ != null)
                    {
                        // The corner and its 0.001 ft twin become the wire's only interior
                        // vertices.
                        XYZs.Add(finalXYZ);
                        XYZs.Add(new XYZ(finalXYZ.X + 0.001, finalXYZ.Y, finalXYZ.Z));
                    }
                    //单根回路创建>>>>>>>>>>>>
                }
                // The wire gets its own transaction after all geometry work, so nothing is written
                // when connectors or wire types are null.
                using (Transaction ts = new Transaction(Doc, "创建导线"))
                {
                    ts.Start();
                    // HandleError is applied to the transaction after Start and before the wire is
                    // created.
                    JtTransaction.HandleError(ts);
                    wire = Wire.Create(Doc, wireType.Id,
                            viewPlan.Id, WiringType.Arc, XYZs, con1,
                            con2);
                    // Commit runs only if Wire.Create returns; an exception leaves the method with
                    // the transaction disposed.
                    ts.Commit();
                }
            }
            return wire;
        }

        /// <summary>
        /// 弱电箱到设备点位的连线
        /// </summary>
        /// <param name="viewPlan"></param>
        /// <param name="doc"></param>
        /// <param name="flag">是否弱电箱在上，设备点位在下</param>
        /// <param name="ifXDesc">X是否降序</param>
        /// <param name="ifYDesc">Y是否降序</param>
        /// <param name="ifIncreasing">X向连线是否增大</param>
        /// <param name="newfamilypoints">InsertElectrical的新字典</param>
        /// <param name="distance">相邻两根弱电箱之间的间距</param>
        /// <param name="roomAndPdxDics">弱电箱-房间配对字典</param>
        /// <param name="allRooms">所有的房间</param>
        /// <param name="errrorMessage"></param>
        /// <param name="count">第几次进入创建，仅用于定位导线始端到弱电箱始端处出墙体的距离</param>
        /// <returns></returns>
        public static List<Wire> CreateWire(ViewPlan viewPlan, Document doc, bool flag,
            bool ifXDesc, bool ifYDesc, bool ifIncreasing,
            Dictionary<XYZ, FamilyInstance> newfamilypoints,
            double distance, Dictionary<ElementId, ElementId> roomAndPdxDics, List<Room> allRooms,
            ref int count, out StringBuilder errrorMessage)
        {
            // Every device point gets its own transaction and wire. Failures are collected in
            // errrorMessage rather than thrown, and the list holds only the wires that were
            // created.
            List<Wire> wires = new List<Wire>();
            errrorMessage = new StringBuilder();
            try
            {
                // Only the first pair of roomAndPdxDics is read: its key as the box's room and its
                // value as the box family. An empty dictionary makes these lookups fail, and the
                // outer catch returns no wires.
                var weakRoom = doc.GetElement(roomAndPdxDics.FirstOrDefault().Key) as Room;
                var weakFam = doc.GetElement(roomAndPdxDics.FirstOrDefault().Value) as FamilyInstance;
                // boubdingFam is the box's bounding box in the active view, not in viewPlan. It
                // supplies the fallback reference edges and the offset outline added to the path
                // curves.
                var boubdingFam = weakFam.get_BoundingBox(doc.ActiveView);
                List<Curve> curves = new List<Curve>();
                // All boundary loops of the box's room, flattened, form curves. This polygon
                // decides which of the box's reference lines lies inside the room.
                foreach (var segList in weakRoom.GetBoundarySegments(new SpatialElementBoundaryOptions()))
                {
                    foreach (var seg in segList)
                    {
                        curves.Add(seg.GetCurve().GetLine().UniteZ());
                    }
                }
                var roomCurves = allRooms.GetMaxBounds(doc, viewPlan);
                Line lineCloseToWeakBox = null;//最接近弱电箱参考线
                Line lineFarawayWeakBox = null;//离弱电箱最远的参考线
                // max tracks the length of the longest inside line found so far; double.MinValue
                // lets the first line pass.
                double max = double.MinValue;
                Options options = new Options();
                // References, medium detail and non-visible objects are requested so that the
                // family's hidden reference lines are part of the geometry scanned below.
                options.ComputeReferences = true;
                options.DetailLevel = ViewDetailLevel.Medium;
                options.IncludeNonVisibleObjects = true;
                GeometryElement gee = weakFam.get_Geometry(options);
                //取出参考线
                foreach (GeometryObject geoObj in gee)
                {
                    // Only nested GeometryInstance objects are opened, through their instance
                    // geometry, so lines sit in model coordinates.
                    if (geoObj is GeometryInstance)//几何实例
                    {
                        GeometryElement ge = (geoObj as GeometryInstance).GetInstanceGeometry();
                        foreach (GeometryObject gob in ge)
                        {
                            if (gob is Line)
                            {
                                var line = gob as Line;
                                // Lines with an absolute direction Z of 0.99 or more, i.e.
                                // near-vertical lines, are skipped, which leaves lines running in
                                // plan.
                                if (1 >= Math.Abs(line.Direction.Z) && 0.99 <= Math.Abs(line.Direction.Z))
                                    continue;
                                // Only inside lines raise max. lineCloseToWeakBox therefore ends
                                // as the longest inside line, the last among equals.
                                // lineFarawayWeakBox ends as the last outside line not shorter
                                // than max at the moment it was met.
                                if (line.Length >= max)
                                {
                                    if (line.GetEvaluate().UniteZ().IsInPolygon(curves, false))
                                    {
                                        max = line.Length;
                                        lineCloseToWeakBox = line;
                                    }
                                    else
                                    {
                                        lineFarawayWeakBox = line;
                                    }
                                }
                            }
                        }
                    }
                }
                // This fallback runs when no inside line came from the family geometry. It uses
                // the edges GetBoxBounds(0) gives for the active-view box, and the strict > means
                // the first of equal-length inside edges wins.
                if (lineCloseToWeakBox == null)
                {
                    max = double.MinValue;
                    foreach (var line in boubdingFam.GetBoxBounds(0))
                    {
                        if (line.Length > max)
                        {
                            if (line.GetEvaluate().UniteZ().IsInPolygon(curves, false))
                            {
                                max = line.Length;
                                lineCloseToWeakBox = line;
                            }
                            else
                            {
                                lineFarawayWeakBox = line;
                            }
                        }
                    }
                }
                XYZ direction = null;
                // When neither search set lineFarawayWeakBox, Clone throws here and the outer
                // catch returns no wires.
                var lineClone = lineFarawayWeakBox.Clone() as Line;
                // direction runs from the far line's closest point to the near line's GetEvaluate
                // point, flattened. It points from the outside reference line toward the inside
                // one.
                var projection = lineClone.Project(lineCloseToWeakBox.GetEvaluate()).XYZPoint;
                direction = Line.CreateBound(projection,
                    lineCloseToWeakBox.GetEvaluate()).UniteZ().Direction;
                //方向统一
                if (lineCloseToWeakBox.Direction.IsX())
                {
                    // For example, an X-aligned line (5,0)→(2,0) is rebuilt as (2,0)→(5,0), and a
                    // Y-aligned line (0,1)→(0,4) becomes (0,4)→(0,1).
                    if (lineCloseToWeakBox.GetEndPoint(0).X > lineCloseToWeakBox.GetEndPoint(1).X)
                        lineCloseToWeakBox = Line.CreateBound(lineCloseToWeakBox.GetEndPoint(1),
                            lineCloseToWeakBox.GetEndPoint(0));
                }
                else if (lineCloseToWeakBox.Direction.IsY())
                {
                    if (lineCloseToWeakBox.GetEndPoint(0).Y < lineCloseToWeakBox.GetEndPoint(1).Y)
                        lineCloseToWeakBox = Line.CreateBound(lineCloseToWeakBox.GetEndPoint(1),
                            lineCloseToWeakBox.GetEndPoint(0));
                }
                else
                {
                    if (lineCloseToWeakBox.GetEndPoint(0).X > lineCloseToWeakBox.GetEndPoint(1).X)
                        lineCloseToWeakBox = Line.CreateBound(lineCloseToWeakBox.GetEndPoint(1),
                            lineCloseToWeakBox.GetEndPoint(0));
                }
                //弱电箱连接
                Connector con1 = null;
                // con1 ends as the last box connector whose Shape is Invalid, or stays null. Every
                // wire here is joined to it at its start.
                if (weakFam.MEPModel.ConnectorManager != null)
                {
                    foreach (Connector con in weakFam.MEPModel.ConnectorManager.Connectors)
                    {
                        if (con.Shape == ConnectorProfileType.Invalid)
                        {
                            con1 = con;
                        }
                    }
                }
                //操作必要的房间集合
                List<Room> rooms = new List<Room>();
                // rooms starts as every room whose Name contains none of the four listed
                // characters. The device loop can add wet rooms to it and never removes them, so
                // later devices see every wet room added for earlier ones.
                foreach (var item in allRooms)
                {
                    if (item.Name.Contains("洗") ||
                        item.Name.Contains("厨") ||
                        item.Name.Contains("阳") ||
                        item.Name.Contains("卫"))
                        continue;
                    rooms.Add(item);
                }
                //设备点位连接
                List<XYZ> listpoint = new List<XYZ>(newfamilypoints.Keys);
                if (flag)
                {
                    if (ifXDesc)
                    {
                        listpoint.SortXDesc(doc);
                    }
                    else
                    {
                        listpoint.SortX(doc);
                    }
                    if (ifYDesc)
                    {
                        listpoint.SortYDesc(doc);
                    }
                    else
                    {
                        listpoint.SortY(doc);
                    }
                }
                else
                {
                    if (ifYDesc)
                    {
                        listpoint.SortYDesc(doc);
                    }
                    else
                    {
                        listpoint.SortY(doc);
                    }
                    if (ifXDesc)
                    {
                        listpoint.SortXDesc(doc);
                    }
                    else
                    {
                        listpoint.SortX(doc);
                    }
                }
                foreach (var item in listpoint)
                {
                    // count is a ref counter shared with the caller and bumped before use, so the
                    // first device of a call that receives count 0 takes slot 1. Devices skipped
                    // later still use up their slot.
                    count++;
                    //添加起点
                    List<XYZ> list = new List<XYZ>();

                    // fam is the instance stored under this point, and center is the centre of its
                    // bounding box in viewPlan.
                    var fam = newfamilypoints[item];
                    var bounding = fam.get_BoundingBox(viewPlan);
                    var center = bounding.GetCenterPoint();
                    Connector con2 = null;
                    // con2 is the last device connector with Invalid shape. If there is none, con2
                    // stays null, con2.Origin below throws, and the outer catch ends all remaining
                    // devices.
                    foreach (Connector con in fam.MEPModel.ConnectorManager.Connectors)
                    {
                        if (con.Shape == ConnectorProfileType.Invalid)
                        {
                            con2 = con;
                        }
                    }
                    XYZ resultPoint = null;
                    // yuxi is the zero-based slot, used for the 80 mm per-wire step of the bend
                    // below.
                    var yuxi = count - 1;
                    if (ifIncreasing)
                    {
                        // Start vertices are fanned along lineCloseToWeakBox, distance*count from
                        // end 0. With distance 0.2 ft and count 3 the start sits 0.6 ft along the
                        // line, and its twin is 0.0001 ft away in X.
                        resultPoint = lineCloseToWeakBox.GetEndPoint(0) + lineCloseToWeakBox.Direction * (distance * count);
                        XYZ p22 = new XYZ(resultPoint.X + 0.0001, resultPoint.Y, resultPoint.Z);
                        if (!list.Contains(resultPoint)) list.Add(resultPoint);
                        if (!list.Contains(p22)) list.Add(p22);
                    }
                    else
                    {
                        // In the decreasing case, counting runs back from end 1. For a line
                        // running +X with end 1 at (6,0), distance 0.2 ft and count 2 give
                        // (5.6,0).
                        resultPoint = lineCloseToWeakBox.GetEndPoint(1) + (-lineCloseToWeakBox.Direction) * (distance * count);
                        XYZ p22 = new XYZ(resultPoint.X + 0.0001, resultPoint.Y, resultPoint.Z);
                        if (!list.Contains(resultPoint)) list.Add(resultPoint);
                        if (!list.Contains(p22)) list.Add(p22);
                    }
                    //增加吸顶断线处
                    var p = resultPoint + direction * (JtUnitConversion.MmToFoot(350) + JtUnitConversion.MmToFoot(80) * yuxi);
                    if (!list.Contains(p)) list.Add(p);
                    if (!list.Contains(new XYZ(p.X + 0.0001, p.Y, p.Z))) list.Add(new XYZ(p.X + 0.0001, p.Y, p.Z));
                    #region 判断是否在线上

                    //得到房间墙线轮廓
                    var curve1 = new List<Curve>();
                    // A device in a wet-named room adds that room to rooms, so its outline joins
                    // the curves passed to the path search. A null fam.Room skips this.
                    if (fam.Room != null)
                    {
                        if (fam.Room.Name.Contains("洗") ||
                            fam.Room.Name.Contains("厨") ||
                            fam.Room.Name.Contains("阳") ||
                            fam.Room.Name.Contains("卫"))
                            rooms.Add(fam.Room);
                    }

                    // curve1 gathers the outlines of rooms from GetMaxBounds, flattened, and then
                    // the box's plan bounds offset by 340 mm (about 1.115 ft).
                    var roomCurves1 = rooms.GetMaxBounds(doc, viewPlan);
                    foreach (var line in roomCurves1)
                    {
                        curve1.Add(line.GetLine().UniteZ());
                    }
                    var lines1 = boubdingFam.GetBoxBounds(0);
                    var cul = new CurveLoop();
                    foreach (var item1 in lines1)
                    {
                        cul.Append(item1);
                    }
                    CurveLoop newCurveLoopBefore = new CurveLoop();
                    // CreateViaOffset writes the offset loop into newCurveLoopBefore. The loop is
                    // built from the GetBoxBounds(0) edges of the active-view box, so those edges
                    // must join end to end for CurveLoop.Append to accept them.
                    ElectricLine.CreateViaOffset(cul, 340 / 304.8, true, out newCurveLoopBefore);
                    foreach (var item1 in newCurveLoopBefore)
                    {
                        curve1.Add(item1.GetLine().UniteZ());
                    }

                    #endregion
                    // GetPath runs from p to the device connector, both flattened, with curve1,
                    // the value 300 and SearchType.Default. A null or empty result skips the
                    // device without a wire.
                    var astirs = SafePath.GetPath(doc, viewPlan, p.UniteZ(),
                        con2.Origin.UniteZ(), curve1, 300, SearchType.Default);
                    if (astirs != null && astirs.Count > 0)
                    {
                        List<Line> LinesPath = new List<Line>();
                        foreach (var item1 in astirs)
                        {
                            var start = item1.Start;
                            var end = item1.End;
                            // Each path step's Start and End become a flattened bound line, in the
                            // order GetPath returned them.
                            var line = Line.CreateBound(start, end).UniteZ();
                            LinesPath.Add(line);
                        }
                        // With several segments, SetLinesByFirst and SetLinesByLast adjust the
                        // first and last segment to p and to the device centre. With one segment,
                        // its start is adjusted to p and a closing segment is appended from the
                        // connector to its foot on the segment's full line.
                        if (LinesPath.Count > 1)
                        {
                            LinesPath.FirstOrDefault().SetLinesByFirst(LinesPath, p.UniteZ());
                            LinesPath.LastOrDefault().SetLinesByLast(LinesPath, center.UniteZ());
                        }
                        else if (LinesPath.Count == 1)
                        {
                            LinesPath.FirstOrDefault().SetLinesByFirst(LinesPath, p.UniteZ());
                            var fri = LinesPath.FirstOrDefault();
                            var friClone = fri.Clone() as Line;
                            // MakeUnbound is applied to a clone, so the path segment stays bounded
                            // while the connector is projected onto its whole line.
                            friClone.MakeUnbound();
                            // Example: a single segment along Y=5 and a connector at (3,7) give
                            // project (3,5) and a closing segment from (3,7) to (3,5).
                            var project = friClone.Project(con2.Origin.UniteZ()).XYZPoint.UniteZ();
                            var lineFin = Line.CreateBound(con2.Origin.UniteZ(), project);
                            LinesPath.Add(lineFin);
                        }
                        // Segment ends are appended in path order after the start and offset
                        // pairs. Each appended end is followed by a twin 0.001 ft along X.
                        foreach (var line in LinesPath)
                        {
                            var p1 = line.GetEndPoint(0).UniteZ();
                            var p2 = line.GetEndPoint(1).UniteZ();

                            // flag1 and flag2 mark p1 and p2 as new unless some point already in
                            // list lies within 0.001 ft of them in plan, twins included.
                            bool flag1 = true;
                            bool flag2 = true;
                            foreach (var item1 in list)
                            {
                                if (item1.UniteZ().DistanceTo(p1) < 0.001)
                                {
                                    flag1 = false;
                                }
                                if (item1.UniteZ().DistanceTo(p2) < 0.001)
                                {
                                    flag2 = false;
                                }
                            }
                            if (flag1)
                            {
                                if (!list.Contains(p1)) list.Add(p1);
                                if (!list.Contains(new XYZ(p1.X + 0.001, p1.Y, p1.Z))) list.Add(new XYZ(p1.X + 0.001, p1.Y, p1.Z));

                            }
                            if (flag2)
                            {
                                if (!list.Contains(p2)) list.Add(p2);
                                if (!list.Contains(new XYZ(p2.X + 0.001, p2.Y, p2.Z))) list.Add(new XYZ(p2.X + 0.001, p2.Y, p2.Z));

                            }

                        }
                    }
                    else
                    {
                        // When no path is found the device is skipped, but count has already been
                        // incremented, so its slot stays empty.
                        continue;
                    }
                    using (Transaction ts = new Transaction(doc, "Create Wire"))
                    {
                        // The wire type is looked up again for every device with a Contains match
                        // on a fixed name fragment; when there is none, the transaction commits
                        // with no change.
                        var wireType = new FilteredElementCollector(doc).OfClass(typeof(WireType)).Cast<WireType>().Where(x => x.Name.Contains("插座导线")).FirstOrDefault();
                        ts.Start();
                        if (wireType != null)
                        {
                            try
                            {
                                //用于定位导线始端到弱电箱始端处出墙体的距离
                                var z = list[0];
                                // The start connector is null, so the wire begins free at its
                                // first vertex and ends on con2.
                                Wire wire = Wire.Create(doc, wireType.Id, viewPlan.Id,
                                    WiringType.Arc, list, null, con2);
                                // The wire is listed before the vertex insert and the connection,
                                // so a failure in those steps still leaves it in wires and in the
                                // model.
                                wires.Add(wire);
                                //用于定位导线始端到弱电箱始端处出墙体的距离
                                wire.InsertVertex(0, new XYZ(z.X + 0.001, z.Y, z.Z));
                                // Regenerate updates the model after the vertex insert, before the
                                // wire's connectors are read for the free end.
                                doc.Regenerate();
                                Connector con3 = null;
                                // The first unconnected connector on the wire is taken as its free
                                // start, and it is joined to the box connector con1.
                                foreach (Connector conn in wire.ConnectorManager.Connectors)
                                {
                                    if (!conn.IsConnected)
                                    {
                                        con3 = conn;
                                        break;
                                    }
                                }
                                if (con3 != null)
                                {
                                    con3.ConnectTo(con1);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure while making or joining this wire is recorded and the
                                // loop moves on. The transaction is still committed, so whatever
                                // was created before the failure stays.
                                errrorMessage.AddLine(ex.ExceptionMessage());
                            }
                        }
                        ts.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                // Anything thrown outside the per-wire try ends the method, and the wires built so
                // far are still returned.
                errrorMessage.AddLine(ex.ExceptionMessage());
            }

            return wires;
        }
        /// <summary>
        /// 创建弱电连线
        /// </summary>
        /// <param name="roomList">房间集合</param>
        /// <param name="weakbox">弱电箱</param>
        /// <param name="weakpoint">弱电箱与参考线最近那一端点</param>
        /// <param name="viewPlan">视图</param>
        /// <param name="familyPoints">设备位置信息</param>
        /// <param name="pointPlus"></param>
        /// <param name="pointUp"></param>
        /// <param name="weakPointNum">第几条弱电导线了，每次都加偏移量</param>
        /// <param name="XY"></param>
        /// <param name="flag">值为true即往上弯，值为false即往下弯</param>
        /// <param name="plus">外部控制pointPlus </param>
        /// <param name="count">计数</param>
        /// <param name="doc">实时文件</param>
        /// <param name="wireTypeName">导线名称</param>
        /// <param name="avoidRooms">限制房间集合，弱电线避开这些房间</param>
        public static List<Wire> CreateWire(List<Room> roomList,
            FamilyInstance weakbox, XYZ weakpoint, ViewPlan viewPlan,
            ref Dictionary<XYZ, FamilyInstance> familyPoints,
            ref double pointPlus, ref double pointUp, ref int weakPointNum
            , bool XY, bool flag, bool plus, int count, Document doc, string wireTypeName, List<Room> avoidRooms = null)
        {
            // Lays one wire per call. The method picks a device from familyPoints, builds an
            // orthogonal vertex list from the box to it, and creates the wire. It then removes the
            // device and updates pointPlus, pointUp and weakPointNum for the next call. With flag,
            // work starts at the nearest device and stepped bends move 60 mm further out; without
            // it, work starts at the farthest and they move 60 mm back in. An empty familyPoints
            // returns an empty list.
            List<Wire> wires = new List<Wire>();
            // weakpoint1 is the box location pushed 200 mm (about 0.656 ft) along its facing. It
            // is the reference for choosing devices and measuring bend offsets, while the wire
            // itself starts at the passed weakpoint.
            XYZ weakpoint1 = ((weakbox.Location as LocationPoint).Point);
            //弱电箱的朝向
            weakpoint1 += weakbox.FacingOrientation * 200 / 304.8;//弱电箱淡顶杆离墙间距

            #region 弱电连线
            // Unless plus is set, pointPlus is reset from count as 250 mm plus 60 mm per step
            // after the first. Count 3 gives 370 mm, about 1.214 ft, and count 0 keeps the
            // caller's value.
            if (!plus && count != 0)
            {
                pointPlus = 250 / 304.8 + (count - 1) * 60 / 304.8;
            }
            FamilyInstance fam1 = null;
            // fam1 and point1 stay null only when familyPoints is empty, since the first loop's
            // tests accept the first key it sees.
            XYZ point1 = null;
            //用于查找是否是起始点
            double originalDistance = double.MaxValue;
            double originalDistanceMax = double.MinValue;
            // First pick: with XY the Y offset from weakpoint1 is compared, otherwise the X
            // offset. flag takes the smallest offset and its absence the largest, and the <= and
            // >= tests let a later equal key win.
            foreach (var item in familyPoints.Keys)
            {
                //如果线是向上的
                if (XY)
                {
                    if (flag)
                    {
                        // Example with XY and flag: weakpoint1.Y 10 and keys at Y 12, 9.5 and 15
                        // give offsets 2, 0.5 and 5, so the key at Y 9.5 is picked. Without flag,
                        // the key at Y 15 is picked.
                        var val = Math.Abs(weakpoint1.Y - item.Y);
                        if (val <= originalDistance)
                        {
                            originalDistance = val;
                            point1 = item;
                            fam1 = familyPoints[item];
                        }
                    }
                    else
                    {
                        var val = Math.Abs(weakpoint1.Y - item.Y);
                        if (val >= originalDistanceMax)
                        {
                            originalDistanceMax = val;
                            point1 = item;
                            fam1 = familyPoints[item];
                        }
                    }
                }
                else
                {
                    if (flag)
                    {
                        var val = Math.Abs(weakpoint1.X - item.X);
                        if (val <= originalDistance)
                        {
                            originalDistance = val;
                            point1 = item;
                            fam1 = familyPoints[item];
                        }
                    }
                    else
                    {
                        var val = Math.Abs(weakpoint1.X - item.X);
                        if (val >= originalDistanceMax)
                        {
                            originalDistanceMax = val;
                            point1 = item;
                            fam1 = familyPoints[item];
                        }
                    }
                }
            }
            // Second pick, within point1's row: only keys whose other coordinate lies within 15 mm
            // (about 0.049 ft) of point1 are considered. flag moves to the nearest along the row
            // and its absence to the farthest. point1 changes inside the loop, so later keys are
            // measured from the latest pick.
            originalDistance = double.MaxValue;
            originalDistanceMax = double.MinValue;
            //计算出对Y的距离
            foreach (var item in familyPoints.Keys)
            {
                if (XY)
                {
                    if (flag)
                    {
                        var val = Math.Abs(point1.X - item.X);
                        //如果小于院线房间图元
                        if (point1 != null && Math.Abs(point1.Y - item.Y) < 15 / 304.8)
                        {
                            if (val < originalDistance)
                            {
                                originalDistance = val;
                                point1 = item;
                                fam1 = familyPoints[item];
                            }
                        }

                    }
                    else
                    {
                        var val = Math.Abs(point1.X - item.X);
                        //如果小于院线房间图元
                        if (point1 != null && Math.Abs(point1.Y - item.Y) < 15 / 304.8)
                        {
                            if (val > originalDistanceMax)
                            {
                                originalDistanceMax = val;
                                point1 = item;
                                fam1 = familyPoints[item];
                            }
                        }

                    }
                }
                else
                {
                    if (flag)
                    {
                        var val = Math.Abs(point1.Y - item.Y);
                        //如果小于院线房间图元
                        if (point1 != null && Math.Abs(point1.X - item.X) < 15 / 304.8)
                        {
                            if (val < originalDistance)
                            {
                                originalDistance = val;
                                point1 = item;
                                fam1 = familyPoints[item];
                            }
                        }

                    }
                    else
                    {
                        var val = Math.Abs(point1.Y - item.Y);
                        //如果小于院线房间图元
                        if (point1 != null && Math.Abs(point1.X - item.X) < 15 / 304.8)
                        {
                            if (val > originalDistanceMax)
                            {
                                originalDistanceMax = val;
                                point1 = item;
                                fam1 = familyPoints[item];
                            }
                        }

                    }
                }
            }
            //弱电箱连接
            if (fam1 != null && point1 != null)
            {

                #region 获取连接点位

                //确保回路尽量成一线
                var bounding1 = fam1.get_BoundingBox(viewPlan);
                // center1 is the chosen device's bounding-box centre in viewPlan. Bends line up
                // with it, and some branches push it together with a bend.
                var center1 = bounding1.GetCenterPoint();
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                // wireType is the first type whose name contains wireTypeName. When none does, the
                // vertices are still computed and the ref state still updated, but no wire is
                // made.
                WireType wireType = collector.OfClass(typeof(WireType)).Cast<WireType>().Where(x => x.Name.Contains(wireTypeName)).FirstOrDefault();
                ElementId id = viewPlan.Id;
                //第二个回路中第一个点位
                Connector conn21 = fam1.GetElectricFamConn();
                Connector conn1 = weakbox.GetElectricFamConn();
                // Vertices begin at weakpoint, then newpoint, which is pushed out along the box's
                // facing by pointPlus, then a twin 0.05 mm (about 0.000164 ft) along X. The list
                // points are all in plan.
                List<XYZ> list = new List<XYZ>();
                weakpoint = weakpoint.UniteZ();
                list.Add(weakpoint);
                // Example: pointPlus 1.214 ft and facing (0,1,0) put newpoint 1.214 ft north of
                // weakpoint.
                var newpoint = weakpoint + weakbox.FacingOrientation * pointPlus;
                newpoint = newpoint.UniteZ();
                list.Add(newpoint);
                list.Add(new XYZ(newpoint.X + 0.05 / 304.8, newpoint.Y, 0));
                XYZ xyz = null;

                // lines, the precision-adjusted outline of roomList, is the polygon that decides
                // whether each candidate bend may stay or must be pushed past a wall.
                var lines = roomList.GetMaxBounds(doc, viewPlan).LinePrecision();


                #endregion
                #region 每根导线之间的Y值偏移量
                // With XY, the first leg from newpoint keeps its X and runs in Y to a bend level,
                // then runs along X toward the device. Without XY the axes swap. flag and the
                // offset compared with pointUp choose between bending on the device's row and
                // bending on a level stepped 60 mm (about 0.197 ft) from the previous wire's bend.
                if (XY)
                {
                    /////////////////
                    //常规情况
                    /////////////////
                    if (Math.Abs(point1.Y - weakpoint1.Y) > pointUp + 15 / 304.8 && flag)
                    {
                        // This is the common case, when flag is set and the device's Y offset from
                        // weakpoint1 exceeds pointUp by more than 15 mm: the bend sits at
                        // newpoint's X on the device centre's Y. For example, pointUp 1.0 ft and
                        // an offset of 1.5 ft take this branch.
                        xyz = new XYZ(newpoint.X, center1.Y, 0);
                        //如果不在墙线内，则常规延长
                        if (!xyz.IsInPolygon(lines, false))
                        {
                            // Outside the outline, the bend is pushed along line1 (from the bend
                            // toward newpoint) by c. c is the bend's distance to the nearest
                            // qualifying wall's axis, plus half that wall's width, plus 200 mm, or
                            // just 200 mm when no wall qualifies. For example, 1.0 ft to an axis
                            // and a 0.656 ft wall give c = 1.0 + 0.328 + 0.656 = 1.984 ft.
                            var line1 = Line.CreateBound(xyz, newpoint);
                            var c = 200 / 304.8;
                            // walls gathers every wall bounding any room of roomList across all
                            // loops. A wall shared by two rooms appears twice, which only repeats
                            // a candidate.
                            List<Wall> walls = new List<Wall>();
                            foreach (var room in roomList)
                            {
                                List<Wall> wall = new List<Wall>();
                                var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                foreach (var segList in segs)
                                {
                                    foreach (var seg in segList)
                                    {
                                        // seg.ElementId is the element forming that boundary
                                        // segment, and only walls are kept, so room separation
                                        // lines add no candidates.
                                        var el = doc.GetElement(seg.ElementId);
                                        if (el is Wall)
                                        {
                                            wall.Add(el as Wall);
                                        }
                                    }
                                }
                                if (wall.Count > 0)
                                    walls.AddRange(wall);
                            }
                            double min = double.MaxValue;
                            Wall firstWall = null;
                            // A wall is a candidate when its unbounded axis meets line1's
                            // unbounded line and it passes the angle filter. Among candidates, the
                            // wall whose axis is nearest the bend, at more than 0.0001 ft, becomes
                            // firstWall.
                            foreach (var item2 in walls)
                            {
                                // The wall's location must be a straight line. For a curved wall
                                // the cast gives null and the Clone call throws.
                                var LC = (item2.Location as LocationCurve).Curve as Line;
                                var lc = LC.Clone() as Line;
                                lc.MakeUnbound();
                                var l = line1.Clone() as Line;
                                l.MakeUnbound();
                                // Both lines are unbounded copies, so only walls parallel to line1
                                // fail this test; where a wall's own segment ends does not matter
                                // here.
                                lc.Intersect(l, out IntersectionResultArray currResultArray);

                                if (currResultArray == null)
                                    continue;
                                if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                     || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                {
                                    // The distance is taken to the wall's bound axis at the bend's
                                    // Z. A wall whose axis passes through the bend (within 0.0001
                                    // ft) is skipped.
                                    var projLC = LC.Project(xyz).XYZPoint;
                                    projLC = projLC.UniteZ(xyz.Z);
                                    if (projLC.DistanceTo(xyz) < 0.0001 ||
                                        projLC.IsAlmostEqualTo(xyz))
                                        continue;
                                    if (projLC.DistanceTo(xyz) < min)
                                    {
                                        min = projLC.DistanceTo(xyz);
                                        firstWall = item2;
                                    }
                                }
                            }
                            // c measures from the bend to the wall's axis segment. Half the width
                            // then reaches the wall face, and a further 200 mm lies beyond it.
                            if (firstWall != null)
                            {
                                var halfWidth = firstWall.Width / 2;
                                var line = (firstWall.Location as LocationCurve).Curve as Line;
                                var projLine = line.Project(xyz).XYZPoint;
                                projLine = projLine.UniteZ(xyz.Z);
                                var l1 = Line.CreateBound(xyz, projLine);
                                c = l1.Length + halfWidth + 200 / 304.8;
                            }

                            // The bend and a point off the device centre both move by c along
                            // line1, so the two legs stay square. The list gains the moved bend,
                            // its twin, the moved centre point and its twin.
                            xyz = xyz + line1.Direction * c;
                            list.Add(xyz);
                            list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                            var p1 = center1 + line1.Direction * c;
                            list.Add(p1);
                            list.Add(new XYZ(p1.X + 0.05 / 304.8, p1.Y, 0));
                        }

                        //不常规
                        else
                        {
                            // Inside the outline the bend stays where it is, unless avoidRooms is
                            // given and the straight newpoint-to-centre line crosses an edge of
                            // another avoid room.
                            var line1 = Line.CreateBound(newpoint, center1);
                            //有则
                            if (avoidRooms != null)
                            {
                                // flag1 records whether that straight line crosses any edge, and
                                // the first crossing ends both loops.
                                bool flag1 = false;
                                var room1 = fam1.Room;
                                var pt = (fam1.Location as LocationPoint).Point;
                                foreach (var room in avoidRooms)
                                {
                                    // The device's own room is excluded, and fam1.Room is
                                    // dereferenced, so the device must report a room. Only the
                                    // first boundary loop of each avoid room is tested.
                                    if (room1.Id == room.Id) continue;
                                    var segments = room.GetBoundarySegments(new SpatialElementBoundaryOptions()).FirstOrDefault();
                                    List<Curve> lines1 = new List<Curve>();
                                    foreach (var item1 in segments)
                                    {
                                        lines1.Add(item1.GetCurve());
                                    }
                                    foreach (var item1 in lines1)
                                    {
                                        item1.Intersect(line1, out IntersectionResultArray res);
                                        if (res != null)
                                        {
                                            flag1 = true;
                                            break;
                                        }
                                    }
                                    if (flag1)
                                    {
                                        break;
                                    }
                                }
                                if (flag1)
                                {
                                    // The search is for the wall of the device's room whose
                                    // perpendicular from the device location points the same way
                                    // as line2, from the bend toward newpoint. IsAlmostEqualTo on
                                    // unit directions passes over walls facing any other way.
                                    var line2 = Line.CreateBound(xyz, newpoint);
                                    Wall wall1 = null;
                                    Line line3 = null;
                                    // Only the first boundary loop of the device's room is
                                    // searched, and the first matching wall is used.
                                    foreach (var segList in room1.GetBoundarySegments(new SpatialElementBoundaryOptions()).FirstOrDefault())
                                    {
                                        var el = doc.GetElement(segList.ElementId);
                                        if (el is Wall)
                                        {
                                            var wall = el as Wall;
                                            var wallLocation = (wall.Location as LocationCurve).Curve as Line;
                                            var wallLocation1 = wallLocation.Clone() as Line;
                                            // projecttioin is the nearest point of the wall's
                                            // bound axis to the device location, brought to the
                                            // device's Z so that lineTemp's direction lies in
                                            // plan.
                                            var projecttioin = wallLocation1.Project(pt).XYZPoint;
                                            projecttioin = projecttioin.UniteZ(pt.Z);
                                            var lineTemp = Line.CreateBound(pt, projecttioin);
                                            if (lineTemp.Direction.IsAlmostEqualTo(line2.Direction))
                                            {
                                                line3 = wallLocation;
                                                wall1 = wall;
                                                break;
                                            }
                                        }
                                    }
                                    // With no such wall (e.g. a room separation line on that
                                    // side) the bend is not pushed.
                                    if (line3 != null)
                                    {
                                        // The axis is unbounded so that the bend's projection
                                        // lands on its full line, even beyond the wall's ends.
                                        line3.MakeUnbound();
                                        var pro = line3.Project(xyz).XYZPoint;
                                        pro = pro.UniteZ(xyz.Z);
                                        var l2 = Line.CreateBound(xyz, pro);
                                        // c1 is the bend's distance to that axis plus 100 mm
                                        // (about 0.328 ft). The bend and center1 both move by c1
                                        // toward newpoint, which carries them past that wall.
                                        var c1 = l2.Length + 100 / 304.8;
                                        xyz = xyz + line2.Direction * c1;
                                        center1 = center1 + line2.Direction * c1;
                                    }
                                }
                            }
                            // Only the bend and its twin are added here. center1, possibly moved,
                            // is appended after the branches when conn21 exists.
                            list.Add(xyz);
                            list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                        }
                    }
                    else
                    {
                        // Here flag is set but the device's Y offset is within pointUp + 15 mm.
                        // The bend therefore sits on a level stepped 60 mm beyond pointUp, on the
                        // side of weakpoint1 where the device lies.
                        if (flag)
                        {
                            if (point1.Y >= weakpoint1.Y)
                            {
                                // Example: weakpoint1.Y 10 and pointUp 1.0 ft give a bend at Y
                                // 11.197, and pointUp becomes 1.197 after this wire if the bend is
                                // not pushed.
                                xyz = new XYZ(newpoint.X, weakpoint1.Y + pointUp + 60 / 304.8, 0);
                                //如果不在墙线内，则常规延长
                                if (!xyz.IsInPolygon(lines, false))
                                {
                                    // This uses the same wall push as the common case, applied to
                                    // the stepped bend, with line1 again running from the bend
                                    // toward newpoint.
                                    var line1 = Line.CreateBound(xyz, newpoint);
                                    var c = 200 / 304.8;
                                    List<Wall> walls = new List<Wall>();
                                    foreach (var room in roomList)
                                    {
                                        List<Wall> wall = new List<Wall>();
                                        var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                        foreach (var segList in segs)
                                        {
                                            foreach (var seg in segList)
                                            {
                                                var el = doc.GetElement(seg.ElementId);
                                                if (el is Wall)
                                                {
                                                    wall.Add(el as Wall);
                                                }
                                            }
                                        }
                                        if (wall.Count > 0)
                                            walls.AddRange(wall);
                                    }
                                    double min = double.MaxValue;
                                    Wall firstWall = null;
                                    foreach (var item2 in walls)
                                    {
                                        var LC = (item2.Location as LocationCurve).Curve as Line;
                                        var lc = LC.Clone() as Line;
                                        lc.MakeUnbound();
                                        var l = line1.Clone() as Line;
                                        l.MakeUnbound();
                                        lc.Intersect(l, out IntersectionResultArray currResultArray);

                                        if (currResultArray == null)
                                            continue;
                                        if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                             || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                        {
                                            var projLC = LC.Project(xyz).XYZPoint;
                                            projLC = projLC.UniteZ(xyz.Z);
                                            if (projLC.DistanceTo(xyz) < 0.0001 ||
                                        projLC.IsAlmostEqualTo(xyz))
                                                continue;
                                            if (projLC.DistanceTo(xyz) < min)
                                            {
                                                min = projLC.DistanceTo(xyz);
                                                firstWall = item2;
                                            }
                                        }
                                    }
                                    if (firstWall != null)
                                    {
                                        var halfWidth = firstWall.Width / 2;
                                        var line = (firstWall.Location as LocationCurve).Curve as Line;
                                        var projLine = line.Project(xyz).XYZPoint;
                                        projLine = projLine.UniteZ(xyz.Z);
                                        var l1 = Line.CreateBound(xyz, projLine);
                                        c = l1.Length + halfWidth + 200 / 304.8;
                                    }

                                    xyz = xyz + line1.Direction * c;
                                    list.Add(xyz);
                                    list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                    var p = center1 + line1.Direction * c;
                                    list.Add(p);
                                    list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                }
                                else
                                {
                                    // With the bend inside the outline, it is kept. p, at the
                                    // device's X on the bend level, is tested next: if outside, it
                                    // is pushed; if inside, p and its twin close the path toward
                                    // the centre.
                                    list.Add(xyz);
                                    list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                    var p = new XYZ(center1.X, xyz.Y, 0);
                                    var interi = p.IsInPolygon(lines, false);
                                    if (!interi)
                                    {
                                        // line1 runs from p toward the device centre here. p
                                        // therefore moves toward the centre past the nearest wall
                                        // by c, and a centre point moves the same amount beyond
                                        // center1.
                                        var line1 = Line.CreateBound(p, center1);
                                        var c = 200 / 304.8;
                                        List<Wall> walls = new List<Wall>();
                                        foreach (var room in roomList)
                                        {
                                            List<Wall> wall = new List<Wall>();
                                            var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                            foreach (var segList in segs)
                                            {
                                                foreach (var seg in segList)
                                                {
                                                    var el = doc.GetElement(seg.ElementId);
                                                    if (el is Wall)
                                                    {
                                                        wall.Add(el as Wall);
                                                    }
                                                }
                                            }
                                            if (wall.Count > 0)
                                                walls.AddRange(wall);
                                        }
                                        double min = double.MaxValue;
                                        Wall firstWall = null;
                                        foreach (var item2 in walls)
                                        {
                                            var LC = (item2.Location as LocationCurve).Curve as Line;
                                            var lc = LC.Clone() as Line;
                                            lc.MakeUnbound();
                                            var l = line1.Clone() as Line;
                                            l.MakeUnbound();
                                            lc.Intersect(l, out IntersectionResultArray currResultArray);

                                            if (currResultArray == null)
                                                continue;
                                            if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                                 || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                            {
                                                var projLC = LC.Project(p).XYZPoint;
                                                projLC = projLC.UniteZ(p.Z);
                                                // This copy of the search has no 0.0001 ft skip, so
                                                // a wall whose axis passes through p can be chosen
                                                // at distance 0, which gives c as half its width
                                                // plus 200 mm.
                                                if (projLC.DistanceTo(p) < min)
                                                {
                                                    min = projLC.DistanceTo(p);
                                                    firstWall = item2;
                                                }
                                            }
                                        }
                                        if (firstWall != null)
                                        {
                                            var halfWidth = firstWall.Width / 2;
                                            var line = (firstWall.Location as LocationCurve).Curve as Line;
                                            var projLine = line.Project(p).XYZPoint;
                                            projLine = projLine.UniteZ(p.Z);
                                            var l1 = Line.CreateBound(p, projLine);
                                            c = l1.Length + halfWidth + 200 / 304.8;
                                        }

                                        p = p + line1.Direction * c;
                                        list.Add(p);
                                        list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                        var p1 = center1 + line1.Direction * c;
                                        list.Add(p1);
                                        list.Add(new XYZ(p1.X + 0.05 / 304.8, p1.Y, 0));
                                    }
                                    else
                                    {
                                        // With both corners inside, the path runs bend, across to
                                        // the device's X on the bend level, then to the centre
                                        // appended later.
                                        list.Add(new XYZ(center1.X, xyz.Y, 0));
                                        list.Add(new XYZ(center1.X + 0.05 / 304.8, xyz.Y, 0));
                                    }
                                }
                            }
                            else
                            {
                                // A device below weakpoint1 mirrors the branch above, bending 60
                                // mm below the previous level: weakpoint1.Y 10 and pointUp 1.0
                                // give Y 8.803.
                                xyz = new XYZ(newpoint.X, weakpoint1.Y - pointUp - 60 / 304.8, 0);
                                //如果不在墙线内，则常规延长
                                if (!xyz.IsInPolygon(lines, false))
                                {
                                    // This uses the same wall push as the common case, applied to
                                    // the lowered bend.
                                    var line1 = Line.CreateBound(xyz, newpoint);
                                    var c = 200 / 304.8;
                                    List<Wall> walls = new List<Wall>();
                                    foreach (var room in roomList)
                                    {
                                        List<Wall> wall = new List<Wall>();
                                        var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                        foreach (var segList in segs)
                                        {
                                            foreach (var seg in segList)
                                            {
                                                var el = doc.GetElement(seg.ElementId);
                                                if (el is Wall)
                                                {
                                                    wall.Add(el as Wall);
                                                }
                                            }
                                        }
                                        if (wall.Count > 0)
                                            walls.AddRange(wall);
                                    }
                                    double min = double.MaxValue;
                                    Wall firstWall = null;
                                    foreach (var item2 in walls)
                                    {
                                        var LC = (item2.Location as LocationCurve).Curve as Line;
                                        var lc = LC.Clone() as Line;
                                        lc.MakeUnbound();
                                        var l = line1.Clone() as Line;
                                        l.MakeUnbound();
                                        lc.Intersect(l, out IntersectionResultArray currResultArray);

                                        if (currResultArray == null)
                                            continue;
                                        if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                             || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                        {
                                            var projLC = LC.Project(xyz).XYZPoint;
                                            projLC = projLC.UniteZ(xyz.Z);
                                            if (projLC.DistanceTo(xyz) < 0.0001 ||
                                        projLC.IsAlmostEqualTo(xyz))
                                                continue;
                                            if (projLC.DistanceTo(xyz) < min)
                                            {
                                                min = projLC.DistanceTo(xyz);
                                                firstWall = item2;
                                            }
                                        }
                                    }
                                    if (firstWall != null)
                                    {
                                        var halfWidth = firstWall.Width / 2;
                                        var line = (firstWall.Location as LocationCurve).Curve as Line;
                                        var projLine = line.Project(xyz).XYZPoint;
                                        projLine = projLine.UniteZ(xyz.Z);
                                        var l1 = Line.CreateBound(xyz, projLine);
                                        c = l1.Length + halfWidth + 200 / 304.8;
                                    }

                                    xyz = xyz + line1.Direction * c;
                                    list.Add(xyz);
                                    list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                    // After the push only the bend has moved. p is taken at the
                                    // device's X on the moved bend's Y and is not tested again
                                    // against the outline.
                                    var p = new XYZ(center1.X, xyz.Y, 0);
                                    list.Add(p);
                                    list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                }
                                else
                                {
                                    // Inside the outline, unlike the branch above, xyz is not
                                    // added before p's test. It is added only when p is also
                                    // inside; otherwise the pushed p pair and centre pair stand in
                                    // for it.
                                    var p = new XYZ(center1.X, xyz.Y, 0);
                                    var interi = p.IsInPolygon(lines, false);
                                    if (!interi)
                                    {
                                        // line1 runs from p toward the device centre. Pushing p
                                        // and the centre point by c keeps the leg at the device's
                                        // X.
                                        var line1 = Line.CreateBound(p, center1);
                                        var c = 200 / 304.8;
                                        List<Wall> walls = new List<Wall>();
                                        foreach (var room in roomList)
                                        {
                                            List<Wall> wall = new List<Wall>();
                                            var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                            foreach (var segList in segs)
                                            {
                                                foreach (var seg in segList)
                                                {
                                                    var el = doc.GetElement(seg.ElementId);
                                                    if (el is Wall)
                                                    {
                                                        wall.Add(el as Wall);
                                                    }
                                                }
                                            }
                                            if (wall.Count > 0)
                                                walls.AddRange(wall);
                                        }
                                        double min = double.MaxValue;
                                        Wall firstWall = null;
                                        foreach (var item2 in walls)
                                        {
                                            var LC = (item2.Location as LocationCurve).Curve as Line;
                                            var lc = LC.Clone() as Line;
                                            lc.MakeUnbound();
                                            var l = line1.Clone() as Line;
                                            l.MakeUnbound();
                                            lc.Intersect(l, out IntersectionResultArray currResultArray);

                                            if (currResultArray == null)
                                                continue;
                                            if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                                 || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                            {
                                                var projLC = LC.Project(p).XYZPoint;
                                                projLC = projLC.UniteZ(p.Z);
                                                if (projLC.DistanceTo(p) < 0.0001 ||
                                        projLC.IsAlmostEqualTo(p))
                                                    continue;
                                                if (projLC.DistanceTo(p) < min)
                                                {
                                                    min = projLC.DistanceTo(p);
                                                    firstWall = item2;
                                                }
                                            }
                                        }
                                        if (firstWall != null)
                                        {
                                            var halfWidth = firstWall.Width / 2;
                                            var line = (firstWall.Location as LocationCurve).Curve as Line;
                                            var projLine = line.Project(p).XYZPoint;
                                            projLine = projLine.UniteZ(p.Z);
                                            var l1 = Line.CreateBound(p, projLine);
                                            c = l1.Length + halfWidth + 200 / 304.8;
                                        }

                                        p = p + line1.Direction * c;
                                        list.Add(p);
                                        list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                        var p1 = center1 + line1.Direction * c;
                                        list.Add(p1);
                                        list.Add(new XYZ(p1.X + 0.05 / 304.8, p1.Y, 0));
                                    }
                                    else
                                    {
                                        // With both points inside, the bend, its twin, the corner
                                        // at the device's X and its twin are added in that order.
                                        list.Add(xyz);
                                        list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                        list.Add(new XYZ(center1.X, xyz.Y, 0));
                                        list.Add(new XYZ(center1.X + 0.05 / 304.8, xyz.Y, 0));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // When flag is not set, the common case needs the device offset to be
                            // under pointUp - 15 mm, or pointUp to be 0 as on a first wire. The
                            // bend then sits on the device row.
                            if (Math.Abs(point1.Y - weakpoint1.Y) < pointUp - 15 / 304.8
                                || pointUp == 0)
                            {
                                xyz = new XYZ(newpoint.X, center1.Y, 0);
                                //如果不在墙线内，则常规延长
                                if (!xyz.IsInPolygon(lines, false))
                                {
                                    // The push follows the same rule as the flag branch, with
                                    // line1 running from the bend toward newpoint.
                                    var line1 = Line.CreateBound(xyz, newpoint).UniteZ();
                                    var c = 200 / 304.8;
                                    List<Wall> walls = new List<Wall>();
                                    foreach (var room in roomList)
                                    {
                                        List<Wall> wall = new List<Wall>();
                                        var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                        foreach (var segList in segs)
                                        {
                                            foreach (var seg in segList)
                                            {
                                                var el = doc.GetElement(seg.ElementId);
                                                if (el is Wall)
                                                {
                                                    wall.Add(el as Wall);
                                                }
                                            }
                                        }
                                        if (wall.Count > 0)
                                            walls.AddRange(wall);
                                    }
                                    double min = double.MaxValue;
                                    Wall firstWall = null;
                                    foreach (var item2 in walls)
                                    {
                                        var LC = (item2.Location as LocationCurve).Curve as Line;
                                        var lc = LC.Clone() as Line;
                                        lc.MakeUnbound();
                                        var l = line1.Clone() as Line;
                                        l.MakeUnbound();
                                        lc.Intersect(l, out IntersectionResultArray currResultArray);

                                        if (currResultArray == null)
                                            continue;
                                        if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                             || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                        {
                                            var projLC = LC.Project(xyz).XYZPoint;
                                            projLC = projLC.UniteZ(xyz.Z);
                                            if (projLC.DistanceTo(xyz) < 0.0001 ||
                                            projLC.IsAlmostEqualTo(xyz))
                                                continue;
                                            if (projLC.DistanceTo(xyz) < min)
                                            {
                                                min = projLC.DistanceTo(xyz);
                                                firstWall = item2;
                                            }
                                        }
                                    }
                                    if (firstWall != null)
                                    {
                                        var halfWidth = firstWall.Width / 2;
                                        var line = (firstWall.Location as LocationCurve).Curve as Line;
                                        var projLine = line.Project(xyz).XYZPoint;
                                        projLine = projLine.UniteZ(xyz.Z);
                                        var l1 = Line.CreateBound(xyz, projLine);
                                        c = l1.Length + halfWidth + 200 / 304.8;
                                    }

                                    xyz = xyz + line1.Direction * c;
                                    list.Add(xyz);
                                    list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                    var p = center1 + line1.Direction * c;
                                    list.Add(p);
                                    list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                }
                                else
                                {
                                    // avoidRooms is handled as in the flag branch: when the
                                    // straight line crosses another avoid room, the bend and
                                    // centre move 100 mm past the device room's wall on the
                                    // newpoint side.
                                    var line1 = Line.CreateBound(newpoint, center1);
                                    //有则
                                    if (avoidRooms != null)
                                    {
                                        bool flag1 = false;
                                        var room1 = fam1.Room;
                                        var pt = (fam1.Location as LocationPoint).Point;
                                        foreach (var room in avoidRooms)
                                        {
                                            if (room1.Id == room.Id) continue;
                                            var segments = room.GetBoundarySegments(new SpatialElementBoundaryOptions()).FirstOrDefault();
                                            List<Curve> lines1 = new List<Curve>();
                                            foreach (var item1 in segments)
                                            {
                                                lines1.Add(item1.GetCurve());
                                            }
                                            foreach (var item1 in lines1)
                                            {
                                                item1.Intersect(line1, out IntersectionResultArray res);
                                                if (res != null)
                                                {
                                                    flag1 = true;
                                                    break;
                                                }
                                            }
                                            if (flag1)
                                            {
                                                break;
                                            }
                                        }
                                        if (flag1)
                                        {
                                            var line2 = Line.CreateBound(xyz, newpoint);
                                            Wall wall1 = null;
                                            Line line3 = null;
                                            foreach (var segList in room1.GetBoundarySegments(new SpatialElementBoundaryOptions()).FirstOrDefault())
                                            {
                                                var el = doc.GetElement(segList.ElementId);
                                                if (el is Wall)
                                                {
                                                    var wall = el as Wall;
                                                    var wallLocation = (wall.Location as LocationCurve).Curve as Line;
                                                    var wallLocation1 = wallLocation.Clone() as Line;
                                                    var projecttioin = wallLocation1.Project(pt).XYZPoint;
                                                    projecttioin = projecttioin.UniteZ(pt.Z);
                                                    var lineTemp = Line.CreateBound(pt, projecttioin);
                                                    if (lineTemp.Direction.IsAlmostEqualTo(line2.Direction))
                                                    {
                                                        line3 = wallLocation;
                                                        wall1 = wall;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (line3 != null)
                                            {
                                                line3.MakeUnbound();
                                                var pro = line3.Project(xyz).XYZPoint;
                                                pro = pro.UniteZ(xyz.Z);
                                                var l2 = Line.CreateBound(xyz, pro);
                                                var c1 = l2.Length + 100 / 304.8;
                                                xyz = xyz + line2.Direction * c1;
                                                center1 = center1 + line2.Direction * c1;
                                            }
                                        }
                                    }
                                    list.Add(xyz);
                                    list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                }
                            }
                            else
                            {
                                // Otherwise the bend level steps 60 mm back inside the previous
                                // one, at weakpoint1.Y + pointUp - 60 mm for a device at or above
                                // weakpoint1. For example, 10 + 1.0 - 0.197 = 10.803.
                                if (point1.Y >= weakpoint1.Y)
                                {
                                    xyz = new XYZ(newpoint.X, weakpoint1.Y + pointUp - 60 / 304.8, 0);
                                    //如果不在墙线内，则常规延长
                                    if (!xyz.IsInPolygon(lines, false))
                                    {
                                        // This is the wall push for the stepped-back bend: c again
                                        // counts from the nearest qualifying wall axis plus half
                                        // its width and 200 mm.
                                        var line1 = Line.CreateBound(xyz, newpoint);
                                        var c = 200 / 304.8;
                                        List<Wall> walls = new List<Wall>();
                                        foreach (var room in roomList)
                                        {
                                            List<Wall> wall = new List<Wall>();
                                            var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                            foreach (var segList in segs)
                                            {
                                                foreach (var seg in segList)
                                                {
                                                    var el = doc.GetElement(seg.ElementId);
                                                    if (el is Wall)
                                                    {
                                                        wall.Add(el as Wall);
                                                    }
                                                }
                                            }
                                            if (wall.Count > 0)
                                                walls.AddRange(wall);
                                        }
                                        double min = double.MaxValue;
                                        Wall firstWall = null;
                                        foreach (var item2 in walls)
                                        {
                                            var LC = (item2.Location as LocationCurve).Curve as Line;
                                            var lc = LC.Clone() as Line;
                                            lc.MakeUnbound();
                                            var l = line1.Clone() as Line;
                                            l.MakeUnbound();
                                            lc.Intersect(l, out IntersectionResultArray currResultArray);

                                            if (currResultArray == null)
                                                continue;
                                            if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                                 || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                            {
                                                var projLC = LC.Project(xyz).XYZPoint;
                                                projLC = projLC.UniteZ(xyz.Z);
                                                if (projLC.DistanceTo(xyz) < 0.0001 ||
                                            projLC.IsAlmostEqualTo(xyz))
                                                    continue;
                                                if (projLC.DistanceTo(xyz) < min)
                                                {
                                                    min = projLC.DistanceTo(xyz);
                                                    firstWall = item2;
                                                }
                                            }
                                        }
                                        if (firstWall != null)
                                        {
                                            var halfWidth = firstWall.Width / 2;
                                            var line = (firstWall.Location as LocationCurve).Curve as Line;
                                            var projLine = line.Project(xyz).XYZPoint;
                                            projLine = projLine.UniteZ(xyz.Z);
                                            var l1 = Line.CreateBound(xyz, projLine);
                                            c = l1.Length + halfWidth + 200 / 304.8;
                                        }

                                        xyz = xyz + line1.Direction * c;
                                        list.Add(xyz);
                                        list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                        var p = center1 + line1.Direction * c;
                                        list.Add(p);
                                        list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                    }
                                    else
                                    {
                                        // p is the corner at the device's X on the bend level.
                                        // When p is inside, the bend, the corner and their twins
                                        // are added, and when it is outside, the pushed pair
                                        // replaces them.
                                        var p = new XYZ(center1.X, xyz.Y, 0);
                                        var interi = p.IsInPolygon(lines, false);
                                        if (!interi)
                                        {
                                            // The push here moves p toward the device centre along
                                            // line1, as in the other corner branches.
                                            var line1 = Line.CreateBound(p, center1);
                                            var c = 200 / 304.8;
                                            List<Wall> walls = new List<Wall>();
                                            foreach (var room in roomList)
                                            {
                                                List<Wall> wall = new List<Wall>();
                                                var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                                foreach (var segList in segs)
                                                {
                                                    foreach (var seg in segList)
                                                    {
                                                        var el = doc.GetElement(seg.ElementId);
                                                        if (el is Wall)
                                                        {
                                                            wall.Add(el as Wall);
                                                        }
                                                    }
                                                }
                                                if (wall.Count > 0)
                                                    walls.AddRange(wall);
                                            }
                                            double min = double.MaxValue;
                                            Wall firstWall = null;
                                            foreach (var item2 in walls)
                                            {
                                                var LC = (item2.Location as LocationCurve).Curve as Line;
                                                var lc = LC.Clone() as Line;
                                                lc.MakeUnbound();
                                                var l = line1.Clone() as Line;
                                                l.MakeUnbound();
                                                lc.Intersect(l, out IntersectionResultArray currResultArray);

                                                if (currResultArray == null)
                                                    continue;
                                                if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                                     || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                                {
                                                    var projLC = LC.Project(p).XYZPoint;
                                                    projLC = projLC.UniteZ(p.Z);
                                                    if (projLC.DistanceTo(p) < 0.0001 ||
                                            projLC.IsAlmostEqualTo(p))
                                                        continue;
                                                    if (projLC.DistanceTo(p) < min)
                                                    {
                                                        min = projLC.DistanceTo(p);
                                                        firstWall = item2;
                                                    }
                                                }
                                            }
                                            if (firstWall != null)
                                            {
                                                var halfWidth = firstWall.Width / 2;
                                                var line = (firstWall.Location as LocationCurve).Curve as Line;
                                                var projLine = line.Project(p).XYZPoint;
                                                projLine = projLine.UniteZ(p.Z);
                                                var l1 = Line.CreateBound(p, projLine);
                                                c = l1.Length + halfWidth + 200 / 304.8;
                                            }

                                            p = p + line1.Direction * c;
                                            list.Add(p);
                                            list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                            var p1 = center1 + line1.Direction * c;
                                            list.Add(p1);
                                            list.Add(new XYZ(p1.X + 0.05 / 304.8, p1.Y, 0));
                                        }
                                        else
                                        {
                                            list.Add(xyz);
                                            list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                            list.Add(new XYZ(center1.X, xyz.Y, 0));
                                            list.Add(new XYZ(center1.X + 0.05 / 304.8, xyz.Y, 0));
                                        }
                                    }
                                }
                                else
                                {
                                    // A device below weakpoint1 gets the mirror level,
                                    // weakpoint1.Y - pointUp + 60 mm, e.g. 10 - 1.0 + 0.197 =
                                    // 9.197.
                                    xyz = new XYZ(newpoint.X, weakpoint1.Y - pointUp + 60 / 304.8, 0);
                                    //如果不在墙线内，则常规延长
                                    if (!xyz.IsInPolygon(lines, false))
                                    {
                                        // The push applies to the mirrored bend, with line1 from
                                        // the bend toward newpoint.
                                        var line1 = Line.CreateBound(xyz, newpoint);
                                        var c = 200 / 304.8;
                                        List<Wall> walls = new List<Wall>();
                                        foreach (var room in roomList)
                                        {
                                            List<Wall> wall = new List<Wall>();
                                            var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                            foreach (var segList in segs)
                                            {
                                                foreach (var seg in segList)
                                                {
                                                    var el = doc.GetElement(seg.ElementId);
                                                    if (el is Wall)
                                                    {
                                                        wall.Add(el as Wall);
                                                    }
                                                }
                                            }
                                            if (wall.Count > 0)
                                                walls.AddRange(wall);
                                        }
                                        double min = double.MaxValue;
                                        Wall firstWall = null;
                                        foreach (var item2 in walls)
                                        {
                                            var LC = (item2.Location as LocationCurve).Curve as Line;
                                            var lc = LC.Clone() as Line;
                                            lc.MakeUnbound();
                                            var l = line1.Clone() as Line;
                                            l.MakeUnbound();
                                            lc.Intersect(l, out IntersectionResultArray currResultArray);

                                            if (currResultArray == null)
                                                continue;
                                            if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                                 || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                            {
                                                var projLC = LC.Project(xyz).XYZPoint;
                                                projLC = projLC.UniteZ(xyz.Z);
                                                if (projLC.DistanceTo(xyz) < 0.0001 ||
                                            projLC.IsAlmostEqualTo(xyz))
                                                    continue;
                                                if (projLC.DistanceTo(xyz) < min)
                                                {
                                                    min = projLC.DistanceTo(xyz);
                                                    firstWall = item2;
                                                }
                                            }
                                        }
                                        if (firstWall != null)
                                        {
                                            var halfWidth = firstWall.Width / 2;
                                            var line = (firstWall.Location as LocationCurve).Curve as Line;
                                            var projLine = line.Project(xyz).XYZPoint;
                                            projLine = projLine.UniteZ(xyz.Z);
                                            var l1 = Line.CreateBound(xyz, projLine);
                                            c = l1.Length + halfWidth + 200 / 304.8;
                                        }

                                        xyz = xyz + line1.Direction * c;
                                        list.Add(xyz);
                                        list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                        var p = center1 + line1.Direction * c;
                                        list.Add(p);
                                        list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                    }
                                    else
                                    {
                                        var p = new XYZ(center1.X, xyz.Y, viewPlan.GenLevel.Elevation);
                                        var interi = p.IsInPolygon(lines, false);
                                        if (!interi)
                                        {
                                            // This is the same corner push as above, with p moved
                                            // toward the device centre by the wall distance plus
                                            // half width plus 200 mm.
                                            var line1 = Line.CreateBound(p, center1);
                                            var c = 200 / 304.8;
                                            List<Wall> walls = new List<Wall>();
                                            foreach (var room in roomList)
                                            {
                                                List<Wall> wall = new List<Wall>();
                                                var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                                foreach (var segList in segs)
                                                {
                                                    foreach (var seg in segList)
                                                    {
                                                        var el = doc.GetElement(seg.ElementId);
                                                        if (el is Wall)
                                                        {
                                                            wall.Add(el as Wall);
                                                        }
                                                    }
                                                }
                                                if (wall.Count > 0)
                                                    walls.AddRange(wall);
                                            }
                                            double min = double.MaxValue;
                                            Wall firstWall = null;
                                            foreach (var item2 in walls)
                                            {
                                                var LC = (item2.Location as LocationCurve).Curve as Line;
                                                var lc = LC.Clone() as Line;
                                                lc.MakeUnbound();
                                                var l = line1.Clone() as Line;
                                                l.MakeUnbound();
                                                lc.Intersect(l, out IntersectionResultArray currResultArray);

                                                if (currResultArray == null)
                                                    continue;
                                                if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                                     || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                                {
                                                    var projLC = LC.Project(p).XYZPoint;
                                                    projLC = projLC.UniteZ(p.Z);
                                                    if (projLC.DistanceTo(p) < 0.0001 ||
                                            projLC.IsAlmostEqualTo(p))
                                                        continue;
                                                    if (projLC.DistanceTo(p) < min)
                                                    {
                                                        min = projLC.DistanceTo(p);
                                                        firstWall = item2;
                                                    }
                                                }
                                            }
                                            if (firstWall != null)
                                            {
                                                var halfWidth = firstWall.Width / 2;
                                                var line = (firstWall.Location as LocationCurve).Curve as Line;
                                                var projLine = line.Project(p).XYZPoint;
                                                projLine = projLine.UniteZ(p.Z);
                                                var l1 = Line.CreateBound(p, projLine);
                                                c = l1.Length + halfWidth + 200 / 304.8;
                                            }

                                            p = p + line1.Direction * c;
                                            list.Add(p);
                                            list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                            var p1 = center1 + line1.Direction * c;
                                            list.Add(p1);
                                            list.Add(new XYZ(p1.X + 0.05 / 304.8, p1.Y, 0));
                                        }
                                        else
                                        {
                                            // With both inside, the path runs bend, its twin, the
                                            // corner at the device's X, and that corner's twin.
                                            list.Add(xyz);
                                            list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                            list.Add(new XYZ(center1.X, xyz.Y, 0));
                                            list.Add(new XYZ(center1.X + 0.05 / 304.8, xyz.Y, 0));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                ////////////
                ///横平/照
                ///////////
                else
                {
                    ////////////
                    ///情况1
                    ///////////
                    if (flag)
                    {
                        // Without XY the legs swap axes: the first leg from newpoint keeps its Y
                        // and runs in X to a bend column, then along Y toward the device. The
                        // common case needs an X offset above pointUp + 15 mm and bends at the
                        // device centre's X.
                        if ((Math.Abs(point1.X - weakpoint1.X) > pointUp + 15 / 304.8) || !flag)
                        {
                            xyz = new XYZ(center1.X, newpoint.Y, 0);
                            //如果不在墙线内，则常规延长
                            if (!xyz.IsInPolygon(lines, false))
                            {
                                // The push follows the common-case rule: line1 runs along X from
                                // the bend toward newpoint, and both the bend and a centre point
                                // move by c.
                                var line1 = Line.CreateBound(xyz, newpoint);
                                var c = 200 / 304.8;
                                List<Wall> walls = new List<Wall>();
                                foreach (var room in roomList)
                                {
                                    List<Wall> wall = new List<Wall>();
                                    var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                    foreach (var segList in segs)
                                    {
                                        foreach (var seg in segList)
                                        {
                                            var el = doc.GetElement(seg.ElementId);
                                            if (el is Wall)
                                            {
                                                wall.Add(el as Wall);
                                            }
                                        }
                                    }
                                    if (wall.Count > 0)
                                        walls.AddRange(wall);
                                }
                                double min = double.MaxValue;
                                Wall firstWall = null;
                                foreach (var item2 in walls)
                                {
                                    var LC = (item2.Location as LocationCurve).Curve as Line;
                                    var lc = LC.Clone() as Line;
                                    lc.MakeUnbound();
                                    var l = line1.Clone() as Line;
                                    l.MakeUnbound();
                                    lc.Intersect(l, out IntersectionResultArray currResultArray);

                                    if (currResultArray == null)
                                        continue;
                                    if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                         || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                    {
                                        var projLC = LC.Project(xyz).XYZPoint;
                                        projLC = projLC.UniteZ(xyz.Z);
                                        if (projLC.DistanceTo(xyz) < 0.0001 ||
                                        projLC.IsAlmostEqualTo(xyz))
                                            continue;
                                        if (projLC.DistanceTo(xyz) < min)
                                        {
                                            min = projLC.DistanceTo(xyz);
                                            firstWall = item2;
                                        }
                                    }
                                }
                                if (firstWall != null)
                                {
                                    var halfWidth = firstWall.Width / 2;
                                    var line = (firstWall.Location as LocationCurve).Curve as Line;
                                    var projLine = line.Project(xyz).XYZPoint;
                                    projLine = projLine.UniteZ(xyz.Z);
                                    var l1 = Line.CreateBound(xyz, projLine);
                                    c = l1.Length + halfWidth + 200 / 304.8;
                                }

                                xyz = xyz + line1.Direction * c;
                                list.Add(xyz);
                                list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                var p = center1 + line1.Direction * c;
                                list.Add(p);
                                list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                            }
                            else
                            {
                                // Inside the outline only the bend and its twin are added, and the
                                // leg to the device ends at the centre appended later.
                                list.Add(xyz);
                                list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                            }
                        }
                        else
                        {
                            if (point1.X >= weakpoint1.X)
                            {
                                // The column is stepped 60 mm beyond the previous one toward the
                                // device's side. For example, weakpoint1.X 4 and pointUp 0.5 ft
                                // give X 4 + 0.5 + 0.197 = 4.697.
                                xyz = new XYZ(weakpoint1.X + pointUp + 60 / 304.8, newpoint.Y, 0);
                                //如果不在墙线内，则常规延长
                                if (!xyz.IsInPolygon(lines, false))
                                {
                                    // This is the wall push for the stepped column, with line1
                                    // from the bend toward newpoint along X.
                                    var line1 = Line.CreateBound(xyz, newpoint);
                                    var c = 200 / 304.8;
                                    List<Wall> walls = new List<Wall>();
                                    foreach (var room in roomList)
                                    {
                                        List<Wall> wall = new List<Wall>();
                                        var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                        foreach (var segList in segs)
                                        {
                                            foreach (var seg in segList)
                                            {
                                                var el = doc.GetElement(seg.ElementId);
                                                if (el is Wall)
                                                {
                                                    wall.Add(el as Wall);
                                                }
                                            }
                                        }
                                        if (wall.Count > 0)
                                            walls.AddRange(wall);
                                    }
                                    double min = double.MaxValue;
                                    Wall firstWall = null;
                                    foreach (var item2 in walls)
                                    {
                                        var LC = (item2.Location as LocationCurve).Curve as Line;
                                        var lc = LC.Clone() as Line;
                                        lc.MakeUnbound();
                                        var l = line1.Clone() as Line;
                                        l.MakeUnbound();
                                        lc.Intersect(l, out IntersectionResultArray currResultArray);

                                        if (currResultArray == null)
                                            continue;
                                        if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                             || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                        {
                                            var projLC = LC.Project(xyz).XYZPoint;
                                            projLC = projLC.UniteZ(xyz.Z);
                                            if (projLC.DistanceTo(xyz) < 0.0001 ||
                                        projLC.IsAlmostEqualTo(xyz))
                                                continue;
                                            if (projLC.DistanceTo(xyz) < min)
                                            {
                                                min = projLC.DistanceTo(xyz);
                                                firstWall = item2;
                                            }
                                        }
                                    }
                                    if (firstWall != null)
                                    {
                                        var halfWidth = firstWall.Width / 2;
                                        var line = (firstWall.Location as LocationCurve).Curve as Line;
                                        var projLine = line.Project(xyz).XYZPoint;
                                        projLine = projLine.UniteZ(xyz.Z);
                                        var l1 = Line.CreateBound(xyz, projLine);
                                        c = l1.Length + halfWidth + 200 / 304.8;
                                    }

                                    xyz = xyz + line1.Direction * c;
                                    list.Add(xyz);
                                    list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                    var p = center1 + line1.Direction * c;
                                    list.Add(p);
                                    list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                }
                                else
                                {
                                    // p is the corner at the bend column on the device's Y. When p
                                    // is inside, the path closes with xyz, its twin, that corner,
                                    // and a twin shifted 0.05 mm along Y, along the leg that runs
                                    // in Y.
                                    var p = new XYZ(xyz.X, center1.Y, 0);
                                    var interi = p.IsInPolygon(lines, false);
                                    if (!interi)
                                    {
                                        // line1 runs from p toward the device centre, so the push
                                        // moves p along the Y leg past the nearest wall.
                                        var line1 = Line.CreateBound(p, center1);
                                        var c = 200 / 304.8;
                                        List<Wall> walls = new List<Wall>();
                                        foreach (var room in roomList)
                                        {
                                            List<Wall> wall = new List<Wall>();
                                            var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                            foreach (var segList in segs)
                                            {
                                                foreach (var seg in segList)
                                                {
                                                    var el = doc.GetElement(seg.ElementId);
                                                    if (el is Wall)
                                                    {
                                                        wall.Add(el as Wall);
                                                    }
                                                }
                                            }
                                            if (wall.Count > 0)
                                                walls.AddRange(wall);
                                        }
                                        double min = double.MaxValue;
                                        Wall firstWall = null;
                                        foreach (var item2 in walls)
                                        {
                                            var LC = (item2.Location as LocationCurve).Curve as Line;
                                            var lc = LC.Clone() as Line;
                                            lc.MakeUnbound();
                                            var l = line1.Clone() as Line;
                                            l.MakeUnbound();
                                            lc.Intersect(l, out IntersectionResultArray currResultArray);

                                            if (currResultArray == null)
                                                continue;
                                            if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                                 || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                            {
                                                var projLC = LC.Project(p).XYZPoint;
                                                projLC = projLC.UniteZ(p.Z);
                                                if (projLC.DistanceTo(p) < 0.0001 ||
                                        projLC.IsAlmostEqualTo(p))
                                                    continue;
                                                if (projLC.DistanceTo(p) < min)
                                                {
                                                    min = projLC.DistanceTo(p);
                                                    firstWall = item2;
                                                }
                                            }
                                        }
                                        if (firstWall != null)
                                        {
                                            var halfWidth = firstWall.Width / 2;
                                            var line = (firstWall.Location as LocationCurve).Curve as Line;
                                            var projLine = line.Project(p).XYZPoint;
                                            projLine = projLine.UniteZ(p.Z);
                                            var l1 = Line.CreateBound(p, projLine);
                                            c = l1.Length + halfWidth + 200 / 304.8;
                                        }

                                        p = p + line1.Direction * c;
                                        list.Add(p);
                                        list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                        var p1 = center1 + line1.Direction * c;
                                        list.Add(p1);
                                        list.Add(new XYZ(p1.X + 0.05 / 304.8, p1.Y, 0));
                                    }
                                    else
                                    {
                                        list.Add(xyz);
                                        list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                        list.Add(new XYZ(xyz.X, center1.Y, 0));
                                        list.Add(new XYZ(xyz.X, center1.Y + 0.05 / 304.8, 0));
                                    }
                                }
                            }
                            else
                            {
                                // A device left of weakpoint1 gets the column at weakpoint1.X -
                                // pointUp - 60 mm, e.g. 4 - 0.5 - 0.197 = 3.303.
                                xyz = new XYZ(weakpoint1.X - pointUp - 60 / 304.8, newpoint.Y, 0);
                                //如果不在墙线内，则常规延长
                                if (!xyz.IsInPolygon(lines, false))
                                {
                                    // This is the same push for the left-hand column.
                                    var line1 = Line.CreateBound(xyz, newpoint);
                                    var c = 200 / 304.8;
                                    List<Wall> walls = new List<Wall>();
                                    foreach (var room in roomList)
                                    {
                                        List<Wall> wall = new List<Wall>();
                                        var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                        foreach (var segList in segs)
                                        {
                                            foreach (var seg in segList)
                                            {
                                                var el = doc.GetElement(seg.ElementId);
                                                if (el is Wall)
                                                {
                                                    wall.Add(el as Wall);
                                                }
                                            }
                                        }
                                        if (wall.Count > 0)
                                            walls.AddRange(wall);
                                    }
                                    double min = double.MaxValue;
                                    Wall firstWall = null;
                                    foreach (var item2 in walls)
                                    {
                                        var LC = (item2.Location as LocationCurve).Curve as Line;
                                        var lc = LC.Clone() as Line;
                                        lc.MakeUnbound();
                                        var l = line1.Clone() as Line;
                                        l.MakeUnbound();
                                        lc.Intersect(l, out IntersectionResultArray currResultArray);

                                        if (currResultArray == null)
                                            continue;
                                        if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                             || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                        {
                                            var projLC = LC.Project(xyz).XYZPoint;
                                            projLC = projLC.UniteZ(xyz.Z);
                                            if (projLC.DistanceTo(xyz) < 0.0001 ||
                                        projLC.IsAlmostEqualTo(xyz))
                                                continue;
                                            if (projLC.DistanceTo(xyz) < min)
                                            {
                                                min = projLC.DistanceTo(xyz);
                                                firstWall = item2;
                                            }
                                        }
                                    }
                                    if (firstWall != null)
                                    {
                                        var halfWidth = firstWall.Width / 2;
                                        var line = (firstWall.Location as LocationCurve).Curve as Line;
                                        var projLine = line.Project(xyz).XYZPoint;
                                        projLine = projLine.UniteZ(xyz.Z);
                                        var l1 = Line.CreateBound(xyz, projLine);
                                        c = l1.Length + halfWidth + 200 / 304.8;
                                    }

                                    xyz = xyz + line1.Direction * c;
                                    list.Add(xyz);
                                    list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                    var p = center1 + line1.Direction * c;
                                    list.Add(p);
                                    list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                }
                                else
                                {
                                    var p = new XYZ(xyz.X, center1.Y, 0);
                                    var interi = p.IsInPolygon(lines, false);
                                    if (!interi)
                                    {
                                        // This is the corner push, as in the right-hand case.
                                        var line1 = Line.CreateBound(p, center1);
                                        var c = 200 / 304.8;
                                        List<Wall> walls = new List<Wall>();
                                        foreach (var room in roomList)
                                        {
                                            List<Wall> wall = new List<Wall>();
                                            var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                            foreach (var segList in segs)
                                            {
                                                foreach (var seg in segList)
                                                {
                                                    var el = doc.GetElement(seg.ElementId);
                                                    if (el is Wall)
                                                    {
                                                        wall.Add(el as Wall);
                                                    }
                                                }
                                            }
                                            if (wall.Count > 0)
                                                walls.AddRange(wall);
                                        }
                                        double min = double.MaxValue;
                                        Wall firstWall = null;
                                        foreach (var item2 in walls)
                                        {
                                            var LC = (item2.Location as LocationCurve).Curve as Line;
                                            var lc = LC.Clone() as Line;
                                            lc.MakeUnbound();
                                            var l = line1.Clone() as Line;
                                            l.MakeUnbound();
                                            lc.Intersect(l, out IntersectionResultArray currResultArray);

                                            if (currResultArray == null)
                                                continue;
                                            if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                                 || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                            {
                                                var projLC = LC.Project(p).XYZPoint;
                                                projLC = projLC.UniteZ(p.Z);
                                                if (projLC.DistanceTo(p) < 0.0001 ||
                                        projLC.IsAlmostEqualTo(p))
                                                    continue;
                                                if (projLC.DistanceTo(p) < min)
                                                {
                                                    min = projLC.DistanceTo(p);
                                                    firstWall = item2;
                                                }
                                            }
                                        }
                                        if (firstWall != null)
                                        {
                                            var halfWidth = firstWall.Width / 2;
                                            var line = (firstWall.Location as LocationCurve).Curve as Line;
                                            var projLine = line.Project(p).XYZPoint;
                                            projLine = projLine.UniteZ(p.Z);
                                            var l1 = Line.CreateBound(p, projLine);
                                            c = l1.Length + halfWidth + 200 / 304.8;
                                        }

                                        p = p + line1.Direction * c;
                                        list.Add(p);
                                        list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                        var p1 = center1 + line1.Direction * c;
                                        list.Add(p1);
                                        list.Add(new XYZ(p1.X + 0.05 / 304.8, p1.Y, 0));
                                    }
                                    else
                                    {
                                        // With both inside, the path is the column bend, its twin,
                                        // the corner on the device's Y, and a Y-shifted twin.
                                        list.Add(xyz);
                                        list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                        list.Add(new XYZ(xyz.X, center1.Y, 0));
                                        list.Add(new XYZ(xyz.X, center1.Y + 0.05 / 304.8, 0));
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // When flag is not set across X, the common case needs the X offset under
                        // pointUp - 15 mm or pointUp at 0. The bend then sits at the device
                        // centre's X.
                        if (Math.Abs(point1.X - weakpoint1.X) < pointUp - 15 / 304.8
                            || pointUp == 0)
                        {
                            xyz = new XYZ(center1.X, newpoint.Y, 0);
                            //如果不在墙线内，则常规延长
                            if (!xyz.IsInPolygon(lines, false))
                            {
                                // The push applies to the common-case bend, along X toward
                                // newpoint.
                                var line1 = Line.CreateBound(xyz, newpoint);
                                var c = 200 / 304.8;
                                List<Wall> walls = new List<Wall>();
                                foreach (var room in roomList)
                                {
                                    List<Wall> wall = new List<Wall>();
                                    var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                    foreach (var segList in segs)
                                    {
                                        foreach (var seg in segList)
                                        {
                                            var el = doc.GetElement(seg.ElementId);
                                            if (el is Wall)
                                            {
                                                wall.Add(el as Wall);
                                            }
                                        }
                                    }
                                    if (wall.Count > 0)
                                        walls.AddRange(wall);
                                }
                                double min = double.MaxValue;
                                Wall firstWall = null;
                                foreach (var item2 in walls)
                                {
                                    var LC = (item2.Location as LocationCurve).Curve as Line;
                                    var lc = LC.Clone() as Line;
                                    lc.MakeUnbound();
                                    var l = line1.Clone() as Line;
                                    l.MakeUnbound();
                                    lc.Intersect(l, out IntersectionResultArray currResultArray);

                                    if (currResultArray == null)
                                        continue;
                                    if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                         || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                    {
                                        var projLC = LC.Project(xyz).XYZPoint;
                                        projLC = projLC.UniteZ(xyz.Z);
                                        if (projLC.DistanceTo(xyz) < 0.0001 ||
                                        projLC.IsAlmostEqualTo(xyz))
                                            continue;
                                        if (projLC.DistanceTo(xyz) < min)
                                        {
                                            min = projLC.DistanceTo(xyz);
                                            firstWall = item2;
                                        }
                                    }
                                }
                                if (firstWall != null)
                                {
                                    var halfWidth = firstWall.Width / 2;
                                    var line = (firstWall.Location as LocationCurve).Curve as Line;
                                    var projLine = line.Project(xyz).XYZPoint;
                                    projLine = projLine.UniteZ(xyz.Z);
                                    var l1 = Line.CreateBound(xyz, projLine);
                                    c = l1.Length + halfWidth + 200 / 304.8;
                                }

                                xyz = xyz + line1.Direction * c;
                                list.Add(xyz);
                                list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                var p = center1 + line1.Direction * c;
                                list.Add(p);
                                list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                            }
                            else
                            {
                                // Inside the outline only the bend and its twin are added, and the
                                // centre is appended after the branches.
                                list.Add(xyz);
                                list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                            }
                        }
                        else
                        {
                            if (point1.X >= weakpoint1.X)
                            {
                                // The column is stepped 60 mm back toward the box from the
                                // previous one, at weakpoint1.X + pointUp - 60 mm, e.g. 4 + 0.5 -
                                // 0.197 = 4.303.
                                xyz = new XYZ(weakpoint1.X + pointUp - 60 / 304.8, newpoint.Y, 0);
                                //如果不在墙线内，则常规延长
                                if (!xyz.IsInPolygon(lines, false))
                                {
                                    // This is the push for the stepped-back column, with the same
                                    // c rule.
                                    var line1 = Line.CreateBound(xyz, newpoint);
                                    var c = 200 / 304.8;
                                    List<Wall> walls = new List<Wall>();
                                    foreach (var room in roomList)
                                    {
                                        List<Wall> wall = new List<Wall>();
                                        var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                        foreach (var segList in segs)
                                        {
                                            foreach (var seg in segList)
                                            {
                                                var el = doc.GetElement(seg.ElementId);
                                                if (el is Wall)
                                                {
                                                    wall.Add(el as Wall);
                                                }
                                            }
                                        }
                                        if (wall.Count > 0)
                                            walls.AddRange(wall);
                                    }
                                    double min = double.MaxValue;
                                    Wall firstWall = null;
                                    foreach (var item2 in walls)
                                    {
                                        var LC = (item2.Location as LocationCurve).Curve as Line;
                                        var lc = LC.Clone() as Line;
                                        lc.MakeUnbound();
                                        var l = line1.Clone() as Line;
                                        l.MakeUnbound();
                                        lc.Intersect(l, out IntersectionResultArray currResultArray);

                                        if (currResultArray == null)
                                            continue;
                                        if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                             || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                        {
                                            var projLC = LC.Project(xyz).XYZPoint;
                                            projLC = projLC.UniteZ(xyz.Z);
                                            if (projLC.DistanceTo(xyz) < 0.0001 ||
                                        projLC.IsAlmostEqualTo(xyz))
                                                continue;
                                            if (projLC.DistanceTo(xyz) < min)
                                            {
                                                min = projLC.DistanceTo(xyz);
                                                firstWall = item2;
                                            }
                                        }
                                    }
                                    if (firstWall != null)
                                    {
                                        var halfWidth = firstWall.Width / 2;
                                        var line = (firstWall.Location as LocationCurve).Curve as Line;
                                        var projLine = line.Project(xyz).XYZPoint;
                                        projLine = projLine.UniteZ(xyz.Z);
                                        var l1 = Line.CreateBound(xyz, projLine);
                                        c = l1.Length + halfWidth + 200 / 304.8;
                                    }

                                    xyz = xyz + line1.Direction * c;
                                    list.Add(xyz);
                                    list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                    var p = center1 + line1.Direction * c;
                                    list.Add(p);
                                    list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                }
                                else
                                {
                                    // p is the corner at the column on the device's Y, tested
                                    // against the outline before choosing between the push and the
                                    // plain corner.
                                    var p = new XYZ(xyz.X, center1.Y, 0);
                                    var interi = p.IsInPolygon(lines, false);
                                    if (!interi)
                                    {
                                        // The corner push moves p toward the device centre by c.
                                        var line1 = Line.CreateBound(p, center1);
                                        var c = 200 / 304.8;
                                        List<Wall> walls = new List<Wall>();
                                        foreach (var room in roomList)
                                        {
                                            List<Wall> wall = new List<Wall>();
                                            var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                            foreach (var segList in segs)
                                            {
                                                foreach (var seg in segList)
                                                {
                                                    var el = doc.GetElement(seg.ElementId);
                                                    if (el is Wall)
                                                    {
                                                        wall.Add(el as Wall);
                                                    }
                                                }
                                            }
                                            if (wall.Count > 0)
                                                walls.AddRange(wall);
                                        }
                                        double min = double.MaxValue;
                                        Wall firstWall = null;
                                        foreach (var item2 in walls)
                                        {
                                            var LC = (item2.Location as LocationCurve).Curve as Line;
                                            var lc = LC.Clone() as Line;
                                            lc.MakeUnbound();
                                            var l = line1.Clone() as Line;
                                            l.MakeUnbound();
                                            lc.Intersect(l, out IntersectionResultArray currResultArray);

                                            if (currResultArray == null)
                                                continue;
                                            if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                                 || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                            {
                                                var projLC = LC.Project(p).XYZPoint;
                                                projLC = projLC.UniteZ(p.Z);
                                                if (projLC.DistanceTo(p) < 0.0001 ||
                                        projLC.IsAlmostEqualTo(p))
                                                    continue;
                                                if (projLC.DistanceTo(p) < min)
                                                {
                                                    min = projLC.DistanceTo(p);
                                                    firstWall = item2;
                                                }
                                            }
                                        }
                                        if (firstWall != null)
                                        {
                                            var halfWidth = firstWall.Width / 2;
                                            var line = (firstWall.Location as LocationCurve).Curve as Line;
                                            var projLine = line.Project(p).XYZPoint;
                                            projLine = projLine.UniteZ(p.Z);
                                            var l1 = Line.CreateBound(p, projLine);
                                            c = l1.Length + halfWidth + 200 / 304.8;
                                        }

                                        p = p + line1.Direction * c;
                                        list.Add(p);
                                        list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                        var p1 = center1 + line1.Direction * c;
                                        list.Add(p1);
                                        list.Add(new XYZ(p1.X + 0.05 / 304.8, p1.Y, 0));
                                    }
                                    else
                                    {
                                        // With both inside, the bend's twin here is 0.1 mm along
                                        // X, while the corner twin is 0.05 mm along Y.
                                        list.Add(xyz);
                                        list.Add(new XYZ(xyz.X + 0.1 / 304.8, xyz.Y, 0));
                                        list.Add(new XYZ(xyz.X, center1.Y, 0));
                                        list.Add(new XYZ(xyz.X, center1.Y + 0.05 / 304.8, 0));
                                    }
                                }
                            }
                            else
                            {
                                // A device left of weakpoint1 gets the mirror column, weakpoint1.X
                                // - pointUp + 60 mm, e.g. 4 - 0.5 + 0.197 = 3.697.
                                xyz = new XYZ(weakpoint1.X - pointUp + 60 / 304.8, newpoint.Y, 0);
                                //如果不在墙线内，则常规延长
                                if (!xyz.IsInPolygon(lines, false))
                                {
                                    // This is the push for the mirrored column, following the same
                                    // rule.
                                    var line1 = Line.CreateBound(xyz, newpoint);
                                    var c = 200 / 304.8;
                                    List<Wall> walls = new List<Wall>();
                                    foreach (var room in roomList)
                                    {
                                        List<Wall> wall = new List<Wall>();
                                        var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                        foreach (var segList in segs)
                                        {
                                            foreach (var seg in segList)
                                            {
                                                var el = doc.GetElement(seg.ElementId);
                                                if (el is Wall)
                                                {
                                                    wall.Add(el as Wall);
                                                }
                                            }
                                        }
                                        if (wall.Count > 0)
                                            walls.AddRange(wall);
                                    }
                                    double min = double.MaxValue;
                                    Wall firstWall = null;
                                    foreach (var item2 in walls)
                                    {
                                        var LC = (item2.Location as LocationCurve).Curve as Line;
                                        var lc = LC.Clone() as Line;
                                        lc.MakeUnbound();
                                        var l = line1.Clone() as Line;
                                        l.MakeUnbound();
                                        lc.Intersect(l, out IntersectionResultArray currResultArray);

                                        if (currResultArray == null)
                                            continue;
                                        if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                             || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                        {
                                            var projLC = LC.Project(xyz).XYZPoint;
                                            projLC = projLC.UniteZ(xyz.Z);
                                            if (projLC.DistanceTo(xyz) < 0.0001 ||
                                        projLC.IsAlmostEqualTo(xyz))
                                                continue;
                                            if (projLC.DistanceTo(xyz) < min)
                                            {
                                                min = projLC.DistanceTo(xyz);
                                                firstWall = item2;
                                            }
                                        }
                                    }
                                    if (firstWall != null)
                                    {
                                        var halfWidth = firstWall.Width / 2;
                                        var line = (firstWall.Location as LocationCurve).Curve as Line;
                                        var projLine = line.Project(xyz).XYZPoint;
                                        projLine = projLine.UniteZ(xyz.Z);
                                        var l1 = Line.CreateBound(xyz, projLine);
                                        c = l1.Length + halfWidth + 200 / 304.8;
                                    }

                                    xyz = xyz + line1.Direction * c;
                                    list.Add(xyz);
                                    list.Add(new XYZ(xyz.X + 0.05 / 304.8, xyz.Y, 0));
                                    var p = center1 + line1.Direction * c;
                                    list.Add(p);
                                    list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                }
                                else
                                {
                                    // p is the corner on the device's Y at this column, checked
                                    // against the outline.
                                    var p = new XYZ(xyz.X, center1.Y, 0);
                                    var interi = p.IsInPolygon(lines, false);
                                    if (!interi)
                                    {
                                        // This is the corner push toward the device centre.
                                        var line1 = Line.CreateBound(p, center1);
                                        var c = 200 / 304.8;
                                        List<Wall> walls = new List<Wall>();
                                        foreach (var room in roomList)
                                        {
                                            List<Wall> wall = new List<Wall>();
                                            var segs = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                                            foreach (var segList in segs)
                                            {
                                                foreach (var seg in segList)
                                                {
                                                    var el = doc.GetElement(seg.ElementId);
                                                    if (el is Wall)
                                                    {
                                                        wall.Add(el as Wall);
                                                    }
                                                }
                                            }
                                            if (wall.Count > 0)
                                                walls.AddRange(wall);
                                        }
                                        double min = double.MaxValue;
                                        Wall firstWall = null;
                                        foreach (var item2 in walls)
                                        {
                                            var LC = (item2.Location as LocationCurve).Curve as Line;
                                            var lc = LC.Clone() as Line;
                                            lc.MakeUnbound();
                                            var l = line1.Clone() as Line;
                                            l.MakeUnbound();
                                            lc.Intersect(l, out IntersectionResultArray currResultArray);

                                            if (currResultArray == null)
                                                continue;
                                            if ((line1.Direction.AngleTo(LC.Direction) - 1.570797 < 0.1)
                                                 || (line1.Direction.AngleTo(LC.Direction) - 4.712391 < 0.1))
                                            {
                                                var projLC = LC.Project(p).XYZPoint;
                                                projLC = projLC.UniteZ(p.Z);
                                                if (projLC.DistanceTo(p) < 0.0001 ||
                                        projLC.IsAlmostEqualTo(p))
                                                    continue;
                                                if (projLC.DistanceTo(p) < min)
                                                {
                                                    min = projLC.DistanceTo(p);
                                                    firstWall = item2;
                                                }
                                            }
                                        }
                                        if (firstWall != null)
                                        {
                                            var halfWidth = firstWall.Width / 2;
                                            var line = (firstWall.Location as LocationCurve).Curve as Line;
                                            var projLine = line.Project(p).XYZPoint;
                                            projLine = projLine.UniteZ(p.Z);
                                            var l1 = Line.CreateBound(p, projLine);
                                            c = l1.Length + halfWidth + 200 / 304.8;
                                        }

                                        p = p + line1.Direction * c;
                                        list.Add(p);
                                        list.Add(new XYZ(p.X + 0.05 / 304.8, p.Y, 0));
                                        var p1 = center1 + line1.Direction * c;
                                        list.Add(p1);
                                        list.Add(new XYZ(p1.X + 0.05 / 304.8, p1.Y, 0));
                                    }
                                    else
                                    {
                                        // With both inside, the path is the bend, a 0.1 mm X twin,
                                        // the corner, and a 0.05 mm Y twin.
                                        list.Add(xyz);
                                        list.Add(new XYZ(xyz.X + 0.1 / 304.8, xyz.Y, 0));
                                        list.Add(new XYZ(xyz.X, center1.Y, 0));
                                        list.Add(new XYZ(xyz.X, center1.Y + 0.05 / 304.8, 0));
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
                // The list is closed here. With no device connector, the last vertex takes the
                // device location's Y and that location is appended, flattened. With a connector,
                // center1 (possibly pushed) is appended unless it lies within 0.1 ft (about 30 mm)
                // of the connector in plan.
                if (conn21 == null)
                {
                    // fam1.Location must be a LocationPoint here. Giving the last vertex that
                    // point's Y makes the final leg run along X to the device.
                    XYZ p2 = (fam1.Location as LocationPoint).Point;
                    list[list.Count - 1] = new XYZ(list[list.Count - 1].X, p2.Y, list[list.Count - 1].Z);
                    list.Add(p2.UniteZ(0));
                }
                else
                {
                    if (center1.UniteZ(0).DistanceTo(conn21.Origin.UniteZ(0)) > 0.1)
                        list.Add(center1.UniteZ(0));
                }
                // The wire runs from conn1 on the box through the list to conn21, which is passed
                // even when null. The transaction commits even when wireType is null and nothing
                // was created.
                using (Transaction ts = new Transaction(doc, "处理回路"))
                {
                    ts.Start();
                    if (wireType != null)
                    {
                        Wire wire = Wire.Create(doc, wireType.Id, id, WiringType.Arc,
                            list, conn1, conn21);
                        wires.Add(wire);
                    }

                    ts.Commit();
                }
                // State is updated for the next call. pointPlus grows by 60 mm, so the next wire
                // leaves the box 60 mm further out. pointUp becomes this wire's bend offset from
                // weakpoint1 on the bend axis, which the next stepped bend measures from.
                pointPlus += 60 / 304.8;
                if (XY)
                {
                    // Example: a bend at Y 11.197 with weakpoint1.Y 10 leaves pointUp at 1.197 ft.
                    // A pushed bend leaves its pushed offset instead.
                    pointUp = Math.Abs(xyz.Y - weakpoint1.Y);
                }
                else
                {
                    pointUp = Math.Abs(xyz.X - weakpoint1.X);
                }
                // Removing the chosen key makes the next call pick among the remaining devices.
                // weakPointNum counts every pass through here, including one whose wire type was
                // not found.
                familyPoints.Remove(point1);
                weakPointNum += 1;
            }
            #endregion
            return wires;
        }

        /// <summary>
        /// 根据导线筛选到灯具
        /// </summary>
        /// <param name="doc">实时文件</param>
        /// <param name="wire">导线</param>
        /// <param name="mainDuctIds1">主风管Ids</param>
        public static void GetLampsByWire(this Document doc, Wire wire,
            ref List<ElementId> mainDuctIds1)
        {
            // This is a depth-first walk from a wire. Each unvisited family instance on the wire's
            // connected ends is added to mainDuctIds1 and marked, then every unvisited wire on its
            // connectors is walked in turn. Marks live in the static excludeIds1, so results
            // depend on what earlier calls left there.
            excludeIds1.Add(wire.Id);
            foreach (Connector con in wire.ConnectorManager.Connectors)
            {
                if (con.IsConnected)
                {
                    // AllRefs lists the connectors this end is joined to. Owners already in
                    // excludeIds1, including this wire itself, are skipped.
                    foreach (Connector con1 in con.AllRefs)
                    {
                        // 如果连接的是已访问过的风管或者照明设备则跳过
                        if (excludeIds1.Contains(con1.Owner.Id))
                            continue;
                        //设备添加
                        if (con1.Owner is FamilyInstance)
                        {
                            FamilyInstance fam = con1.Owner as FamilyInstance;
                            // The instance is recorded and marked before its connectors are
                            // scanned, so a wire leading back to it cannot add it again.
                            mainDuctIds1.Add(con1.Owner.Id);
                            //添加照明灯具去重元素
                            excludeIds1.Add(con1.Owner.Id);
                            #region 递归查找
                            FamilyInstance ins = con1.Owner as FamilyInstance;
                            // ins.MEPModel must be non-null. Only wires found on the instance's
                            // connectors are followed, so elements of other kinds on those
                            // connectors end the walk there.
                            foreach (Connector conn in ins.MEPModel.ConnectorManager.Connectors)
                            {
                                foreach (Connector conn1 in conn.AllRefs)
                                {
                                    // 如果连接的是已访问过的风管或者照明设备则跳过
                                    if (excludeIds1.Contains(conn1.Owner.Id))
                                        continue;
                                    if (conn1.Owner is Wire)
                                    {
                                        // Each wire is marked at the start of its own call, so
                                        // cycles of wires and devices end. Recursion depth grows
                                        // with the length of the chain.
                                        doc.GetLampsByWire(conn1.Owner as Wire, ref mainDuctIds1);
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This list of visited ids is shared by every GetLampsByWire call in the process and is
        /// only added to here. Callers must empty it before a fresh traversal, or ids from earlier
        /// walks will be skipped.
        /// </summary>
        public static List<ElementId> excludeIds1 = new List<ElementId>();
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.Entity.RevitEnum;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 墙体扩展
    /// </summary>
    public static class JtWall
    {
        /// <summary>
        /// 探测点在墙面外的距离（英尺），用来判断该处属于哪个房间
        /// </summary>
        private const double ProbeOffset = 0.1;

        /// <summary>
        /// 探测点高出标高的距离（英尺）：房间只包含其高度范围内的点
        /// </summary>
        private const double ProbeHeight = 1.0;

        /// <summary>
        /// GetGroupLine的矩形框在墙外的距离（英尺）：50米，大于调用者移动工作副本的40米
        /// </summary>
        private const double FrameMargin = 50000 / 304.8;

        /// <summary>
        /// 视图中墙体外围画矩形框（四条详图线）并成组：框在四周墙外FrameMargin处，也框住调用者
        /// （JtRoom.GetMergeRoomCurve）放在平面以北40米的工作副本；前两条线起于左下角，后两条起于右上角
        /// </summary>
        /// <param name="Doc">文档</param>
        /// <param name="viewPlan">平面视图</param>
        /// <param name="group">新建的详图线组（视图中没有墙时为null）</param>
        /// <returns>键：位于视图标高的框线；值：对应详图线的id</returns>
        public static Dictionary<Curve, ElementId> GetGroupLine(Document Doc, ViewPlan viewPlan, ref Group group)
        {
            Dictionary<Curve, ElementId> groupCurves = new Dictionary<Curve, ElementId>();
            double z = viewPlan.GenLevel != null ? viewPlan.GenLevel.Elevation : 0;

            List<XYZ> points = new List<XYZ>();
            foreach (Wall wall in new FilteredElementCollector(Doc, viewPlan.Id).OfClass(typeof(Wall)).Cast<Wall>())
            {
                BoundingBoxXYZ box = wall.get_BoundingBox(viewPlan);
                if (box != null)
                {
                    points.Add(box.Min);
                    points.Add(box.Max);
                }
            }
            if (points.Count == 0)
            {
                return groupCurves;
            }
            XYZ min = new XYZ(points.Min(p => p.X) - FrameMargin, points.Min(p => p.Y) - FrameMargin, z);
            XYZ max = new XYZ(points.Max(p => p.X) + FrameMargin, points.Max(p => p.Y) + FrameMargin, z);
            XYZ lowerRight = new XYZ(max.X, min.Y, z);
            XYZ upperLeft = new XYZ(min.X, max.Y, z);
            List<Curve> curves = new List<Curve>
            {
                Line.CreateBound(min, lowerRight),
                Line.CreateBound(min, upperLeft),
                Line.CreateBound(max, upperLeft),
                Line.CreateBound(max, lowerRight),
            };

            Group newGroup = null;
            Action draw = () =>
            {
                List<ElementId> ids = new List<ElementId>();
                foreach (Curve curve in curves)
                {
                    DetailCurve detailCurve = Doc.Create.NewDetailCurve(viewPlan, curve);
                    groupCurves.Add(curve, detailCurve.Id);
                    ids.Add(detailCurve.Id);
                }
                newGroup = Doc.Create.NewGroup(ids);
            };
            // The lines are drawn in a transaction of their own unless the caller holds one.
            if (Doc.IsModifiable)
            {
                draw();
            }
            else
            {
                using (Transaction trans = new Transaction(Doc, "框线成组"))
                {
                    trans.Start();
                    JtTransaction.HandleError(trans);
                    draw();
                    trans.Commit();
                }
            }
            group = newGroup;
            return groupCurves;
        }

        /// <summary>
        /// 视图中外墙的id：墙的一侧在视图标高的房间内、另一侧不在任何房间内
        /// </summary>
        /// <param name="Doc">文档</param>
        /// <param name="viewPlan">平面视图</param>
        /// <returns>外墙id；视图中没有房间时为空集合</returns>
        public static List<ElementId> GetOutWallIds(Document Doc, ViewPlan viewPlan)
        {
            List<ElementId> outWallIds = new List<ElementId>();
            Level level = viewPlan.GenLevel;
            List<Room> rooms = JtRoom.GetRooms(Doc, viewPlan)
                .Where(x => level == null || (x.Level != null && x.Level.Id == level.Id))
                .ToList();
            if (rooms.Count == 0)
            {
                return outWallIds;
            }
            double z = (level != null ? level.Elevation : 0) + ProbeHeight;

            List<Wall> walls = new FilteredElementCollector(Doc, viewPlan.Id).OfClass(typeof(Wall)).Cast<Wall>().ToList();
            foreach (Wall wall in walls)
            {
                Curve curve = wall.GetCurve();
                if (curve == null)
                {
                    continue;
                }
                XYZ mid = curve.Evaluate(0.5, true);
                XYZ normal = GetPlanNormal(curve, mid);
                if (normal == null)
                {
                    continue;
                }
                double reach = wall.Width / 2 + ProbeOffset;
                XYZ side1 = new XYZ(mid.X + normal.X * reach, mid.Y + normal.Y * reach, z);
                XYZ side2 = new XYZ(mid.X - normal.X * reach, mid.Y - normal.Y * reach, z);
                bool inRoom1 = rooms.Any(x => x.IsPointInRoom(side1));
                bool inRoom2 = rooms.Any(x => x.IsPointInRoom(side2));
                if (inRoom1 != inRoom2)
                {
                    outWallIds.Add(wall.Id);
                }
            }
            return outWallIds;
        }

        /// <summary>
        /// 墙体朝向房间（Inside）或背向房间（Outer）一侧的墙面线：定位线向该侧偏移半个墙厚
        /// </summary>
        /// <param name="wall">墙</param>
        /// <param name="commandData">命令数据</param>
        /// <param name="doc">文档</param>
        /// <param name="room">房间</param>
        /// <param name="type">朝向房间/背向房间</param>
        /// <returns>墙面线（与定位线同高）；分不出房间在哪一侧时为null</returns>
        public static Curve GetInOutCurve(this Wall wall, ExternalCommandData commandData, Document doc, Room room, InOutType type)
        {
            return GetSideCurve(wall, room, type);
        }

        /// <summary>
        /// 墙体朝向房间（Inside）或背向房间（Outer）一侧的墙面（墙体实体的侧面）
        /// </summary>
        /// <param name="wall">墙</param>
        /// <param name="commandData">命令数据（几何选项）</param>
        /// <param name="room">房间</param>
        /// <param name="type">朝向房间/背向房间</param>
        /// <returns>墙面；找不到时为null</returns>
        public static Face GetInOutFace(this Wall wall, ExternalCommandData commandData, Room room, InOutType type)
        {
            Curve sideCurve = GetSideCurve(wall, room, type);
            if (sideCurve == null)
            {
                return null;
            }
            XYZ mid = sideCurve.Evaluate(0.5, true);

            // The side face is the one whose bottom edge runs along the offset line in plan.
            Face bestFace = null;
            double bestDistance = 0.01;
            Solid solid = wall.GetSolid(commandData, out _);
            foreach (Face face in solid.Faces)
            {
                if (!IsSideFace(face))
                {
                    continue;
                }
                Curve bottom = face.GetCurve();
                if (bottom == null)
                {
                    continue;
                }
                XYZ probe = new XYZ(mid.X, mid.Y, bottom.GetEndPoint(0).Z);
                double distance = bottom.Distance(probe);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    bestFace = face;
                }
            }
            return bestFace;
        }

        /// <summary>
        /// 面上的一条水平线：面的最低一条水平边（同高取最长）
        /// </summary>
        /// <param name="face">面</param>
        /// <returns>水平边；面没有水平边时为null</returns>
        public static Curve GetCurve(this Face face)
        {
            Curve result = null;
            double resultZ = double.MaxValue;
            double resultLength = 0;
            foreach (CurveLoop loop in face.GetEdgesAsCurveLoops())
            {
                foreach (Curve curve in loop)
                {
                    XYZ p0 = curve.GetEndPoint(0);
                    XYZ p1 = curve.GetEndPoint(1);
                    XYZ pm = curve.Evaluate(0.5, true);
                    if (Math.Abs(p0.Z - p1.Z) > 1e-6 || Math.Abs(p0.Z - pm.Z) > 1e-6)
                    {
                        continue;
                    }
                    double length = curve.Length;
                    if (p0.Z < resultZ - 1e-6 || (Math.Abs(p0.Z - resultZ) <= 1e-6 && length > resultLength))
                    {
                        result = curve;
                        resultZ = p0.Z;
                        resultLength = length;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 定位线向房间一侧（Inside）或背向房间一侧（Outer）偏移半个墙厚：墙面外一点在房间内的一侧为房间一侧，
        /// 不能判断时取朝向房间定位点的一侧
        /// </summary>
        private static Curve GetSideCurve(Wall wall, Room room, InOutType type)
        {
            if (wall == null || room == null)
            {
                return null;
            }
            Curve curve = wall.GetCurve();
            if (curve == null)
            {
                return null;
            }
            XYZ mid = curve.Evaluate(0.5, true);
            XYZ normal = GetPlanNormal(curve, mid);
            if (normal == null)
            {
                return null;
            }
            double halfWidth = wall.Width / 2;
            double z = (room.Level != null ? room.Level.Elevation : mid.Z) + ProbeHeight;
            double reach = halfWidth + ProbeOffset;
            bool inRoomPlus = room.IsPointInRoom(new XYZ(mid.X + normal.X * reach, mid.Y + normal.Y * reach, z));
            bool inRoomMinus = room.IsPointInRoom(new XYZ(mid.X - normal.X * reach, mid.Y - normal.Y * reach, z));

            int roomSide;
            if (inRoomPlus != inRoomMinus)
            {
                roomSide = inRoomPlus ? 1 : -1;
            }
            else
            {
                XYZ roomPoint = room.GetPoint();
                if (roomPoint == null)
                {
                    return null;
                }
                double side = (roomPoint.X - mid.X) * normal.X + (roomPoint.Y - mid.Y) * normal.Y;
                if (Math.Abs(side) < 1e-9)
                {
                    return null;
                }
                roomSide = side > 0 ? 1 : -1;
            }
            int wantedSide = type == InOutType.Inside ? roomSide : -roomSide;
            if (halfWidth <= 0)
            {
                return curve;
            }

            // Both offsets are made and the one on the wanted side is kept, which does not depend
            // on the sign convention of CreateOffset.
            XYZ target = new XYZ(mid.X + normal.X * halfWidth * wantedSide, mid.Y + normal.Y * halfWidth * wantedSide, mid.Z);
            Curve best = null;
            double bestDistance = double.MaxValue;
            foreach (double offset in new double[] { halfWidth, -halfWidth })
            {
                Curve candidate = curve.CreateOffset(offset, XYZ.BasisZ);
                double distance = candidate.Evaluate(0.5, true).DistanceTo(target);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = candidate;
                }
            }
            return best;
        }

        /// <summary>
        /// 曲线在该点处的平面单位法向：直线为垂直于方向，圆弧为径向
        /// </summary>
        private static XYZ GetPlanNormal(Curve curve, XYZ point)
        {
            XYZ normal;
            if (curve is Arc)
            {
                XYZ center = (curve as Arc).Center;
                normal = new XYZ(point.X - center.X, point.Y - center.Y, 0);
            }
            else
            {
                XYZ chord = curve.GetEndPoint(1) - curve.GetEndPoint(0);
                normal = new XYZ(chord.Y, -chord.X, 0);
            }
            if (normal.GetLength() < 1e-9)
            {
                return null;
            }
            return normal.Normalize();
        }

        /// <summary>
        /// 是否为侧面：法向水平的平面，或有竖向边的曲面
        /// </summary>
        private static bool IsSideFace(Face face)
        {
            if (face is PlanarFace)
            {
                return Math.Abs((face as PlanarFace).FaceNormal.Z) < 1e-3;
            }
            foreach (CurveLoop loop in face.GetEdgesAsCurveLoops())
            {
                foreach (Curve curve in loop)
                {
                    if (Math.Abs(curve.GetEndPoint(0).Z - curve.GetEndPoint(1).Z) > 1e-3)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}

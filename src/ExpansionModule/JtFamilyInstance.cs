using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 族实例扩展
    /// </summary>
    public static class JtFamilyInstance
    {
        /// <summary>
        /// 门窗洞口线：沿宿主墙、过插入点、长度为洞口宽度（两端为门窗边）
        /// </summary>
        public static Line GetWinDoorLine(this FamilyInstance fi)
        {
            return WaterFamilyInstance.GetDoorLine(fi);
        }

        /// <summary>
        /// 族实例的平面外框线（四条，顺序首尾相接），框的方向随实例的左右/朝向，
        /// 高度为实例几何的最低点
        /// </summary>
        /// <param name="fi">族实例</param>
        /// <param name="doc">实例所在文档</param>
        /// <returns>四条外框线；取不到几何与包围盒时为空集合</returns>
        public static List<Line> GetBoxLines(FamilyInstance fi, Document doc)
        {
            List<Line> lines = new List<Line>();
            if (fi == null)
            {
                return lines;
            }
            // The box axes follow the instance: X along its hand orientation, Y along its facing,
            // so a rotated family gets its own outline rather than the model-aligned box.
            XYZ axisX = fi.HandOrientation;
            XYZ axisY = fi.FacingOrientation;
            if (axisX == null || axisY == null)
            {
                axisX = XYZ.BasisX;
                axisY = XYZ.BasisY;
            }
            axisX = new XYZ(axisX.X, axisX.Y, 0);
            axisY = new XYZ(axisY.X, axisY.Y, 0);
            if (axisX.GetLength() < 1e-9 || axisY.GetLength() < 1e-9 || !JtGeometrical.IsPerpendicular(axisX, axisY))
            {
                axisX = XYZ.BasisX;
                axisY = XYZ.BasisY;
            }
            axisX = axisX.Normalize();
            axisY = axisY.Normalize();

            List<XYZ> points = GetGeometryPoints(fi);
            if (points.Count == 0)
            {
                BoundingBoxXYZ box = fi.get_BoundingBox(null);
                if (box == null && doc != null)
                {
                    box = fi.get_BoundingBox(doc.ActiveView);
                }
                if (box == null)
                {
                    return lines;
                }
                XYZ min = box.Min;
                XYZ max = box.Max;
                points.Add(min);
                points.Add(max);
                points.Add(new XYZ(min.X, max.Y, min.Z));
                points.Add(new XYZ(max.X, min.Y, min.Z));
            }

            double minU = double.MaxValue, maxU = double.MinValue;
            double minV = double.MaxValue, maxV = double.MinValue;
            double minZ = double.MaxValue;
            foreach (XYZ p in points)
            {
                double u = p.X * axisX.X + p.Y * axisX.Y;
                double v = p.X * axisY.X + p.Y * axisY.Y;
                minU = Math.Min(minU, u);
                maxU = Math.Max(maxU, u);
                minV = Math.Min(minV, v);
                maxV = Math.Max(maxV, v);
                minZ = Math.Min(minZ, p.Z);
            }

            XYZ p1 = FromPlan(axisX, axisY, minU, minV, minZ);
            XYZ p2 = FromPlan(axisX, axisY, maxU, minV, minZ);
            XYZ p3 = FromPlan(axisX, axisY, maxU, maxV, minZ);
            XYZ p4 = FromPlan(axisX, axisY, minU, maxV, minZ);
            // A side shorter than Revit's short-curve tolerance is left out rather than throwing.
            AddLine(lines, p1, p2);
            AddLine(lines, p2, p3);
            AddLine(lines, p3, p4);
            AddLine(lines, p4, p1);
            return lines;
        }

        /// <summary>
        /// Point of the plan frame (u along axisX, v along axisY) at height z.
        /// </summary>
        private static XYZ FromPlan(XYZ axisX, XYZ axisY, double u, double v, double z)
        {
            return new XYZ(axisX.X * u + axisY.X * v, axisX.Y * u + axisY.Y * v, z);
        }

        private static void AddLine(List<Line> lines, XYZ start, XYZ end)
        {
            if (start.DistanceTo(end) < 0.003)
            {
                return;
            }
            lines.Add(Line.CreateBound(start, end));
        }

        /// <summary>
        /// The vertices of the instance's solids and curves in model coordinates.
        /// </summary>
        private static List<XYZ> GetGeometryPoints(FamilyInstance fi)
        {
            List<XYZ> points = new List<XYZ>();
            Options options = new Options();
            options.DetailLevel = ViewDetailLevel.Fine;
            GeometryElement geometry = fi.get_Geometry(options);
            if (geometry == null)
            {
                return points;
            }
            foreach (GeometryObject obj in geometry)
            {
                if (obj is GeometryInstance)
                {
                    GeometryElement instanceGeometry = (obj as GeometryInstance).GetInstanceGeometry();
                    if (instanceGeometry == null)
                    {
                        continue;
                    }
                    foreach (GeometryObject sub in instanceGeometry)
                    {
                        AddPoints(points, sub);
                    }
                }
                else
                {
                    AddPoints(points, obj);
                }
            }
            return points;
        }

        private static void AddPoints(List<XYZ> points, GeometryObject obj)
        {
            if (obj is Solid)
            {
                Solid solid = obj as Solid;
                if (solid.Volume <= 0)
                {
                    return;
                }
                foreach (Edge edge in solid.Edges)
                {
                    points.AddRange(edge.Tessellate());
                }
            }
            else if (obj is Curve)
            {
                points.AddRange((obj as Curve).Tessellate());
            }
        }
    }
}

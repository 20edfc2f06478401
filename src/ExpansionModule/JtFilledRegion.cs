using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 填充区域
    /// </summary>
    public static class JtFilledRegion
    {
        /// <summary>
        /// End points closer than this (ft) are taken as joined when curves are chained into loops.
        /// </summary>
        private const double JoinTolerance = 0.001;

        /// <summary>
        /// 查找或创建填充区域类型：已有同名类型直接返回；否则复制项目中的第一个填充区域类型并设置颜色
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="color">新类型的颜色</param>
        /// <param name="name">类型名称</param>
        /// <param name="error">失败原因</param>
        /// <returns>填充区域类型，失败为null</returns>
        public static FilledRegionType CreateFilledRegionType(Document doc, Color color, string name, out StringBuilder error)
        {
            error = new StringBuilder();
            List<FilledRegionType> types = new FilteredElementCollector(doc)
                .OfClass(typeof(FilledRegionType))
                .Cast<FilledRegionType>()
                .ToList();
            FilledRegionType regionType = types.FirstOrDefault(x => x.Name == name);
            if (regionType != null)
            {
                return regionType;
            }
            if (types.Count == 0)
            {
                error.AppendLine("项目中没有可复制的填充区域类型，无法创建：" + name);
                return null;
            }
            try
            {
                // The type is made in its own transaction unless the caller already holds one.
                if (doc.IsModifiable)
                {
                    regionType = DuplicateType(types[0], color, name);
                }
                else
                {
                    using (Transaction tran = new Transaction(doc, "创建填充区域类型"))
                    {
                        tran.Start();
                        regionType = DuplicateType(types[0], color, name);
                        tran.Commit();
                    }
                }
            }
            catch (Exception e)
            {
                error.AppendLine("创建填充区域类型失败：" + name + " " + e.Message);
                regionType = null;
            }
            return regionType;
        }

        private static FilledRegionType DuplicateType(FilledRegionType source, Color color, string name)
        {
            FilledRegionType regionType = source.Duplicate(name) as FilledRegionType;
            if (color != null)
            {
                regionType.Color = color;
            }
            return regionType;
        }

        /// <summary>
        /// 在视图中按闭合轮廓创建填充区域；曲线可无序、可反向，可组成多个闭合环
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="view">视图（平面）</param>
        /// <param name="curves">轮廓曲线</param>
        /// <param name="type">填充区域类型</param>
        /// <param name="info">提示信息（未闭合的曲线、创建失败的原因）</param>
        /// <returns>填充区域，失败为null</returns>
        public static FilledRegion CreateFilledRegion(Document doc, View view, List<Curve> curves, FilledRegionType type, out StringBuilder info)
        {
            info = new StringBuilder();
            if (type == null)
            {
                info.AppendLine("填充区域类型为空");
                return null;
            }
            if (view == null)
            {
                info.AppendLine("视图为空");
                return null;
            }
            if (curves == null || curves.Count == 0)
            {
                info.AppendLine("轮廓线为空");
                return null;
            }
            List<CurveLoop> loops = GetCurveLoops(curves, info);
            if (loops.Count == 0)
            {
                info.AppendLine("轮廓线不能组成闭合环");
                return null;
            }
            FilledRegion region = null;
            try
            {
                if (doc.IsModifiable)
                {
                    region = FilledRegion.Create(doc, type.Id, view.Id, loops);
                }
                else
                {
                    using (Transaction tran = new Transaction(doc, "创建填充区域"))
                    {
                        tran.Start();
                        region = FilledRegion.Create(doc, type.Id, view.Id, loops);
                        tran.Commit();
                    }
                }
            }
            catch (Exception e)
            {
                info.AppendLine("创建填充区域失败：" + e.Message);
                region = null;
            }
            return region;
        }

        /// <summary>
        /// Chains the curves end to end into closed loops. Curves are reversed where needed, and a
        /// line is rebuilt to start exactly where the previous curve ended. Chains that do not
        /// close are reported in info and left out.
        /// </summary>
        private static List<CurveLoop> GetCurveLoops(List<Curve> curves, StringBuilder info)
        {
            List<CurveLoop> loops = new List<CurveLoop>();
            List<Curve> rest = curves.Where(x => x != null).ToList();
            while (rest.Count > 0)
            {
                Curve first = rest[0];
                rest.RemoveAt(0);
                List<Curve> chain = new List<Curve>() { first };
                XYZ start = first.GetEndPoint(0);
                XYZ end = first.GetEndPoint(1);
                bool closed = start.DistanceTo(end) < JoinTolerance;
                while (!closed)
                {
                    int index = -1;
                    bool reversed = false;
                    for (int i = 0; i < rest.Count; i++)
                    {
                        if (rest[i].GetEndPoint(0).DistanceTo(end) < JoinTolerance)
                        {
                            index = i;
                            break;
                        }
                        if (rest[i].GetEndPoint(1).DistanceTo(end) < JoinTolerance)
                        {
                            index = i;
                            reversed = true;
                            break;
                        }
                    }
                    if (index < 0)
                    {
                        break;
                    }
                    Curve next = reversed ? rest[index].CreateReversed() : rest[index];
                    rest.RemoveAt(index);
                    if (next is Line)
                    {
                        XYZ nextEnd = next.GetEndPoint(1);
                        // The last side of a loop also ends exactly on the loop's start.
                        if (nextEnd.DistanceTo(start) < JoinTolerance)
                        {
                            nextEnd = start;
                        }
                        next = Line.CreateBound(end, nextEnd);
                    }
                    chain.Add(next);
                    end = next.GetEndPoint(1);
                    closed = end.DistanceTo(start) < JoinTolerance;
                }
                if (!closed)
                {
                    info.AppendLine("有" + chain.Count + "条曲线未闭合，已跳过");
                    continue;
                }
                try
                {
                    loops.Add(CurveLoop.Create(chain));
                }
                catch (Exception e)
                {
                    info.AppendLine("曲线环创建失败：" + e.Message);
                }
            }
            return loops;
        }
    }
}

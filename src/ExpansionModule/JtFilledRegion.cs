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
        /// 端点距离小于此值（英尺）时视为相接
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
        /// 在视图中按闭合轮廓创建填充区域；曲线按顺序首尾相接，可组成多个闭合环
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
        /// 把按顺序首尾相接的轮廓线分成闭合环，未闭合的曲线写入info并跳过
        /// </summary>
        private static List<CurveLoop> GetCurveLoops(List<Curve> curves, StringBuilder info)
        {
            List<CurveLoop> loops = new List<CurveLoop>();
            List<Curve> loop = new List<Curve>();
            foreach (Curve curve in curves)
            {
                loop.Add(curve);
                if (curve.GetEndPoint(1).DistanceTo(loop[0].GetEndPoint(0)) < JoinTolerance)
                {
                    try
                    {
                        loops.Add(CurveLoop.Create(loop));
                    }
                    catch (Exception e)
                    {
                        info.AppendLine("曲线环创建失败：" + e.Message);
                    }
                    loop = new List<Curve>();
                }
            }
            if (loop.Count > 0)
            {
                info.AppendLine("有" + loop.Count + "条曲线未闭合，已跳过");
            }
            return loops;
        }
    }
}

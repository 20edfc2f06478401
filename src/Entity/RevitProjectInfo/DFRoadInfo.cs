using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    /// <summary>
    /// 道路
    /// </summary>
    public class DFRoadInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DFRoadInfo()
        {

        }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="curveType">道路类别</param>
        /// <param name="arcRadius">道路半径</param>
        /// <param name="arcMidPoint">道路中点</param>
        /// <param name="arcCenter">道路中心</param>
        /// <param name="doubleMidPoint">道路偏移点</param>
        /// <param name="curveTessellate_1">缩小的道路曲线线性化点</param>
        /// <param name="curveTessellate_2">扩大的道路曲线线性化点</param>
        /// <param name="curveTessellate">道路曲线线性化点</param>
        public DFRoadInfo(string curveType, double arcRadius, XYZ arcMidPoint, XYZ arcCenter, List<XYZ> doubleMidPoint, List<XYZ> curveTessellate_1, List<XYZ> curveTessellate_2, List<XYZ> curveTessellate)
        {
            // The four point lists are stored by reference; CurveTessellate_1 and
            // CurveTessellate_2 hold the shrunk and enlarged tessellations, kept apart from the
            // plain one.
            CurveType = curveType;
            ArcRadius = arcRadius;
            ArcMidPoint = arcMidPoint;
            ArcCenter = arcCenter;
            DoubleMidPoint = doubleMidPoint;
            CurveTessellate_1 = curveTessellate_1;
            CurveTessellate_2 = curveTessellate_2;
            CurveTessellate = curveTessellate;
        }
        /// <summary>
        /// 道路类别
        /// </summary>
        public string CurveType { get; set; }
        /// <summary>
        /// 道路半径
        /// </summary>
        public double ArcRadius { get; set; }
        /// <summary>
        /// 道路中点
        /// </summary>
        public XYZ ArcMidPoint { get; set; }
        /// <summary>
        /// 道路中心
        /// </summary>
        public XYZ ArcCenter { get; set; }
        /// <summary>
        /// 道路偏移点
        /// </summary>
        public List<XYZ> DoubleMidPoint { get; set; }
        /// <summary>
        /// 缩小的道路曲线线性化点
        /// </summary>
        public List<XYZ> CurveTessellate_1 { get; set; }
        /// <summary>
        /// 扩大的道路曲线线性化点
        /// </summary>
        public List<XYZ> CurveTessellate_2 { get; set; }
        /// <summary>
        /// 道路曲线线性化点
        /// </summary>
        public List<XYZ> CurveTessellate { get; set; }
    }
}

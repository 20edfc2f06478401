/*
 * Extension methods on a Revit Document that draw detail curves in a view and wrap several element
 * operations behind reflection lookups. Every public drawing method fills in a default line style
 * name, the magenta colour (255, 0, 255) and the active view when those arguments are null. Each
 * then creates curves with Doc.Create.NewDetailCurve and passes the result through SetLineColor.
 * Each curve gets its own transaction, and the list overloads nest those transactions inside a
 * TransactionGroup that Assimilate merges into one undo step. The private methods ending in 2 look
 * up a Revit API member by name and argument types at run time, then fall back to a second member
 * name or property path when the first is not found.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// Holds only static extension methods and keeps no state between calls. Each drawing method
    /// starts its own Transaction, so the caller must not already have a transaction open on the
    /// document.
    /// </summary>
    public static class JtDocument
    {
        #region 绘制直线

        /// <summary>
        /// 根据给定点，绘制指定颜色的一条直线
        /// </summary>
        /// <param name="Doc">文档</param>
        /// <param name="points">当前点的集合</param>
        /// <param name="basePoint">当基本点未空时</param>
        /// <param name="view">视图</param>
        /// <param name="lineStyleName">线的样式名称</param>
        /// <param name="color">线的颜色</param>
        public static List<DetailCurve> CreateLineByPoints(this Document Doc, List<XYZ> points, XYZ basePoint = null, View view = null, string lineStyleName = null, Color color = null)
        {
            // One entry is added per input point, in input order. An entry is null when the object
            // returned by SetLineColor is not a DetailCurve.
            List<DetailCurve> resultList = new List<DetailCurve>();
            // Each of these three defaults applies only to its own null argument; a
            // caller-supplied style name, colour or view is left untouched.
            if (lineStyleName == null)
            {
                lineStyleName = "CreateLineByPoints";
            }
            if (color == null)
            {
                color = new Color(255, 0, 255);
            }
            if (view == null)
            {
                view = Doc.ActiveView;
            }
            // The group lets every per-point transaction commit on its own while the user still
            // sees a single undo entry after Assimilate.
            using (TransactionGroup tranGroup = new TransactionGroup(Doc, "绘制点"))
            {
                tranGroup.Start();
                foreach (var p in points)
                {
                    XYZ endPoint;
                    // Without a base point, each point gets a unit segment along X, e.g. p = (2,
                    // 3, 0) gives endPoint (3, 3, 0). With a base point, every segment runs from
                    // its point to that shared base point, so the lines fan out from it.
                    if (basePoint == null)
                    {
                        endPoint = p + XYZ.BasisX;
                    }
                    else
                    {
                        endPoint = basePoint;
                    }
                    // Line.CreateBound rejects a zero-length line, so a point equal to basePoint
                    // makes the call throw inside this transaction.
                    using (Transaction tran = new Transaction(Doc, "绘制点"))
                    {
                        tran.Start();
                        // The "as" cast gives null instead of throwing when the returned element
                        // is not a DetailCurve.
                        var detail = Doc.Create.NewDetailCurve(view, Line.CreateBound(p, endPoint)).SetLineColor(Doc, lineStyleName, color) as DetailCurve;
                        resultList.Add(detail);
                        tran.Commit();
                    }
                }
                // Assimilate folds the committed transactions into one undo step named after the
                // group.
                tranGroup.Assimilate();
            }
            return resultList;
        }
        /// <summary>
        /// 根据给定点，绘制指定颜色的一条直线
        /// </summary>
        /// <param name="Doc">文档</param>
        /// <param name="p1">起始点</param>
        /// <param name="p2">结束点</param>
        /// <param name="view">视图</param>
        /// <param name="lineStyleName">线的样式名称</param>
        /// <param name="color">更改线的颜色</param>
        public static DetailCurve CreateLineByPoints(this Document Doc, XYZ p1, XYZ p2 = null, View view = null, string lineStyleName = null, Color color = null)
        {
            if (lineStyleName == null)
            {
                lineStyleName = "CreateLineByPoints";
            }
            if (color == null)
            {
                color = new Color(255, 0, 255);
            }
            if (view == null)
            {
                view = Doc.ActiveView;
            }
            DetailCurve resultDetail;
            XYZ endPoint;
            // Same endpoint rule as the list overload: a missing p2 yields a unit segment in the
            // +X direction from p1.
            if (p2 == null)
            {
                endPoint = p1 + XYZ.BasisX;
            }
            else
            {
                endPoint = p2;
            }
            using (Transaction tran = new Transaction(Doc, "绘制点"))
            {
                tran.Start();
                // The curve is created and styled in one transaction, so both changes commit or
                // fail together.
                resultDetail = Doc.Create.NewDetailCurve(view, Line.CreateBound(p1, endPoint)).SetLineColor(Doc, lineStyleName, color) as DetailCurve;
                tran.Commit();
            }
            return resultDetail;
        }
        /// <summary>
        /// 根据曲线创建一些线
        /// </summary>
        public static DetailCurve CreateCurveByLines(this Document Doc, Curve curve, View view = null, string lineStyleName = null, Color color = null)
        {
            // Stays null if the element returned by SetLineColor is not a DetailCurve.
            DetailCurve resultDetail = null;
            if (lineStyleName == null)
            {
                lineStyleName = "CreateCurveByLines";
            }
            if (color == null)
            {
                color = new Color(255, 0, 255);
            }
            if (view == null)
            {
                view = Doc.ActiveView;
            }
            using (Transaction tran = new Transaction(Doc, "线"))
            {
                tran.Start();
                // The curve is used as given, so it must be valid for a detail curve in the chosen
                // view.
                resultDetail = Doc.Create.NewDetailCurve(view, curve).SetLineColor(Doc, lineStyleName, color) as DetailCurve;
                tran.Commit();
            }
            return resultDetail;
        }
        public static List<DetailCurve> CreateCurveByLines(this Document Doc, List<Curve> curves, View view = null, string lineStyleName = null, Color color = null)
        {
            List<DetailCurve> resultList = new List<DetailCurve>();
            if (lineStyleName == null)
            {
                lineStyleName = "CreateCurveByLines";
            }
            if (color == null)
            {
                color = new Color(255, 0, 255);
            }
            if (view == null)
            {
                view = Doc.ActiveView;
            }
            using (TransactionGroup tranGroup = new TransactionGroup(Doc, "绘制线"))
            {
                tranGroup.Start();
                // An empty list still starts and assimilates the group, and returns an empty list.
                foreach (var l in curves)
                {
                    using (Transaction tran = new Transaction(Doc, "线"))
                    {
                        tran.Start();
                        resultList.Add(Doc.Create.NewDetailCurve(view, l).SetLineColor(Doc, lineStyleName, color) as DetailCurve);
                        tran.Commit();
                    }
                }
                tranGroup.Assimilate();
            }
            return resultList;
        }
        public static List<DetailLine> CreateCurveByLines(this Document Doc, List<Line> lines, View view = null, string lineStyleName = null, Color color = null)
        {
            List<DetailLine> resultList = new List<DetailLine>();
            if (lineStyleName == null)
            {
                lineStyleName = "CreateCurveByLines";
            }
            if (color == null)
            {
                color = new Color(255, 0, 255);
            }
            if (view == null)
            {
                view = Doc.ActiveView;
            }
            using (TransactionGroup tranGroup = new TransactionGroup(Doc, "绘制线"))
            {
                tranGroup.Start();
                foreach (var l in lines)
                {
                    using (Transaction tran = new Transaction(Doc, "线"))
                    {
                        tran.Start();
                        // This overload casts to DetailLine, so an entry is null whenever the
                        // created element is not a DetailLine.
                        resultList.Add(Doc.Create.NewDetailCurve(view, l).SetLineColor(Doc, lineStyleName, color) as DetailLine);
                        tran.Commit();
                    }
                }
                tranGroup.Assimilate();
            }
            return resultList;
        }
        public static List<DetailCurve> CreateCurveByLines(this Document Doc, CurveLoop curves, View view = null, string lineStyleName = null, Color color = null)
        {
            List<DetailCurve> resultList = new List<DetailCurve>();
            if (lineStyleName == null)
            {
                lineStyleName = "CreateCurveByLines";
            }
            if (color == null)
            {
                color = new Color(255, 0, 255);
            }
            if (view == null)
            {
                view = Doc.ActiveView;
            }
            using (TransactionGroup tranGroup = new TransactionGroup(Doc, "绘制线"))
            {
                tranGroup.Start();
                // Enumerating the CurveLoop yields its curves in loop order, and each becomes a
                // separate detail curve.
                foreach (var l in curves)
                {
                    using (Transaction tran = new Transaction(Doc, "线"))
                    {
                        tran.Start();
                        resultList.Add(Doc.Create.NewDetailCurve(view, l).SetLineColor(Doc, lineStyleName, color) as DetailCurve);
                        tran.Commit();
                    }
                }
                tranGroup.Assimilate();
            }
            return resultList;
        }
        /// <summary>
        /// 创建一个线
        /// </summary>
        private static Line CreateLine2(this Document doc, XYZ p1, XYZ p2, bool bound = true)
        {
            Line result = null;
            // The argument types are taken from the runtime objects, so a null point throws in
            // GetType before any lookup happens.
            var parameters = new object[] { p1, p2 };
            var types = parameters.Select(a => a.GetType()).ToArray();
            var methName = "CreateBound";
            // An unbound request looks up Line.CreateUnbound with the same two XYZ arguments
            // instead of CreateBound.
            if (!bound) methName = "CreateUnbound";
            // When the static factory exists, it is invoked with a null target because it is
            // static.
            var meth = typeof(Autodesk.Revit.DB.Line).GetMethod(methName, types);
            if (meth != null)
            {
                result = meth.Invoke(null, parameters) as Autodesk.Revit.DB.Line;
            }
            else
            {
                // The fallback adds the bound flag as a third argument, so the lookup searches for
                // NewLine(XYZ, XYZ, bool) on the application creation object.
                parameters = new object[] { p1, p2, bound };
                types = parameters.Select(a => a.GetType()).ToArray();
                // If NewLine is not found either, GetMethod returns null and the Invoke call
                // throws a NullReferenceException.
                result = doc.Application.Create.GetType().GetMethod("NewLine", types).Invoke(doc.Application.Create, parameters) as Autodesk.Revit.DB.Line;
            }
            return result;
        }

        /// <summary>
        /// 创建墙
        /// </summary>
        private static Wall CreateWall2(this Document doc, Curve curve, ElementId wallTypeId, ElementId levelId, double height, double offset, bool flip, bool structural)
        {
            Wall result = null;
            // The argument order matches the static Wall.Create overload being searched for:
            // document, curve, type id, level id, height, offset, flip, structural.
            var parameters = new object[] { doc, curve, wallTypeId, levelId, height, offset, flip, structural };
            var types = parameters.Select(a => a.GetType()).ToArray();
            var meth = typeof(Autodesk.Revit.DB.Wall).GetMethod("Create", types);
            if (meth != null)
            {
                result = meth.Invoke(null, parameters) as Autodesk.Revit.DB.Wall;
            }
            else
            {
                // The fallback resolves the ids to WallType and Level elements and drops the
                // document argument, because NewWall is looked up as an instance method on
                // doc.Create.
                parameters = new object[] { curve, doc.GetElement(wallTypeId) as WallType, doc.GetElement(levelId) as Level, height, offset, flip, structural };
                types = parameters.Select(a => a.GetType()).ToArray();
                result = doc.Create.GetType().GetMethod("NewWall", types).Invoke(doc.Create, parameters) as Autodesk.Revit.DB.Wall;
            }
            return result;
        }
        /// <summary>
        /// 创建一个弧线
        /// </summary>
        private static Autodesk.Revit.DB.Arc CreateArc2(this Document doc, XYZ p1, XYZ p2, XYZ p3)
        {
            Autodesk.Revit.DB.Arc result = null;
            var parameters = new object[] { p1, p2, p3 };
            var types = parameters.Select(a => a.GetType()).ToArray();
            var methName = "Create";
            // Looks up a static Arc.Create taking three XYZ points; its absence sends the call to
            // NewArc with the same argument types.
            var meth = typeof(Autodesk.Revit.DB.Arc).GetMethod(methName, types);
            if (meth != null)
            {
                result = meth.Invoke(null, parameters) as Autodesk.Revit.DB.Arc;
            }
            else
            {
                result = doc.Application.Create.GetType().GetMethod("NewArc", types).Invoke(doc.Application.Create, parameters) as Autodesk.Revit.DB.Arc;
            }
            return result;
        }
        #endregion


        #region 获取文档小数点
        /// <summary>
        /// 获取文档小数点
        /// </summary>
        /// <param name="doc">Autodesk Revit文档</param>
        /// <returns>表示文档小数点字符符号</returns>
        private static char GetDecimalSymbol2(this Document doc)
        {
            // Both branches overwrite this value, so the comma set here is only the starting
            // value.
            char result = ',';
            // A Document that has GetUnits reads Units.DecimalSymbol. Otherwise,
            // ProjectUnit.DecimalSymbolType is read from the document instead.
            var meth = doc.GetType().GetMethod("GetUnits");
            if (meth != null)
            {
                var units = meth.Invoke(doc, null);
                var prop = units.GetType().GetProperty("DecimalSymbol");
                var propValue = prop.GetValue(units, null);
                // The enum value is compared by name: "Comma" maps to ',' and any other name maps
                // to '.'.
                if (propValue.ToString() == "Comma") result = ','; else result = '.';
            }
            else
            {
                var projectUnit = doc.GetType().GetProperty("ProjectUnit").GetValue(doc, null);
                var prop = projectUnit.GetType().GetProperty("DecimalSymbolType");
                var propValue = prop.GetValue(projectUnit, null);
                // Same mapping for the other enum: only "DST_COMMA" gives ',' and everything else
                // gives '.'.
                if (propValue.ToString() == "DST_COMMA") result = ','; else result = '.';
            }
            return result;
        }
        #endregion

        #region 联合连接几何
        /// <summary>
        /// 取消连接几何
        /// </summary>
        private static void UnjoinGeometry2(this Document doc, Element firstElement, Element secondElement)
        {
            // Scans every type in the assembly that defines Document on each call. If no class
            // named JoinGeometryUtils is found, the method does nothing.
            var assemblyTypes = doc.GetType().Assembly.GetTypes().Where(a => a.IsClass && a.Name == "JoinGeometryUtils").ToList();
            var parameters = new object[] { doc, firstElement, secondElement };
            var types = parameters.Select(a => a.GetType()).ToArray();
            // If JoinGeometryUtils exists but has no matching UnjoinGeometry signature, meth is
            // null and Invoke throws.
            if (assemblyTypes.Count > 0)
            {
                var type = assemblyTypes[0];
                var meth = type.GetMethod("UnjoinGeometry", types);
                meth.Invoke(null, parameters);
            }
        }
        /// <summary>
        /// 使用几何连接元素
        /// </summary>
        private static void JoinGeometry2(this Document doc, Element firstElement, Element secondElement)
        {
            var assemblyTypes = doc.GetType().Assembly.GetTypes().Where(a => a.IsClass && a.Name == "JoinGeometryUtils").ToList();
            var parameters = new object[] { doc, firstElement, secondElement };
            var types = parameters.Select(a => a.GetType()).ToArray();
            if (assemblyTypes.Count > 0)
            {
                var type = assemblyTypes[0];
                var meth = type.GetMethod("JoinGeometry", types);
                meth.Invoke(null, parameters);
            }
        }
        /// <summary>
        /// 是否使用几何连接元素
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="firstElement">第一个元素</param>
        /// <param name="secondElement">第二个元素</param>
        /// <returns>True false</returns>
        private static bool IsJoined2(this Document doc, Element firstElement, Element secondElement)
        {
            var isJoined = false;
            // Returns false without checking anything when JoinGeometryUtils is absent from the
            // assembly.
            var assemblyTypes = doc.GetType().Assembly.GetTypes().Where(a => a.IsClass && a.Name == "JoinGeometryUtils").ToList();
            var parameters = new object[] { doc, firstElement, secondElement };
            var types = parameters.Select(a => a.GetType()).ToArray();
            if (assemblyTypes.Count > 0)
            {
                var type = assemblyTypes[0];
                var meth = type.GetMethod("AreElementsJoined", types);
                // AreElementsJoined returns a boxed bool, which is unboxed here; a missing method
                // makes this line throw.
                isJoined = (bool)meth.Invoke(null, parameters);
            }
            return isJoined;
        }
        /// <summary>
        /// 计算体积和区域
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="value">True或False</param>
        /// <returns>True或False</returns>
        private static bool CalculateVolumeArea2(this Document doc, bool value)
        {
            // With AreaVolumeSettings present, its ComputeVolumes property is set. Otherwise, the
            // path
            // Settings.VolumeCalculationSetting.VolumeCalculationOptions.VolumeComputationEnable
            // is used.
            var assemblyTypes = doc.GetType().Assembly.GetTypes().Where(a => a.IsClass && a.Name == "AreaVolumeSettings").ToList();
            if (assemblyTypes.Count > 0)
            {
                var type = assemblyTypes[0];
                var parameters = new object[] { doc };
                var types = parameters.Select(a => a.GetType()).ToArray();
                var meth = type.GetMethod("GetAreaVolumeSettings", types);
                var areaVolumeSettings = meth.Invoke(null, parameters);
                // The settings object is changed in place through reflection; nothing is read back
                // to confirm the change.
                areaVolumeSettings.GetType().GetProperty("ComputeVolumes").SetValue(areaVolumeSettings, value, null);
            }
            else
            {
                var volumeCalculationSetting = doc.Settings.GetType().GetProperty("VolumeCalculationSetting").GetValue(doc.Settings, null);
                var volumeCalculationOptions = volumeCalculationSetting.GetType().GetProperty("VolumeCalculationOptions").GetValue(volumeCalculationSetting, null);
                volumeCalculationOptions.GetType().GetProperty("VolumeComputationEnable").SetValue(volumeCalculationOptions, value, null);
            }
            // The input flag is returned unchanged in both branches; it is not a result read from
            // the document.
            return value;
        }
        /// <summary>
        /// 创建组
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="elementos">成员</param>
        /// <returns>组</returns>
        private static Group CreateGroup2(this Document doc, List<Element> elementos)
        {
            Group result = null;
            // The ElementSet is filled up front so the fallback branch can pass it to
            // NewGroup(ElementSet).
            ElementSet set = new ElementSet();
            foreach (var ele in elementos)
            {
                set.Insert(ele);
            }
            var ids = elementos.Select(a => a.Id).ToList();
            var obj = doc.Create;
            // The list's runtime type is List<ElementId>, so this looks for a NewGroup overload
            // taking that exact list type.
            var meth = obj.GetType().GetMethod("NewGroup", new Type[] { ids.GetType() });
            if (meth != null)
            {
                result = meth.Invoke(obj, new object[] { ids }) as Group;
            }
            else
            {
                // Used only when the id-list overload is missing; this branch passes the element
                // set built above.
                meth = obj.GetType().GetMethod("NewGroup", new Type[] { set.GetType() });
                result = meth.Invoke(obj, new object[] { set }) as Group;
            }
            return result;
        }
        /// <summary>
        /// 删除元素，部分api不支持此方法
        /// </summary>
        private static void Delete2(this Document doc, Element ele)
        {
            object obj = doc;
            // Tries Delete(Element) first. If that overload does not exist, it falls back to
            // Delete(ElementId) with the element's id.
            var meth = obj.GetType().GetMethod("Delete", new Type[] { typeof(Element) });
            if (meth != null)
            {
                meth.Invoke(obj, new object[] { ele });
            }
            else
            {
                // A null element throws here when ele.Id is read for the fallback call.
                meth = obj.GetType().GetMethod("Delete", new Type[] { typeof(ElementId) });
                meth.Invoke(obj, new object[] { ele.Id });
            }
        }
        #endregion
    }
}

/*
 * Extension helpers for Revit elements. They read an element's location point, curve or rotation,
 * and find its parameters by name or by BuiltInParameter through reflection. Other helpers pick a
 * plan view that shows an element, and collect elements that touch thin slabs extruded from its
 * vertical faces. The remaining helpers answer id, visibility and tag questions.
 * GetIntersectElement builds on GetSolid, GetViewPlan builds on IsVisble, and the id checks defer
 * to JtElementId.IsEquals. The geometry helpers catch exceptions and report them through a
 * StringBuilder out parameter instead of throwing. The private reflection helpers read the level,
 * materials, material area or volume and geometry through whichever member the element's runtime
 * type exposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtElement
    {

        /// <summary>
        /// 找到Element 定位点
        /// </summary>
        /// <returns></returns>
        public static XYZ GetPoint(this Element elem)
        {
            // Elements placed by a LocationCurve, such as walls, or with no location at all fail
            // the cast and give null.
            LocationPoint location = elem.Location as LocationPoint;
            if (location == null) return null;
            return location.Point;
        }

        /// <summary>
        /// 找到Element 定位线
        /// </summary>
        /// <returns></returns>
        public static Curve GetCurve(this Element elem)
        {
            // Point-placed elements fail this cast, so only curve-driven elements yield a curve.
            LocationCurve location = elem.Location as LocationCurve;
            if (location == null) return null;

            return location.Curve;
        }

        /// <summary>
        /// 找到Element 旋转角度
        /// </summary>
        /// <returns></returns>
        public static double GetRotation(this Element elem)
        {
            // -1 marks "no LocationPoint". Otherwise the value is LocationPoint.Rotation, an angle
            // in radians about the Z axis.
            LocationPoint location = elem.Location as LocationPoint;
            if (location == null) return -1;

            return location.Rotation;
        }

        /// <summary>
        /// 通过名称找到Element参数
        /// </summary>
        /// <returns></returns>
        public static Parameter GetParameter(this Element elem, String name)
        {
            Parameter parameter = null;
            var type = elem.GetType();
            // Looks up LookupParameter(string) on the runtime type and falls back to the
            // string-indexed get_Parameter accessor when the type has no such method.
            MethodInfo method = type.GetMethod("LookupParameter", new Type[] { typeof(string) });
            if (method == null) method = type.GetMethod("get_Parameter", new Type[] { typeof(string) });
            parameter = method.Invoke(elem, new object[] { name }) as Parameter;
            // The fallback scans every parameter, comparing the trimmed, lower-cased requested
            // name with each lower-cased definition name, and the first match wins. For example, "
            // Width " finds a parameter named "width", but parameter names themselves are not
            // trimmed.
            if (parameter==null)
            {
                List<Parameter> parameters = elem.Parameters.Cast<Parameter>().ToList();
                if (parameters.Exists(a => a.Definition.Name.ToLower() == name.Trim().ToLower()))
                    parameter = parameters.First(a => a.Definition.Name.ToLower() == name.Trim().ToLower());
            }
            return parameter;
        }
        /// <summary>
        /// 通过BuiltInParameter找到Element参数
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="builtInParameter"></param>
        /// <returns></returns>
        public static Parameter GetParameter(this Element elem, BuiltInParameter builtInParameter)
        {
            Parameter parameter = null;

            var type = elem.GetType();
            // Uses the same reflection order as the string overload, but with no name scan
            // afterwards, so a null from the invoked accessor is returned unchanged.
            MethodInfo method = type.GetMethod("LookupParameter", new Type[] { typeof(BuiltInParameter) });
            if (method == null) method = type.GetMethod("get_Parameter", new Type[] { typeof(BuiltInParameter) });
            parameter = method.Invoke(elem, new object[] { builtInParameter }) as Parameter;
            return parameter;
        }


        /// <summary>
        /// 找到Element视图
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static ViewPlan GetViewPlan(this Element elem, Document Doc, List<ViewPlan> viewPlans = null, string name = null)
        {
            // An element with a valid LevelId skips straight to the level-based search below. Only
            // elements without a level go through the owner-view, Level, MEPCurve and
            // FamilyInstance branches that follow.
            ElementId levelId = elem.LevelId;
            if (!levelId.Equals(ElementId.InvalidElementId))
            {

            }
            else
            {
                if (!elem.OwnerViewId.Equals(ElementId.InvalidElementId))
                {

                    // A view-specific element, such as an annotation, returns its owner view
                    // directly when that view is a plan. A non-plan owner view falls through to
                    // the level filter with levelId still invalid.
                    View old = Doc.GetElement(elem.OwnerViewId) as View;
                    if (old is ViewPlan)
                    {
                        ViewPlan viewPlan = old as ViewPlan;
                        return viewPlan;
                    }
                }
                else
                {
                    if (elem is Level)
                    {
                        // A Level is its own level, so its plans are the ones generated from it.
                        levelId = elem.Id;
                    }
                    else
                    {
                        if (elem is MEPCurve)
                        {
                            MEPCurve curve = elem as MEPCurve;
                            // A duct, pipe, cable tray or other MEPCurve is matched through its
                            // reference level.
                            levelId = curve.ReferenceLevel.Id;
                        }
                        else
                        {
                            if (elem is FamilyInstance)//非视图专有构件
                            {
                                // Level-less family instances are located by visibility alone:
                                // each plan, optionally narrowed by name, is tested with IsVisble.
                                // If no plan shows the instance, control continues to the level
                                // filter below.
                                if (viewPlans == null)
                                    viewPlans = Doc.GetAllViewPlan();
                                if (name != null)
                                    viewPlans = viewPlans.Where(x => x.Name.Contains(name)).ToList();
                                foreach (ViewPlan viewPlan in viewPlans)
                                {
                                    bool ifVisble = IsVisble(elem, Doc, viewPlan);
                                    if (ifVisble)
                                    {
                                        return viewPlan;
                                    }
                                }

                            }
                            else
                            {
                                // Any other level-less element, for example a spatial element
                                // without a level, gives no view.
                                return null;
                            }
                        }
                    }
                }
            }
            // A caller can pass a preloaded list to avoid collecting all plans again. name is a
            // case-sensitive substring test, so "F1" keeps "F1-Lighting".
            if (viewPlans == null)
                viewPlans = Doc.GetAllViewPlan();
            if (name != null)
                viewPlans = viewPlans.Where(x => x.Name.Contains(name)).ToList();

            // Keeps only plans generated from the resolved level.
            viewPlans = viewPlans.Where(x => x.GenLevel.Id.Equals(levelId)).ToList();
            if (viewPlans.Count == 0)
            {
                return null;
            }
            else
            {
                if (elem is Level)
                {
                    // For a Level, the first matching plan is enough and visibility is not
                    // checked.
                    return viewPlans.First();
                }
               
                // The first plan on that level in which the element is collected as visible is
                // returned, so list order decides ties.
                foreach (ViewPlan viewPlan in viewPlans)
                {
                    bool ifVisble = IsVisble(elem, Doc, viewPlan);
                    if (ifVisble)
                    {
                        return viewPlan;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// 找到与elem交错的elements
        /// </summary>
        /// <returns></returns>
        public static List<Element> GetIntersectElement(this Element elem, Document Doc, ExternalCommandData commandData, View view, Type typeof_, double tolerance, out StringBuilder cathMessage)
        {
            List<Element> resultElems = new List<Element>();
            cathMessage = new StringBuilder();
            try
            {
                //拿到装饰系统的几何实体
                Solid solid = elem.GetSolid(commandData, out StringBuilder s);
                // Without a solid there is nothing to extrude. GetSolid's messages are copied into
                // cathMessage, and null is returned.
                if (solid == null)
                {
                    cathMessage.AddLine(s);
                    return null;
                }
                List<Face> faces = solid.GetFaces();
                foreach (Face face in faces)
                {
                    // Only planar faces are extruded. A curved face gives null and is skipped.
                    PlanarFace pf = face as PlanarFace;
                    if (pf == null) continue;
                    // Horizontal faces (normal ±Z) are skipped, so only side faces are pushed
                    // outward to probe for neighbours.
                    if (pf.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ) || pf.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                    {
                        continue;
                    }
                    IList<CurveLoop> curveLoops = pf.GetEdgesAsCurveLoops();
                    // Each face's edge loops are extruded along its outward normal by tolerance,
                    // giving a thin slab in front of that face. The tolerance is measured in Revit
                    // internal units (feet).
                    Solid newsolid = GeometryCreationUtilities.CreateExtrusionGeometry(curveLoops, pf.FaceNormal, tolerance);



                    // Only elements of the requested class that are collected in the given view
                    // are tested against each slab.
                    FilteredElementCollector collector = new FilteredElementCollector(Doc, view.Id)
                        .OfClass(typeof_);
                    ElementIntersectsSolidFilter elementIntersectsSolidFilter = new ElementIntersectsSolidFilter(newsolid, false);
                    collector.WherePasses(elementIntersectsSolidFilter);
                    IList<Element> elementIntersectsSolidFilters = collector.ToElements();
                    // Results accumulate per face, so an element touching two side faces is added
                    // twice.
                    resultElems.AddRange(elementIntersectsSolidFilters);
                }
            }
            catch (Exception e)
            {
                // A failure on any face stops the loop. Elements found on earlier faces are kept
                // and still returned.
                cathMessage.AddLine(e.ExceptionMessage());
            }
            // Callers receive null rather than an empty list when nothing intersects or an error
            // left no results.
            if (resultElems.Count > 0)
            {
                return resultElems;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 找到Element几何实体
        /// </summary>
        public static Solid GetSolid(this Element elem, ExternalCommandData commandData, out StringBuilder cathMessage)
        {
            Solid solid = null;
            cathMessage = new StringBuilder();
            try
            {
                // The geometry options come from JtGeometry.SetGeometryOption and depend on the
                // running application.
                Options opt = JtGeometry.SetGeometryOption(commandData.Application.Application);
                GeometryElement geometryElement = elem.get_Geometry(opt);
                // Scans the top-level geometry and one level of instance geometry. Instance
                // geometry is read with GetInstanceGeometry, so it is already in model
                // coordinates.
                foreach (GeometryObject geometryObject in geometryElement)
                {
                    if (geometryObject is Solid)
                    {
                        Solid solid1 = geometryObject as Solid;
                        // Zero-volume solids, such as empty shells, are ignored. Each later
                        // positive-volume solid overwrites the earlier one, so with solids A then
                        // B the result is B.
                        if (solid1 != null && solid1.Volume > 0)
                        {
                            solid = solid1;
                        }
                    }
                    else if (geometryObject is GeometryInstance)
                    {
                        GeometryInstance gInstance = geometryObject as GeometryInstance;
                        if (gInstance != null)
                        {
                            GeometryElement gSymbol = gInstance.GetInstanceGeometry();
                            foreach (GeometryObject gObject in gSymbol)
                            {
                                Solid solid1 = gObject as Solid;
                                if (solid1 != null && solid1.Volume > 0)
                                {
                                    solid = solid1;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // If an exception occurs mid-scan, the solid found so far, possibly null, is still
                // returned.
                cathMessage.AddLine(e.ExceptionMessage());
            }
            return solid;
        }

        /// <summary>
        /// 通过ids找Element集合
        /// </summary>
        public static List<Element> GetElementsByIds(Document Doc, string idSring)
        {
            List<Element> eles = new List<Element>();
            // Expects integer ids separated by commas, e.g. "12,34" gives two elements. A
            // non-numeric piece makes int.Parse throw, and an id absent from the document adds a
            // null entry.
            string[] ids = idSring.Split(',');
            for (int i = 0; i < ids.Length; i++)
            {
                eles.Add(Doc.GetElement(new ElementId(int.Parse(ids[i]))));
            }
            return eles;
        }

        public static void SetColor(this ElementId elementId, Autodesk.Revit.DB.Color color, View view)
        {
            // A fresh OverrideGraphicSettings replaces any earlier override of this element in the
            // view, keeping only the projection line colour. Revit requires an open transaction
            // for SetElementOverrides.
            OverrideGraphicSettings overrideSettings = new OverrideGraphicSettings();
            overrideSettings.SetProjectionLineColor(color);
            view.SetElementOverrides(elementId, overrideSettings);
        }


        /// <summary>
        /// Element集合是否包含Element
        /// </summary>       
        public static bool IsContains<T>(this List<T> elems,T elem) where T : Element
        {
            // Membership is decided by IntegerValue equality through JtElementId.IsEquals, not by
            // object reference.
            ElementId id = elem.Id;
            foreach (Element item in elems)
            {
                if (JtElementId.IsEquals(item.Id,id))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断elementId在doc中是否有效
        /// </summary>
        public static bool IsEffective(this ElementId id, Document Doc)
        {
            bool IsEffective = true;
            Element ele=null;
            try
            {
                // Both an exception from GetElement and a null result count as not effective. Only
                // an id that resolves to an element returns true.
                ele = Doc.GetElement(id);
            }
            catch (Exception)
            {
                IsEffective = false;
            }
            if (IsEffective)
            {
                if (null == ele)
                {
                    IsEffective = false;
                }
                else
                {
                }
            }
            return IsEffective;
        }

        /// <summary>
        /// Element是视图可见构件
        /// </summary>
        public static bool IsVisble(Element elem, Document Doc, View view)//过滤视图可见构件
        {
            var type = (elem).GetType();
            // Room and Area are swapped for their SpatialElement base class, because Revit's class
            // filter does not accept those subclasses directly.
            switch (type.Name)
            {
                case "Room":
                    type = typeof(SpatialElement);
                    break;
                case "Area":
                    type = typeof(SpatialElement);
                    break;
                default:
                    break;
            }
            // A collector scoped to a view id returns only elements visible in that view, so
            // finding elem's id among them means it is shown.
            FilteredElementCollector collectorViewRoom = new FilteredElementCollector(Doc, view.Id).OfClass(type);


            foreach (Element item in collectorViewRoom.ToElements())
            {
                if (item.Id == elem.Id)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Element是否在视图下标注
        /// </summary>
        public static bool IsTaged(this Element elem, Document doc, ViewPlan viewPlan)
        {
            bool isTaged = false;

            // Only IndependentTag instances placed in this plan are examined.
            FilteredElementCollector tags = new FilteredElementCollector(doc, viewPlan.Id);

            var collector = tags.OfClass(typeof(IndependentTag)).WhereElementIsNotElementType();
            // TaggedLocalElementId refers to an element in this document, so the element counts as
            // tagged when any tag in the view points at its id.
            IEnumerable<ElementId> Ids = (from m in collector.Cast<IndependentTag>() select m.TaggedLocalElementId);//找到所有的TaggedElementId
            if (Ids.Contains(elem.Id))
                isTaged = true;

            return isTaged;
        }    

        public static Element FindElement(Document Doc, Type targetType, string targetName)
        {
            FilteredElementCollector collector = new FilteredElementCollector(Doc);
            collector.WherePasses(new ElementClassFilter(targetType));
            // The name match is exact and case-sensitive, and the first match in collector order
            // is returned.
            IEnumerable<Element> elements = collector.Where<Element>(element => element.Name.Equals(targetName));
            List<Element> results = elements.ToList<Element>();
            if (results.Count > 0)
            {
                return results[0];
            }

            return null;
        }
        /// <summary>
        /// Reads the element's level by reflection. A Level property is used when the runtime type
        /// has one, otherwise the element behind its LevelId property.
        /// </summary>
        private static Element Level2(this Element ele)
        {
            Element result = null;
            var doc = ele.Document;
            var type = (ele).GetType();
            //反射处理
            //解决 Element Level (  ){ get{return this._Level;} }
            if (type.GetProperty("Level") != null)
                result = type.GetProperty("Level").GetValue(ele, null) as Element;
            //解决 ElementId  属性
            else
                result = doc.GetElement((ElementId)type.GetProperty("LevelId").GetValue(ele, null));
            return result;
        }
        private static List<Autodesk.Revit.DB.Material> Materiais2(this Element ele)
        {
            List<Autodesk.Revit.DB.Material> materials = new List<Autodesk.Revit.DB.Material>();
            var doc = ele.Document;
            var type = (ele).GetType();
            //反射解决 ICollection<ElementId> 属性
            if (type.GetProperty("Materials") != null)
                materials = ((System.Collections.IEnumerable)type.GetProperty("Materials").GetValue(ele, null)).Cast<Autodesk.Revit.DB.Material>().ToList();
            //反射解决 获取材料 方法
            else
            {
                // Otherwise calls GetMaterialIds(false), which excludes paint materials, and
                // resolves each id in the element's document.
                MethodInfo method = type.GetMethod("GetMaterialIds", new Type[] { typeof(bool) });
                materials = (method.Invoke(ele, new object[] { false }) as ICollection<ElementId>).Select(a => doc.GetElement(a)).Cast<Autodesk.Revit.DB.Material>().ToList();
            }
            return materials;
        }

        private static double GetMaterialArea2(this Element ele, Autodesk.Revit.DB.Material m)
        {
            double result = 0;
            var type = (ele).GetType();
            // Prefers the GetMaterialArea(ElementId, bool) overload with false for non-paint area,
            // and falls back to an overload taking the Material element.
            MethodInfo method = type.GetMethod("GetMaterialArea", new Type[] { typeof(ElementId), typeof(bool) });
            if (method != null)
            {
                result = (double)method.Invoke(ele, new object[] { m.Id, false });
            }
            else
            {
                method = type.GetMethod("GetMaterialArea", new Type[] { typeof(Element) });
                result = (double)method.Invoke(ele, new object[] { m });
            }
            return result;
        }
        private static double GetMaterialVolume2(this Element ele, Autodesk.Revit.DB.Material m)
        {
            double result = 0;
            var type = (ele).GetType();

            // Prefers GetMaterialVolume(ElementId, bool) with false, and falls back to the single
            // ElementId overload.
            MethodInfo method = type.GetMethod("GetMaterialVolume", new Type[] { typeof(ElementId), typeof(bool) });
            if (method != null)
            {
                result = (double)method.Invoke(ele, new object[] { m.Id, false });
            }
            else
            {
                method = type.GetMethod("GetMaterialVolume", new Type[] { typeof(ElementId) });
                result = (double)method.Invoke(ele, new object[] { m.Id });
            }
            return result;
        }

        private static List<GeometryObject> GetGeometricObjects2(this Element ele)
        {
            List<GeometryObject> result = new List<GeometryObject>();
            // Uses default geometry options, so view-independent coarse settings apply rather than
            // a specific view.
            Options geomOptions = new Options();
            object ele3dGeometry = ele.get_Geometry(geomOptions);
            //反射解决 GeometryElement / IEnumerable<GeometryObject>
            var GeometricObjectsProperty = ele3dGeometry.GetType().GetProperty("Objects");
            if (GeometricObjectsProperty != null)
            {
                ele3dGeometry = GeometricObjectsProperty.GetValue(ele3dGeometry, null);
                var iEnumerable = ele3dGeometry as System.Collections.IEnumerable;
                foreach (var i in iEnumerable)
                {
                    result.Add((GeometryObject)i);
                }
            }
            else
            {
                var items = ele3dGeometry as IEnumerable<GeometryObject>;
                foreach (var i in items)
                {
                    result.Add(i);
                }
            }
            return result;
        }
    }
}

/*
 * Extension helpers for Revit views. They list a document's views by kind, resolve a view's
 * template, and classify section views by comparing their direction vectors with the world axes.
 * They also set a view's sketch plane and move four elevation markers, with their matching named
 * elements, to the sides of a bounding box. The private helpers read or write the template id,
 * duplicate a view and apply line overrides by finding API members by name at run time through
 * reflection. The methods share no state. SetSketchPlane and SetLevationMarkerLocation each start
 * and commit their own Transaction, so they need a document with no transaction already open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Reflection;
using ObnoRex.RevitCommon.Entity.RevitEnum;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtView
    {
        /// <summary>
        /// 获取所有能移动出图视图
        /// </summary>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<View> GetAllViews(this Document Doc)
        {
            // Two kinds of view are kept: 3D views that are not templates and can be printed, and
            // plan, ceiling, area-plan, elevation and section views. A 3D template or an
            // unprintable 3D view matches neither branch and is skipped.
            List<View> views = new List<View>();

            FilteredElementCollector viewFilterElement = new FilteredElementCollector(Doc);
            var iterator = viewFilterElement.OfClass(typeof(View)).GetElementIterator();
            iterator.Reset();
            while (iterator.MoveNext())
            {
                View3D view = iterator.Current as View3D;
                if (view != null && !view.IsTemplate && view.CanBePrinted)
                {
                    views.Add(view);
                }
                else if (view == null)
                {
                    // This branch runs only for views that are not View3D; OfClass(typeof(View))
                    // makes the cast succeed, and only the view type decides whether the view is
                    // added.
                    View v = iterator.Current as View;
                    if (v.ViewType == ViewType.FloorPlan
                        || v.ViewType == ViewType.CeilingPlan
                        || v.ViewType == ViewType.AreaPlan // 面积平面
                        || v.ViewType == ViewType.Elevation 
                        || v.ViewType == ViewType.Section
                        )
                    {
                        views.Add(v);

                    }
                }
                
            }

            return views;
        }

        /// <summary>
        /// 获取视图类型的模板
        /// </summary>
        /// <param name="view"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static View GetTempLate(this View view,Document Doc)
        {
            // VIEW_TEMPLATE holds the id of the assigned template. When that id resolves to no
            // View, for example when no template is set, the view itself is returned, so callers
            // always get a non-null view to read settings from.
            View viewType = Doc.GetElement(view.get_Parameter(BuiltInParameter.VIEW_TEMPLATE).AsElementId()) as View;

            if (viewType == null)
            {
                return view;
            }
            return viewType;
        }

        /// <summary>
        /// 获取所有的楼层平面
        /// </summary>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<ViewPlan> GetAllViewPlan(this Document Doc)
        {
            // Views whose type id has IntegerValue -1 (the invalid id) are dropped. Only
            // ViewType.FloorPlan passes, so ceiling and area plans are excluded even though they
            // are also ViewPlan.
            var plans = new FilteredElementCollector(Doc).OfClass(typeof(ViewPlan)).Cast<ViewPlan>().Where(x => x.GetTypeId().IntegerValue != -1 && x.ViewType == ViewType.FloorPlan).ToList();
            return plans;
        }

        /// <summary>
        /// 获取所有的面积平面
        /// </summary>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<ViewPlan> GetAllAreaPlans(Document Doc)
        {
            // Same filter as GetAllViewPlan but keeps ViewType.AreaPlan; this one is a plain
            // static method, not an extension.
            var plans = new FilteredElementCollector(Doc).OfClass(typeof(ViewPlan)).Cast<ViewPlan>().Where(x => x.GetTypeId().IntegerValue != -1 && x.ViewType == ViewType.AreaPlan).ToList();
            return plans;
        }

        /// <summary>
        /// 获取所有立面和剖面
        /// </summary>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<ViewSection> GetAllViewSectionElevations(Document Doc)
        {
            // Elevations and sections are both ViewSection, so the ViewType test picks the two
            // kinds out of that class; views with an invalid type id are dropped.
            var plans = new FilteredElementCollector(Doc).OfClass(typeof(ViewSection)).Cast<ViewSection>().Where(x => x.GetTypeId().IntegerValue != -1 && (x.ViewType == ViewType.Section || x.ViewType == ViewType.Elevation)).ToList();
            return plans;
        }

        /// <summary>
        /// 获取所有剖面
        /// </summary>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<ViewSection> GetAllViewSections(Document Doc)
        {
            var plans = new FilteredElementCollector(Doc).OfClass(typeof(ViewSection)).Cast<ViewSection>().Where(x => x.GetTypeId().IntegerValue != -1 && x.ViewType == ViewType.Section).ToList();
            return plans;
        }

        /// <summary>
        /// 获取所有立面视图
        /// </summary>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<ViewSection> GetAllViewElevations(Document Doc)
        {
            var plans = new FilteredElementCollector(Doc).OfClass(typeof(ViewSection)).Cast<ViewSection>().Where(x => x.GetTypeId().IntegerValue != -1 && x.ViewType == ViewType.Elevation).ToList();
            return plans;
        }

        /// <summary>
        /// 判断是否需要复制此视图
        /// </summary>
        /// <param name="view"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static bool IsNeedViewPlan(this View view, string tag)
        {
            // Case-sensitive substring test on the view name; an empty tag matches every view, and
            // a null tag makes string.Contains throw.
            if (view.Name.Contains(tag))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断是否是东立面
        /// </summary>
        /// <param name="vs"></param>
        /// <returns></returns>
        public static bool IsEast(this ViewSection vs)
        {
            // East means view direction +X, up +Z and right +Y, each compared with JtXYZ.IsEqual
            // at tolerance 0.001. All three must match, so a tilted or rotated view returns false.
            return (JtXYZ.IsEqual(vs.ViewDirection, XYZ.BasisX, 0.001) && JtXYZ.IsEqual(vs.UpDirection, XYZ.BasisZ, 0.001) && JtXYZ.IsEqual(vs.RightDirection, XYZ.BasisY, 0.001));
        }

        /// <summary>
        /// 判断是否是西立面
        /// </summary>
        /// <param name="vs"></param>
        /// <returns></returns>
        public static bool IsWest(this ViewSection vs)
        {
            // Mirror of IsEast: view direction -X, right -Y, up still +Z.
            return (JtXYZ.IsEqual(vs.ViewDirection, XYZ.BasisX.Negate(), 0.001) && JtXYZ.IsEqual(vs.UpDirection, XYZ.BasisZ, 0.001) && JtXYZ.IsEqual(vs.RightDirection, XYZ.BasisY.Negate(), 0.001));
        }

        /// <summary>
        /// 判断是否是南立面
        /// </summary>
        /// <param name="vs"></param>
        /// <returns></returns>
        public static bool IsSouth(this ViewSection vs)
        {
            // South: view direction -Y, right +X, up +Z.
            return (JtXYZ.IsEqual(vs.ViewDirection, XYZ.BasisY.Negate(), 0.001) && JtXYZ.IsEqual(vs.UpDirection, XYZ.BasisZ, 0.001) && JtXYZ.IsEqual(vs.RightDirection, XYZ.BasisX, 0.001));
        }

        /// <summary>
        /// 判断是否是北立面
        /// </summary>
        /// <param name="vs"></param>
        /// <returns></returns>
        public static bool IsNorth(this ViewSection vs)
        {
            // North: view direction +Y, right -X, up +Z.
            return (JtXYZ.IsEqual(vs.ViewDirection, XYZ.BasisY, 0.001) && JtXYZ.IsEqual(vs.UpDirection, XYZ.BasisZ, 0.001) && JtXYZ.IsEqual(vs.RightDirection, XYZ.BasisX.Negate(), 0.001));
        }

        /// <summary>
        /// Tests East, West, South, North in that order and returns the first match. The four
        /// required view directions differ, so at most one test can pass. A section at any other
        /// angle returns FacadeDirectionType.Null.
        /// </summary>
        public static FacadeDirectionType IsFaced(this ViewSection vs)
        {
            if(IsEast(vs))
            {
                return FacadeDirectionType.East;
            }
            else if (IsWest(vs))
            {
                return FacadeDirectionType.West;
            }
            else if (IsSouth(vs))
            {
                return FacadeDirectionType.South;
            }
            else if (IsNorth(vs))
            {
                return FacadeDirectionType.North;
            }
            return FacadeDirectionType.Null;
        }

        /// <summary>
        /// 设置当前视图的工作平面
        /// </summary>
        /// <param name="view"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static bool SetSketchPlane(this View view, Document Doc, out StringBuilder cathMessage)
        {
            // The builder is created before the try, so the out parameter is non-null on both the
            // true and the false return.
            cathMessage = new StringBuilder();
            try
            {
                // The default plane passes through the view origin and is spanned by the view's
                // right and up directions.
                Plane plane = Plane.CreateByOriginAndBasis(view.Origin, view.RightDirection, view.UpDirection);

                // For section views the plane is rebuilt from the view direction as normal through
                // the same origin.
                if (view is ViewSection && view.ViewType == ViewType.Section)
                {
                    plane = Plane.CreateByNormalAndOrigin(view.ViewDirection, view.Origin);
                }

                // The transaction is opened here, so starting it while another transaction is
                // active throws. The catch below turns that, or any failure of SketchPlane.Create,
                // into a false return with the message appended.
                using (Transaction trans = new Transaction(Doc, "设置工作平面"))
                {
                    trans.Start();
                    view.SketchPlane = SketchPlane.Create(Doc, plane);
                    trans.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                cathMessage.AddLine(JtException.ExceptionMessage(ex));
                return false;
            }
        }

        /// <summary>
        /// 根据标记下的视图，红线设计功能：移动项目内标记
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="viewPlan">调整标记的视图</param>
        /// <param name="boundingBoxXYZ">红线体量</param>
        /// <param name="importInstance">红线参照体量</param>
        public static bool SetLevationMarkerLocation(Document Doc, ViewPlan viewPlan, BoundingBoxXYZ boundingBoxXYZ=null, ImportInstance importInstance = null)
        {
            // With neither box nor import given there is no target, so the method returns false
            // before touching the model. When both are given, the import instance's box in
            // viewPlan replaces the passed box.
            if (boundingBoxXYZ == null && importInstance == null)
                return false;
            if (importInstance != null)
                boundingBoxXYZ = importInstance.get_BoundingBox(viewPlan);
            List<ElevationMarker> markers = new FilteredElementCollector(Doc, viewPlan.Id).OfClass(typeof(ElevationMarker)).Cast<ElevationMarker>().ToList();

            ElevationMarker markerEast = null;
            ElevationMarker markerWest = null;
            ElevationMarker markerSouth = null;
            ElevationMarker markerNorth = null;
            // Each of these finds the first non-type element in viewPlan whose name contains the
            // character for east, south, west or north. First() throws InvalidOperationException
            // when none exists; this happens before the transaction, so nothing is changed.
            var et = new FilteredElementCollector(Doc, viewPlan.Id).WhereElementIsNotElementType().Where(x => x.Name.Contains("东")).First();
            var es = new FilteredElementCollector(Doc, viewPlan.Id).WhereElementIsNotElementType().Where(x => x.Name.Contains("南")).First();
            var ew = new FilteredElementCollector(Doc, viewPlan.Id).WhereElementIsNotElementType().Where(x => x.Name.Contains("西")).First();
            var en = new FilteredElementCollector(Doc, viewPlan.Id).WhereElementIsNotElementType().Where(x => x.Name.Contains("北")).First();
            // A marker is classed by the first of view indexes 0, 2, 1, 3 that hosts a view: 0
            // east, 2 west, 1 south, 3 north. A marker hosting views at several indexes takes only
            // the first class. A later marker of the same class replaces an earlier one, and a
            // marker with no views is ignored.
            markers.ForEach(f =>
            {
                if (f.GetViewId(0) != ElementId.InvalidElementId)
                {
                    markerEast = f;
                }
                else if (f.GetViewId(2) != ElementId.InvalidElementId)
                {
                    markerWest = f;
                }
                else if (f.GetViewId(1) != ElementId.InvalidElementId)
                {
                    markerSouth = f;
                }
                else if (f.GetViewId(3) != ElementId.InvalidElementId)
                {
                    markerNorth = f;
                }
            });
            // All four directions need a marker, otherwise the method returns false without
            // opening a transaction.
            if (markerEast == null || markerWest == null || markerSouth == null || markerNorth == null)
                return false;
            using (Transaction trans = new Transaction(Doc, "调整立面"))
            {
                trans.Start();
                // x and y are the centre of the target box in plan. Each marker goes to the middle
                // of one side at the box's top Z. Example: box Min (0,0,0), Max (100,40,10) gives
                // x 50, y 20; east goes to (100,20,10), west (0,20,10), south (50,0,10), north
                // (50,40,10).
                var x= (boundingBoxXYZ.Max.X + boundingBoxXYZ.Min.X) / 2;
                var y = (boundingBoxXYZ.Max.Y + boundingBoxXYZ.Min.Y) / 2;
                // The marker's current position is the centre of its box in viewPlan,
                // raised to that box's top Z.
                BoundingBoxXYZ boundingBox = markerEast.get_BoundingBox(viewPlan);
                XYZ oldPoint = (boundingBox.Max + boundingBox.Min) / 2;
                oldPoint = new XYZ(oldPoint.X, oldPoint.Y, boundingBox.Max.Z);
                XYZ newPoint = new XYZ(boundingBoxXYZ.Max.X, y, boundingBoxXYZ.Max.Z);
                // The same vector moves the marker and its named element, so they keep their
                // relative offset. Example: an east marker centred at (30,20) with box top Z 5
                // moves by (70,0,5) to reach (100,20,10).
                ElementTransformUtils.MoveElement(Doc, markerEast.Id, newPoint - oldPoint);
                ElementTransformUtils.MoveElement(Doc, et.Id, newPoint - oldPoint);

                boundingBox = markerWest.get_BoundingBox(viewPlan);
                oldPoint = (boundingBox.Max + boundingBox.Min) / 2;
                oldPoint = new XYZ(oldPoint.X, oldPoint.Y, boundingBox.Max.Z);
                newPoint = new XYZ(boundingBoxXYZ.Min.X, y, boundingBoxXYZ.Max.Z);
                ElementTransformUtils.MoveElement(Doc, markerWest.Id, newPoint - oldPoint);
                ElementTransformUtils.MoveElement(Doc, ew.Id, newPoint - oldPoint);

                boundingBox = markerSouth.get_BoundingBox(viewPlan);
                oldPoint = (boundingBox.Max + boundingBox.Min) / 2;
                oldPoint = new XYZ(oldPoint.X, oldPoint.Y, boundingBox.Max.Z);
                newPoint = new XYZ(x, boundingBoxXYZ.Min.Y, boundingBoxXYZ.Max.Z);
                ElementTransformUtils.MoveElement(Doc, markerSouth.Id, newPoint - oldPoint);
                ElementTransformUtils.MoveElement(Doc, es.Id, newPoint - oldPoint);

                boundingBox = markerNorth.get_BoundingBox(viewPlan);
                oldPoint = (boundingBox.Max + boundingBox.Min) / 2;
                oldPoint = new XYZ(oldPoint.X, oldPoint.Y, boundingBox.Max.Z);
                newPoint = new XYZ(x, boundingBoxXYZ.Max.Y, boundingBoxXYZ.Max.Z);
                ElementTransformUtils.MoveElement(Doc, markerNorth.Id, newPoint - oldPoint);
                ElementTransformUtils.MoveElement(Doc, en.Id, newPoint - oldPoint);

                // If any move throws before this commit, disposing the transaction at the end of
                // the using block rolls back every move made so far.
                trans.Commit();
            }
            return true;
        }

        /// <summary>
        /// 获取视图样板ID
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        private static ElementId GetViewTemplateId2(this ViewPlan view)
        {
            // The property is found on the runtime type by name. When it is absent the method
            // returns null, which callers cannot tell apart from a null value.
            ElementId ViewTemplate = null;
            var vp = view.GetType().GetProperty("ViewTemplateId");
            if (vp != null)
            {
                ViewTemplate = vp.GetValue(view, null) as ElementId;
            }
            return ViewTemplate;
        }

        /// <summary>
        /// 设置视图样板
        /// </summary>
        /// <param name="view"></param>
        /// <param name="id"></param>
        private static void SetViewTemplateId2(this ViewPlan view, ElementId id)
        {
            // If the runtime type has no ViewTemplateId property, nothing is set and no error is
            // raised.
            var vp = view.GetType().GetProperty("ViewTemplateId");
            if (vp != null)
            {
                vp.SetValue(view, id, null);
            }
        }

        /// <summary>
        /// 复制视图
        /// </summary>
        /// <returns></returns>
        private static ElementId Duplicate2(this View view)
        {
            ElementId MyCopy = null;
            Document Doc = view.Document;
            // Finds an enum named ViewDuplicateOption in the assembly that defines Document, then
            // looks up a Duplicate overload that takes that enum. If either is missing, null is
            // returned and nothing is duplicated.
            var eList = Doc.GetType().Assembly.GetTypes().Where(a => a.IsEnum && a.Name == "ViewDuplicateOption").ToList();

            if (eList.Count > 0)
            {
                var type = eList[0];
                var myView3D = view;
                MethodInfo getter = view.GetType().GetMethod("Duplicate", new Type[] { type });
                if (getter != null)
                {
                    // The option is passed as the boxed int 2, not as a typed enum value; the id
                    // of the new view is returned.
                    MyCopy = getter.Invoke(myView3D, new object[] { 2 }) as ElementId;
                }
            }
            return MyCopy;
        }

        /// <summary>
        /// 设置视图替换
        /// </summary>
        /// <param name="view"></param>
        /// <param name="ids"></param>
        /// <param name="cor"></param>
        /// <param name="espessura"></param>
        private static void SetOverlayView2(this View view, List<ElementId> ids, Autodesk.Revit.DB.Color cor = null, int espessura = -1)
        {
            Document Doc = view.Document;
            // When the API assembly defines OverrideGraphicSettings, an instance is built and
            // given the colour and line weight, then applied to each id through
            // SetElementOverrides. Otherwise the else branch uses the older per-collection
            // setters.
            var elementTypeDto = Doc.GetType().Assembly.GetTypes().Where(a => a.IsClass && a.Name == "OverrideGraphicSettings").ToList();
            if (elementTypeDto.Count > 0)
            {
                var type = elementTypeDto[0];

                ConstructorInfo cons = type.GetConstructor(new Type[] { });
                cons.Invoke(new object[] { });

                var ogs = cons.Invoke(new object[] { });

                // The overload is chosen from cor's runtime type, so cor must be non-null here;
                // with the default null argument, GetType throws NullReferenceException.
                var getter = ogs.GetType().GetMethod("SetProjectionLineColor", new Type[] { cor.GetType() });

                getter.Invoke(ogs, new object[] { cor });

                getter = ogs.GetType().GetMethod("SetProjectionLineWeight", new Type[] { espessura.GetType() });
                getter.Invoke(ogs, new object[] { espessura });


                getter = view.GetType().GetMethod("SetElementOverrides", new Type[] { typeof(ElementId), ogs.GetType() });
                // One shared settings object is applied to every id, so all listed elements get
                // the same colour and weight; an empty list changes nothing.
                foreach (ElementId id in ids)
                {
                    getter.Invoke(view, new object[] { id, ogs });
                }
            }
            else
            {
                // These setters take the whole id collection at once. If a name is not found,
                // GetMethod returns null and the following Invoke throws.
                MethodInfo getter = view.GetType().GetMethod("set_ProjColorOverrideByElement", new Type[] { typeof(ICollection<ElementId>), typeof(Autodesk.Revit.DB.Color) });
                getter.Invoke(view, new object[] { ids, cor });

                getter = view.GetType().GetMethod("set_ProjLineWeightOverrideByElement", new Type[] { typeof(ICollection<ElementId>), typeof(int) });
                getter.Invoke(view, new object[] { ids, espessura });
            }
        }

    }
}

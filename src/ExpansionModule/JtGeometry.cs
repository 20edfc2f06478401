/*
 * Revit geometry helpers: one builds extraction Options with references at fine detail, the other
 * copies a solid's faces into a list.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 几何扩展类
    /// </summary>
    public static class JtGeometry
    {
        /// <summary>
        /// 设置GeometryOption
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public static Options SetGeometryOption(Application app)
        {
            var opt = app.Create.NewGeometryOptions();
            // With ComputeReferences set, extracted geometry carries References back to the
            // element.
            opt.ComputeReferences = true;
            opt.DetailLevel = ViewDetailLevel.Fine;
            return opt;
        }
        /// <summary>
        /// 获取所有面
        /// </summary>
        /// <param name="solid"></param>
        /// <returns></returns>
        public static List<Face> GetFaces(this Solid solid)
        {
            var lfaces = new List<Face>();
            foreach (Face f in solid.Faces)
            {
                lfaces.Add(f);
            }
            // A solid without faces yields null rather than an empty list, so callers must check
            // for null.
            if (lfaces.Count>0)
            {
                return lfaces;
            }
            else
            {
                return null;
            }
        }
    }

    
}

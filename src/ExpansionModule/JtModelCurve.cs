/*
 * Reports whether a list of model curves holds an element whose id equals the given curve's id. It
 * scans the list in order and stops at the first match; geometry is never compared.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 模型线几何操作类
    /// </summary>
    public static class JtModelCurve
    {
        /// <summary>
        /// 返回一条模型线是否与一组模型线重合，不重合返回false
        /// </summary>
        /// <param name="modelCurves"></param>
        /// <param name="modelCurve"></param>
        /// <returns></returns>
        public static bool IsContains(this List<ModelCurve> modelCurves, ModelCurve modelCurve)
        {
            foreach (ModelCurve temp in modelCurves)
            {
                if (JtElementId.IsEquals(temp.Id, modelCurve.Id))
                {
                    return true;
                }
            }
            return false;
        }
    }
}

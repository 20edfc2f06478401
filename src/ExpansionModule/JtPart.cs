/*
 * Finds the element a Part was divided from by reflection, choosing between two API shapes at run
 * time.
 */
using Autodesk.Revit.DB;
using System.Linq;
using System.Reflection;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 构件分割类
    /// </summary>
    public static class JtPart
    {
        #region 获取构件源

        /// <summary>
        /// 获取构件源
        /// </summary>
        /// <param name="part"></param>
        /// <returns></returns>
        private static ElementId GetSource2(this Part part)
        {
            ElementId divElementId = null;
            // Uses the OriginalDividedElementId property when the Part type has one. Otherwise it
            // calls GetSourceElementIds, takes the first entry and reads its HostElementId. First
            // throws on an empty result, and a value that is not an ElementId comes back null.
            PropertyInfo info = part.GetType().GetProperty("OriginalDividedElementId");
            if (info != null)
                divElementId = info.GetValue(part, null) as ElementId;
            else
            {
                var method = part.GetType().GetMethod("GetSourceElementIds");
                object obj = method.Invoke(part, null);
                obj = ((System.Collections.IEnumerable)obj).Cast<object>().First();
                info = obj.GetType().GetProperty("HostElementId");
                divElementId = info.GetValue(obj, null) as ElementId;
            }
            return divElementId;
        }
        #endregion

    }
}

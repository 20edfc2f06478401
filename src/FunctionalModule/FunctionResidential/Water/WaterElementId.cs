using System;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water
{
    public static class WaterElementId
    {
        /// <summary>
        /// 判断元素的ID是否存在于文档中
        /// </summary>
        /// <param name="element">元素</param>
        /// <param name="Doc">文档</param>
        /// <returns>是：true，否：false</returns>
        public static bool IsValid(this Element element, Document Doc)
        {
            // Any exception, including one from a null element, is reported as false.
            try
            {
                ElementId id = element.Id;
                // False for a null id, an invalid id, or an id the document cannot resolve.
                if (id == null || id == ElementId.InvalidElementId || (id != null && Doc.GetElement(id) == null))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}

/*
 * ElementId checks: two compare only against the invalid sentinel, while IsValidById also requires
 * the id to resolve to an element in a given document.
 */
using System;
using System.Windows;

using Autodesk.Revit.DB;


namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtElementIdExtensionMethods
    {
        /// <summary>
        /// Compares only with InvalidElementId, so the id of a deleted element still passes
        /// IsValid.
        /// </summary>
        public static bool IsInvalid(this ElementId id)
        {
            return ElementId.InvalidElementId == id;
        }

        public static bool IsValid(this ElementId id)
        {
            return !id.IsInvalid();
        }
        /// <summary>
        /// 判断ElementId是否有效
        /// </summary>
        /// <param name="id"></param>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static bool IsValidById(this ElementId id, Document Doc)
        {
            // Starts valid; an exception from GetElement or a null result turns it false.
            bool isVaild = true;
            Element ele = null;
            try
            {
                ele = Doc.GetElement(id);
            }
            catch (Exception)
            {
                isVaild = false;
            }
            if (isVaild)
            {
                if (ele == null)
                {
                    isVaild = false;
                }
            }
            return isVaild;
        }
    }
}

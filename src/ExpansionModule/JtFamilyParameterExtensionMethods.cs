using System.Reflection;
using Autodesk.Revit.DB;
using System;
namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtFamilyParameterExtensionMethods
    {
        /// <summary>
        /// Return an indication of whether this family
        /// parameter is defined as shared or not.
        /// 
        /// Requires Reflection for access to the private
        /// Revit API method FamilyParameter.getParameter.
        /// </summary>
        public static bool IsShared( this FamilyParameter familyParameter )
        {


            // The non-public method is found by name. If it is absent, this throws
            // InvalidOperationException before any call.
            var p = familyParameter.GetType().GetMethod( "getParameter",
              BindingFlags.NonPublic | BindingFlags.Instance );


            if( null == p )
            {
                throw new InvalidOperationException(
                  "Could not find getParameter method" );
            }


            // The result is cast with as, so a non-Parameter return is null.
            var got_parameter = p.Invoke( familyParameter, new object[] { }
            ) as Autodesk.Revit.DB.Parameter;

            return got_parameter.IsShared;
        }
    }
}

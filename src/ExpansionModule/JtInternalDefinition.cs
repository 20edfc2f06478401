using Autodesk.Revit.DB;
using System.Reflection;
using System.Linq;
namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtInternalDefinition
    {
        /// <summary>
        /// There is no way to get or set the allow vary between
        /// groups property directly through the API at the 2009 level,
        /// so the method "SetAllowVaryBetweenGroups" is looked up
        /// and invoked by late binding if it exists.
        /// </summary>
        /// <param name="def"></param>
        /// <param name="doc"></param>
        static void VaryGroup2(this InternalDefinition def, Document doc)
        {
            // Argument types come from the runtime types of the values. If no public instance
            // method matches by name and types, nothing happens.
            var args = new object[] { doc, true };
            var types = args
              .Select(a => a.GetType())
              .ToArray();

            var aVarMethod =
              def.GetType().GetMethod(
                "SetAllowVaryBetweenGroups",
                types);

            if (aVarMethod != null)
            {
                aVarMethod.Invoke(def, args);
            }
        }
    }

}

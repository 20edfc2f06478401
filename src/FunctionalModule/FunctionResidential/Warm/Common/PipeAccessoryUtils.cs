/*
 * Reads a family instance's diameter as twice the Radius of the first connector enumerated from
 * its MEP model's connector manager. It returns 0 when the connector set is empty, and the value
 * is in Revit's internal feet.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;

using System.Windows;

using UIFramework;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public static class PipeAccessoryUtils
    {
        // 第一个连接件的直径
        public static double GetDiameter(this FamilyInstance instance)
        {
            double angle = 0;

            // Only the first connector in enumeration order is read, and the loop breaks after it.
            foreach (Connector connector in instance.MEPModel.ConnectorManager.Connectors)
            {
                angle = connector.Radius * 2;
                break;
            }
            return angle;
        }
    }
}

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.Hook;
using System.Windows.Forms;
using Image = System.Drawing.Image;

namespace ObnoRex.RevitCommon.Hook
{
    [Transaction(TransactionMode.Manual)]
    public class MouseHookTest : IExternalCommand
    {
        Result IExternalCommand.Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The monitor is registered once, and later runs reuse the same instance.
            if (ElementMonitor.Instance == null)
            {
                ElementMonitor.Register(commandData.Application);
            }
            // Every run adds one more handler, so after running the command n times each
            // double-click shows the id n times.
            ElementMonitor.Instance.DoubleClickElement += OnRaiseDoubleClickElement;
            
            return Result.Succeeded;
        }

        /// <summary>
        /// Returns 0 when no element was hit and 1 after the id has been shown.
        /// </summary>
        private int OnRaiseDoubleClickElement(object sender, DoubleClickElementEventArgs e)
        {
            if (e.Element == null)
                return 0;
            MessageBox.Show(string.Format("双击击元素Id： {0}", e.Element.Id));
            return 1;
        }
    }
}

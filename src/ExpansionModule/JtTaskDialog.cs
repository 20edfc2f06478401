/*
 * Wraps TaskDialog.Show with fixed captions, one for both ShowDebug overloads and another for
 * Show; the extension forms ignore the instance they are called on.
 */
using Autodesk.Revit.UI;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtTaskDialog
    {
        public static void ShowDebug(this TaskDialog taskDialog,string text)
        {
            TaskDialog.Show("调试信息", text);
        }

        public static void Show(this TaskDialog taskDialog, string text)
        {
            TaskDialog.Show("蓝桥提示", text);
        }

        public static void ShowDebug(string text)
        {
            TaskDialog.Show("调试信息", text);
        }
    }
}

/*
 * A Revit external event handler whose constructors pass an optional Document and BimTempData to
 * ExternalEventHandlerBase.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Document = Autodesk.Revit.DB.Document;

namespace ObnoRex.RevitCommon.ExternalEventHelper
{
    /// <summary>
    /// 用户事件
    /// </summary>
    public class ExternalEventUtil : ExternalEventHandlerBase
    {
        public ExternalEventUtil()
        {

        }

        public ExternalEventUtil(Document doc) : base(doc)
        {

        }

        public ExternalEventUtil(Document doc, BimTempData tempData) : base(doc, tempData)
        {

        }

        /// <summary>
        /// UiApp comes from the base class. Execute returns at once when no document is active, and
        /// otherwise reads the active document.
        /// </summary>
        public override void Execute()
        {
            UIDocument uiDoc = UiApp.ActiveUIDocument;
            if (uiDoc is null)
            {
                return;
            }

            Document doc = uiDoc.Document;
        }
    }
}

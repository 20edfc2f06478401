/*
 * External event handler built on ExternalEventHandlerBase; it can be constructed empty or with a
 * document and BimTempData handed to the base.
 */
using ObnoRex.RevitCommon.ExternalEventHelper;
using ObnoRex.RevitCommon.ExpansionModule;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public class ExternalEventCommon : ExternalEventHandlerBase
    {
        public ExternalEventCommon()
        { }

        public ExternalEventCommon(Document doc, BimTempData tempData)
            : base(doc, tempData)
        {
        }

        public override void Execute()
        {
            UIDocument uidoc = UiApp.ActiveUIDocument;
            // With no active UI document, such as when no project is open, Execute returns without
            // doing anything.
            if (uidoc == null)
            {
                return;
            }
            Document doc = uidoc.Document;
        }
    }
}

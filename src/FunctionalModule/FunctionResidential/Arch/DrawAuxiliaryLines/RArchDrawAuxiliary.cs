/*
 * Captures the model lines a user draws and can delete them later. Drawing posts Revit's Model
 * Line command, which runs after the current external command returns, and subscribes to
 * DocumentChanged; the handler collects each added ModelCurve. GetDrawing then unsubscribes and
 * hands over the collected list, and ClearDrawing deletes a given set in one transaction. State
 * lives in static fields, so Drawing must run before the other two, and all instances share one
 * list.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObnoRex.RevitCommon.ExpansionModule;
using Autodesk.Revit.DB.Architecture;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.DrawAuxiliaryLines
{
    public class RArchDrawAuxiliary
    {
        /// <summary>
        /// 测试
        /// </summary>
        /// <param name="commandData"></param>
        public RArchDrawAuxiliary(ExternalCommandData commandData)
        {
            CommandData = commandData;
        }

        /// <summary>
        /// 绘制辅助线
        /// </summary>
        public void Drawing()
        {
            UIApp = CommandData.Application;
            UIDocument UIdoc = UIApp.ActiveUIDocument;
            Doc = UIdoc.Document;

            RevitCommandId commandId = RevitCommandId.LookupPostableCommandId(PostableCommand.ModelLine);
            UIApp.PostCommand(commandId);
            UIApp.Application.DocumentChanged += new EventHandler<DocumentChangedEventArgs>(App_DocumentChanged);         
        }
        /// <summary>
        /// 获取绘制内容
        /// </summary>
        /// <returns></returns>
        public List<Element> GetDrawing()
        {
            // Removal matches only a handler bound to this same instance, so GetDrawing must be
            // called on the object that called Drawing.
            UIApp.Application.DocumentChanged -= new EventHandler<DocumentChangedEventArgs>(App_DocumentChanged);
            // The caller gets the old list, and collection starts over with an empty one.
            var core = modelCurve_List;
            modelCurve_List = new List<Element>();
            modelCurve_List.Clear();
            return core;
        }
        /// <summary>
        /// 删除获取的绘制内容
        /// </summary>
        public bool ClearDrawing(List<Element> elements,out StringBuilder cathMewessage)
        {
            // Doc comes from the last Drawing call. Any exception, including a failed delete,
            // rolls the transaction back, returns false and records the message.
            var isClear = true;
            cathMewessage = new StringBuilder();
            try
            {
                using (Transaction tr = new Transaction(Doc, "删除"))
                {
                    tr.Start();
                    Doc.Delete(elements.Select(x=>x.Id).ToList());
                    tr.Commit();
                }
            }
            catch (Exception ee)
            {
                isClear = false;
                cathMewessage.AddLine(ee.ExceptionMessage());
            }
            return isClear;
        }

        /// <summary>
        /// Only newly added elements that are ModelCurve (what the posted command draws) are kept.
        /// Other additions made during the session are ignored.
        /// </summary>
        private void App_DocumentChanged(object sender, DocumentChangedEventArgs e)
        {
            ICollection<ElementId> eles = e.GetAddedElementIds();
            foreach (ElementId id in eles)
            {
                // Ids are resolved in the Doc stored by Drawing, not in the document raising the
                // event.
                var mdcv = Doc.GetElement(id) as ModelCurve;
                if (mdcv != null)
                    modelCurve_List.Add(mdcv);
            }
        }
        static ExternalCommandData CommandData;
        static Document Doc;
        static UIApplication UIApp;
        static List<Element> modelCurve_List = new List<Element>();
    }
}

/*
 * Copies groups of elements within their own view and reports failures per group. Each ModelInfo
 * is copied in its own transaction inside one transaction group. The group is assimilated at the
 * end, so the whole run is a single undo step. A group that throws is rolled back, logged and
 * skipped, and the method returns false if any group failed.
 */
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.CopyElement.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.CopyElement
{
    public static class RArchCopyElementUtil
    {

        /// <summary>
        /// 指定视图中实体元素复制
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="waterModelEntities"></param>
        /// <param name="cathcopyElement"></param>
        /// <param name="userMessage"></param>
        /// <returns></returns>
        public static bool CopyElements(Document Doc, List<ModelInfo> waterModelEntities, out StringBuilder cathcopyElement, out StringBuilder userMessage)
        {

            bool isCreateElectrical = true;
            cathcopyElement = new StringBuilder();
            userMessage = new StringBuilder();   
            List<ElementId> copyEleList = new List<ElementId>();

            using (TransactionGroup transGroup = new TransactionGroup(Doc, "复制"))
            {
                transGroup.Start();

                
                foreach (var electricalElement in waterModelEntities)
                {

                    //单条线中复制数据
                    try
                    {
                        using (Transaction ert = new Transaction(Doc, "复制新元素"))
                        {
                            ert.Start();
                            ert.HandleError();
                            // Finds the target view by matching integer id against all views, so
                            // source and target are the same view; First throws if none matches,
                            // which the catch handles.
                            var view = Doc.GetAllViews().Where(x => x.Id.IntegerValue == electricalElement.View.Id.IntegerValue).ToList().First();
                            // Every element in the group is moved by the first entry's transform;
                            // an empty ElcEntities list makes First throw.
                            copyEleList=ElementTransformUtils.CopyElements(electricalElement.View, electricalElement.ElcEntities.Select(x=>x.ElementId).ToList(),view, electricalElement.ElcEntities.First().InsTransform, null).ToList();
                            ert.Commit();
                        }
                    }
                    catch (Exception ee)
                    {
                        // One failed group does not stop the rest.
                        isCreateElectrical = false;
                        cathcopyElement.AddLine(ee.ExceptionMessage());
                        userMessage.AddLine(electricalElement.View.Name + "构件复制失败。");
                    }

                }
                transGroup.Assimilate();
            }      
            return isCreateElectrical;
        }
    }
}

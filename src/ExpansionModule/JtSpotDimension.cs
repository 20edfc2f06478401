/*
 * Styles spot elevation dimensions in a Revit document. SetDFSpotDimensionStyle changes the type
 * of an existing spot and also colours that spot's projection lines in one view, all inside a
 * single transaction. DFSpotDimension returns a spot dimension type whose name contains a
 * generated name. If none exists, it duplicates the first type whose name contains "高程" and sets
 * its arrowhead, font, symbol position, colour and text size. Failures are written to cathMessage
 * and null is returned.
 */
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtSpotDimension
    {
        /// <summary>
        /// 图纸绘制选择高层点属性
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="spot"></param>
        /// <param name="view"></param>
        public static void SetDFSpotDimensionStyle(Document Doc, SpotDimension spot, View view)
        {
            var type = Doc.GetElement(spot.GetTypeId()) as SpotDimensionType;
            using (Transaction t = new Transaction(Doc, "修改"))
            {
                t.Start();
                // Revit stores lengths in feet, so the 2.5 mm text height is converted before
                // being set.
                type.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(JtUnitConversion.MmToFoot(2.5));
                type.get_Parameter(BuiltInParameter.TEXT_FONT).Set("RomanD");
                type.get_Parameter(BuiltInParameter.LINE_COLOR).Set(0X00FF00);/// 颜色格式为BGR  --16进制
                // These type parameter changes apply to every spot that uses this type, not just
                // the one passed in.
                type.get_Parameter(BuiltInParameter.LINE_PEN_WIDTH).Set(0.7);

                // The view's existing overrides for this spot are read first, so that only the
                // projection line colour changes and other overrides are kept.
                OverrideGraphicSettings diwenOverridegs = view.GetElementOverrides(spot.Id);
                diwenOverridegs.SetProjectionLineColor(new Color(0, 255, 0));
                // This override affects only this spot in this one view.
                view.SetElementOverrides(spot.Id, diwenOverridegs);
                t.Commit();
            }
        }

        /// <summary>
        /// 建立正负零字体类型
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="cathMessage"></param>
        /// <param name="symbol"></param>
        /// <param name="fontSizeType"></param>
        /// <param name="fontType"></param>
        /// <returns></returns>
        public static SpotDimensionType DFSpotDimension(Document Doc, out StringBuilder cathMessage, FamilySymbol symbol, double fontSizeType = 2.5, FontType fontType = FontType.RomanS)
        {
            SpotDimensionType spotDTyep = null;
            cathMessage = new StringBuilder();
            try
            {
                // The name combines the size and the enum remark; for example, a size of 2.5 gives
                // "DF_高程点 - 2.5mm " followed by the remark of fontType.
                string dTypeName = string.Format("DF_高程点 - {0}mm {1}", fontSizeType, JtEnum.GetRemark(fontType));
                var elements = JtFilter.GetElementsByClassAndCategory<SpotDimensionType>(Doc);
                // Matching uses Contains, so any type whose name includes the generated name is
                // accepted, and the first such type is used.
                List<SpotDimensionType> spotDTypes = elements.Where(x => x.Name.Contains(dTypeName)).ToList();
                if (spotDTypes.Count > 0)
                {
                    spotDTyep = spotDTypes.First();
                }
                else
                {
                    // The group is assimilated at the end, so the duplicate and the parameter
                    // edits become one undo step.
                    using (TransactionGroup transactionGroup = new TransactionGroup(Doc, "修改"))
                    {
                        transactionGroup.Start();
                        using (Transaction tran = new Transaction(Doc, "复制类型"))
                        {
                            tran.Start();
                            // First() throws when no type name contains "高程"; the catch below then
                            // returns null.
                            spotDTyep = elements.Where(x => x.Name.Contains("高程")).First().Duplicate(dTypeName) as SpotDimensionType;
                            tran.Commit();
                        }
                        using (Transaction trans = new Transaction(Doc, "修改属性"))
                        {
                            trans.Start();
                            // Each parameter is written only when it is not read-only; read-only
                            // ones keep the values copied from the source type.
                            var p1 = JtElement.GetParameter(spotDTyep, BuiltInParameter.LINE_ARROW_HEAD);
                            if (!p1.IsReadOnly)
                            {
                                // The arrowhead takes the Id of the given symbol, so symbol must
                                // be non-null.
                                p1.Set(symbol.Id);
                            }
                            var p2 = JtElement.GetParameter(spotDTyep, BuiltInParameter.TEXT_FONT);
                            if (!p2.IsReadOnly)
                            {
                                p2.Set(JtEnum.GetRemark(fontType));
                            }
                            var p3 = JtElement.GetParameter(spotDTyep, BuiltInParameter.SPOT_ELEV_SYMBOL_POSITION);
                            if (!p3.IsReadOnly)
                            {
                                p3.Set(1);
                            }
                            var p4 = JtElement.GetParameter(spotDTyep, BuiltInParameter.LINE_COLOR);
                            if (!p4.IsReadOnly)
                            {
                                p4.Set(0x00FF00);
                            }
                            var p5 = JtElement.GetParameter(spotDTyep, BuiltInParameter.TEXT_SIZE);
                            if (!p5.IsReadOnly)
                            {
                                // The requested size in millimetres is converted to feet, for
                                // example 2.5 mm becomes about 0.0082 ft.
                                p5.Set(JtUnitConversion.MmToFoot(fontSizeType));
                            }
                            trans.Commit();
                        }
                        transactionGroup.Assimilate();
                    }
                }

            }
            catch (Exception ex)
            {
                // If the exception happens inside the group, the group is disposed without being
                // assimilated, so Revit rolls back its changes and the caller receives null.
                JtString.AddLine(cathMessage, JtException.ExceptionMessage(ex));
                spotDTyep = null;
            }
            return spotDTyep;
        }
    }
}

/*
 * Builds or reuses a diagonal-tick dimension type, and tests dimensions for duplicates.
 * DFDimensionType returns an existing type whose name contains the fixed name. Otherwise, inside
 * one transaction group, it ensures a tick element type named "对角线 1mm" exists, copying it from
 * "对角线 3mm" if needed. It then duplicates the "线性标注" type and sets its parameters in separate
 * transactions, and the group is merged into one undo step. Both IsDimension overloads compare
 * element-id lists with IsEquals; one starts from a Dimension, the other from a ReferenceArray.
 */
using Autodesk.Revit.DB;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 尺寸扩展类
    /// </summary>
    public static class JtDimension
    {
        /// <summary>
        /// 创建对角线标注类型
        /// </summary>
        public static DimensionType DFDimensionType(Document Doc, out StringBuilder cathMessage)
        {
            // The message stays empty unless the tick type has to be copied, so both the reuse
            // path and the found-existing path return an empty builder.
            cathMessage = new StringBuilder();
            string dTypeName = "DF_对角线 - 2.5mm RomanS";

            DimensionType dimensionType = null;

            // 查找是否当前文档有标注类型存在
            var dimensionTypes = Doc.GetElementsByClassAndCategory<DimensionType>(BuiltInCategory.INVALID);
            // This is a Contains match, so any type name that includes dTypeName counts. The first
            // such type is returned without opening a transaction.
            var dimensionTypeEquals = dimensionTypes.Where(x => x.Name.Contains(dTypeName)).ToList();
            // 存在
            if (dimensionTypeEquals.Count > 0)
            {
                dimensionType = dimensionTypeEquals.First();
                return dimensionType;
            }

            // 不存在则新建

            // 选取默认线性标注类型1
            var dimensionTypeDefault = dimensionTypes.Where(x => x.Name.Equals("线性标注")).First();

            // 获取已有类型
            ElementType valuekey = null;

            // Before this point, First throws InvalidOperationException if no type is named
            // exactly "线性标注", before any transaction starts.
            string etyprNmae = "对角线 1mm";
            var valueControl = Doc.GetElementsByClassAndCategory<ElementType>(BuiltInCategory.INVALID);
            using(TransactionGroup transactionGroup = new TransactionGroup(Doc, "创建对角线"))
            {
                // Every change below runs in its own Transaction inside this group, and Assimilate
                // at the end merges them into a single undo entry.
                transactionGroup.Start();

                // 判断是否存在
                var itemv = valueControl.Where(x => x.Name == etyprNmae).Count();

                //copy
                if (itemv == 0)
                {
                    using (Transaction t = new Transaction(Doc, "获取对角线类型"))
                    {
                        t.Start();

                        // Duplicate needs the open transaction. First throws if "对角线 3mm" is
                        // missing. The copy's TEXT_BOX_WIDTH is set to 1 mm, converted to Revit's
                        // internal feet.
                        valuekey = valueControl.Where(x => x.Name == "对角线 3mm").First().Duplicate(etyprNmae) as ElementType;
                        valuekey.get_Parameter(BuiltInParameter.TEXT_BOX_WIDTH).Set(JtUnitConversion.MmToFoot(1));

                        t.Commit();

                        cathMessage.Append($"不存在：使用已有类型进行复制！ 名字： {etyprNmae} <br>");
                    }
                }
                else
                {
                    // An existing "对角线 1mm" type is reused as is, with no message and no parameter
                    // changes.
                    valuekey = valueControl.Where(x => x.Name == etyprNmae).First();
                }

                # region 复制类型

                using (Transaction t = new Transaction(Doc, "复制类型"))
                {
                    t.Start();

                    // No existing name contains dTypeName, as checked above, so the duplicate name
                    // is free. The new type starts with the linear type's parameter values.
                    dimensionType = dimensionTypeDefault.Duplicate(dTypeName) as DimensionType;

                    t.Commit();
                }
                #endregion

                #region 进行类型处理

                using (Transaction t = new Transaction(Doc, "创建类型"))
                {
                    t.Start();

                    // Every write below is skipped for a read-only parameter, so some settings may
                    // silently stay as copied.
                    var p1 = dimensionType.get_Parameter(BuiltInParameter.LINEAR_DIM_TICK_MARK);
                    // 记号
                    if (!p1.IsReadOnly) p1.Set(valuekey.Id);

                    // 文字颜色
                    var p2 = dimensionType.get_Parameter(BuiltInParameter.TEXT_COLOR);
                    if (!p2.IsReadOnly) p2.Set(65280);

                    var p4 = dimensionType.get_Parameter(BuiltInParameter.TEXT_RECT_HEIGHT);
                    if (!p4.IsReadOnly) p4.Set(1);
                    var p5 = dimensionType.get_Parameter(BuiltInParameter.DIM_TEXT_VISIBLE);
                    if (!p5.IsReadOnly) p5.Set(0);

                    var p10 = dimensionType.get_Parameter(BuiltInParameter.TEXT_FONT);
                    if (!p10.IsReadOnly) p10.Set("RomanS");

                    var p6 = dimensionType.get_Parameter(BuiltInParameter.TEXT_SIZE);
                    if (!p6.IsReadOnly) p6.Set(JtUnitConversion.MmToFoot(2.5));

                    var p7 = dimensionType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE);
                    if (!p7.IsReadOnly) p7.Set(0.7);

                    var p8 = dimensionType.get_Parameter(BuiltInParameter.TEXT_TYPE_ID);
                    // The same tick element type id is written to the tick mark, text type and
                    // line type parameters.
                    if (!p8.IsReadOnly) p8.Set(valuekey.Id);

                    var p9 = dimensionType.get_Parameter(BuiltInParameter.TEXT_BACKGROUND);
                    // TEXT_BACKGROUND is written again later in this transaction, so 2.4 mm, not 3
                    // mm, is the value committed.
                    if (!p9.IsReadOnly) p9.Set(JtUnitConversion.MmToFoot(3));

                    // 标记竖线
                    var p11 = dimensionType.get_Parameter(BuiltInParameter.LINEAR_DIM_USE_OVERRIDE_ORIGINLINE);
                    if (!p11.IsReadOnly) p11.Set(1);

                    var p14 = dimensionType.get_Parameter(BuiltInParameter.LINEAR_DIM_LINETYPE);
                    if (!p14.IsReadOnly) p14.Set(valuekey.Id);

                    var p16 = dimensionType.get_Parameter(BuiltInParameter.LINEAR_DIM_TICK_SIZE);
                    if (!p16.IsReadOnly) p16.Set(0);

                    var p17 = dimensionType.get_Parameter(BuiltInParameter.LINEAR_DIM_OVERRIDE_ORIGINLINE_OFFSET);
                    if (!p17.IsReadOnly) p17.Set(JtUnitConversion.MmToFoot(1));

                    var p18 = dimensionType.get_Parameter(BuiltInParameter.TEXT_BACKGROUND);
                    if (!p18.IsReadOnly) p18.Set(JtUnitConversion.MmToFoot(2.4));

                    var p19 = dimensionType.get_Parameter(BuiltInParameter.TEXT_BOX_WIDTH);
                    // This matches the 1 mm TEXT_BOX_WIDTH given to the copied tick type.
                    if (!p19.IsReadOnly) p19.Set(JtUnitConversion.MmToFoot(1));

                    t.Commit();
                }
                # endregion

                # region 隐藏类型
                // NEW_BREAK_HEIGHT is set in its own transaction, after the main settings are
                // committed.
                using (Transaction t = new Transaction(Doc, "调整数值"))
                {
                    t.Start();
                    var p20 = dimensionType.get_Parameter(BuiltInParameter.NEW_BREAK_HEIGHT);
                    if (!p20.IsReadOnly) p20.Set(JtUnitConversion.MmToFoot(1.5));
                    t.Commit();
                }
                #endregion

                transactionGroup.Assimilate();
            }

            return dimensionType;
        }

        /// <summary>
        /// 判断尺寸重复
        /// </summary>
        public static bool IsDimension(this Dimension dimension, List<Dimension> dimensions)
        {
            // Returns true at the first dimension whose reference element ids match, and false for
            // an empty list.
            var flag = false;

            var nowRefs = dimension.References;
            var nowRefeList = new List<ElementId>();
            foreach (Reference item in nowRefs)
                nowRefeList.Add(item.ElementId);

            // If the dimension itself is in the list, it matches itself and the result is true.
            foreach (var item in dimensions)
            {
                var refs = item.References;
                var elementids = new List<ElementId>();
                foreach (Reference reference in refs)
                {
                    var elementId = reference.ElementId;
                    elementids.Add(elementId);
                }

                // Only ElementIds are compared, so references to different faces or edges of the
                // same elements are treated as the same. The order and count rules come from
                // IsEquals.
                if (nowRefeList.IsEquals(elementids))
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }


        /// <summary>
        /// 判断尺寸重复
        /// </summary>
        public static bool IsDimension(ReferenceArray nowRefs, List<Dimension> dimensions)
        {
            // This variant takes raw references, so a duplicate check can run without a Dimension
            // object; the comparison is the same as the overload above.
            var flag = false;

            var nowRefeList = new List<ElementId>();
            foreach (Reference item in nowRefs)
                nowRefeList.Add(item.ElementId);

            foreach (var item in dimensions)
            {
                var refs = item.References;
                var elementids = new List<ElementId>();
                foreach (Reference reference in refs)
                {
                    var elementId = reference.ElementId;
                    elementids.Add(elementId);
                }

                if (nowRefeList.IsEquals(elementids))
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }
    }
}

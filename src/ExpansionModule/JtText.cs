/*
 * Finds or creates text note types in a Revit document and places centered text notes.
 * GetTextNoteType and DFTextNode search the document's text note types by name. When nothing fits,
 * they duplicate the first type found and set its size, color and font inside transactions.
 * CreateCenterTextNode uses such a type to create a note and shift it by an offset derived from
 * the type's text size. Each method opens its own transactions, so the caller must not already
 * have one started on the same document.
 */
using System;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.Entity.RevitEnum;

namespace ObnoRex.RevitCommon.ExpansionModule;

public static class JtText
{
    /// <summary>
    /// 获取文字类型
    /// </summary>
    /// <param name="Doc"></param>
    /// <param name="textName"></param>
    /// <returns></returns>
    public static TextNoteType GetTextNoteType(Document Doc, string textName)
    {
        TextNoteType tType = null;
        var BuiltInCategories = new[]
        {
            typeof(TextNoteType)
        };
        var list = JtFilter
            .GetFilter(Doc, BuiltInCategories).Select(x => x as TextNoteType).ToList();
        var ret = false;
        // Exact, case-sensitive name match; the first equal name wins and ret records that one was
        // found.
        foreach (var tEle in list)
            if (tEle.Name.Equals(textName))
            {
                tType = tEle;
                ret = true;
                break;
            }

        if (!ret)
        {
            // With no match, the first listed type is copied under textName, so an empty list
            // makes First throw. The copy gets 3.5 mm text converted to feet, a fixed color value
            // and a fixed font.
            using (var transaction = new Transaction(Doc, "添加类型"))
            {
                transaction.Start();
                // HandleError is applied after Start, so failures during this transaction go to
                // its preprocessor.
                transaction.HandleError();
                tType = list.First().Duplicate(textName) as TextNoteType;
                tType.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(3.5.MmToFoot());
                tType.get_Parameter(BuiltInParameter.LINE_COLOR).Set(255 << 8);
                tType.get_Parameter(BuiltInParameter.TEXT_FONT).Set("仿宋");
                transaction.Commit();
            }
        }

        return tType;
    }

    /// <summary>
    /// 产生文字类型
    /// </summary>
    /// <param name="Doc"></param>
    /// <param name="cathMessage"></param>
    /// <param name="fontSizeType"></param>
    /// <param name="fontType"></param>
    /// <returns></returns>
    public static TextNoteType DFTextNode(Document Doc, out StringBuilder cathMessage,
        double fontSizeType = 1.5, FontType fontType = FontType.ImitationSong)
    {
        TextNoteType fTextNoteType = null;
        cathMessage = new StringBuilder();
        try
        {
            // For example, a fontSizeType of 1.5 produces "1.5mm" in the name, followed by the
            // font type's remark.
            var tTypeName = string.Format("DF_文字 - {0}mm {1}", fontSizeType, fontType.GetRemark());

            var list = JtFilter.GetElementsByClassAndCategory<TextNoteType>(Doc, BuiltInCategory.INVALID, null);
            // Contains, not equality: any type whose name includes tTypeName counts, and the first
            // such type is returned without touching its parameters.
            var slist = list.Where(x => x.Name.Contains(tTypeName)).ToList();
            if (slist.Count > 0)
            {
                fTextNoteType = slist.First();
            }
            else
            {
                // Assimilate merges the copy and the parameter edits into one undo entry. The copy
                // is committed in its own transaction before its parameters are edited in the
                // second one.
                using (var tg = new TransactionGroup(Doc, "修改"))
                {
                    tg.Start();
                    //复制类型
                    using (var transaction = new Transaction(Doc, "复制类型"))
                    {
                        transaction.Start();
                        fTextNoteType = list.First().Duplicate(tTypeName) as TextNoteType;
                        transaction.Commit();
                    }

                    using (var transaction = new Transaction(Doc, "修改属性"))
                    {
                        transaction.Start();
                        var fontTypeParam =
                            fTextNoteType.GetParameter(BuiltInParameter.TEXT_FONT);
                        // Read-only parameters are skipped, so the copy keeps the source type's
                        // values for them.
                        if (!fontTypeParam.IsReadOnly)
                            fontTypeParam.Set(fontType.GetRemark());

                        var fontColorParam =
                            fTextNoteType.GetParameter(BuiltInParameter.LINE_COLOR);
                        if (!fontColorParam.IsReadOnly)
                            fontColorParam.Set(1);

                        var fontSizeParam =
                            fTextNoteType.GetParameter(BuiltInParameter.TEXT_SIZE);
                        // For example, 1.5 mm is stored as about 0.00492 ft.
                        if (!fontSizeParam.IsReadOnly)
                            fontSizeParam.Set(fontSizeType.MmToFoot());
                        transaction.Commit();
                    }

                    tg.Assimilate();
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure, including an empty type list reaching First, is written to cathMessage
            // and returns null.
            cathMessage.AddLine(ex.ExceptionMessage());
            fTextNoteType = null;
        }

        return fTextNoteType;
    }

    /// <summary>
    /// 创建中心定位的文字
    /// </summary>
    /// <param name="Doc"></param>
    /// <param name="point"></param>
    /// <param name="text"></param>
    /// <param name="view"></param>
    /// <param name="textNoteType"></param>
    /// <returns></returns>
    public static TextNote CreateCenterTextNode(Document Doc, XYZ point, string text, View view,
        TextNoteType textNoteType)
    {
        TextNote textNote = null;
        // Null or empty text becomes a single space, so Create always receives a non-empty string.
        if (text == null || text == "")
            text = " ";
        using (var transaction = new Transaction(Doc, "添加"))
        {
            transaction.Start();
            var textNodeOption = new TextNoteOptions
            {
                TypeId = textNoteType.Id,
                HorizontalAlignment = HorizontalTextAlignment.Center
            };
            textNote = TextNote.Create(Doc, view.Id, point, text, textNodeOption);
            // The offset is the text size in mm times 100, halved: a 3.5 mm type gives 175 mm,
            // converted to feet and used as the extension along XYZ.BasisY. The note is then moved
            // by the vector from point to that extended point, inside the same transaction.
            var textHwight = textNoteType.GetParameter(BuiltInParameter.TEXT_SIZE).AsDouble().FootToMm();
            var extPoint = point.GetExtendPoint(XYZ.BasisY, (textHwight * 100 / 2).MmToFoot());
            var moveVector = JtXYZ.GetMoveVector(point, extPoint);
            ElementTransformUtils.MoveElement(Doc, textNote.Id, moveVector);
            transaction.Commit();
        }

        return textNote;
    }
}

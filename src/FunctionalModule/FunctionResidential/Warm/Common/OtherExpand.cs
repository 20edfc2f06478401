/*
 * Returns a text note type with a fixed name. It reuses an existing type with exactly that name,
 * or else duplicates the document's default text note type and sets its height, width factor and
 * font. Creating the type changes the document, so that path needs an open transaction.
 */
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public static class OtherExpand
    {
        /// <summary>
        /// 创建文字类型
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static TextNoteType CreateTextNoteType(Document document)
        {
            ElementId defaultTextNoteTypeId = document.GetDefaultElementTypeId(ElementTypeGroup.TextNoteType);
            TextNoteType textNoteType = document.GetElement(defaultTextNoteTypeId) as TextNoteType;
            TextNoteType elementType = textNoteType;
            FilteredElementCollector filteredElementCollector = new FilteredElementCollector(document);

            // OfClass restricts the collection to TextNoteType, so every item casts successfully.
            var ids = filteredElementCollector.OfClass(typeof(TextNoteType)).ToElements();
            var textTypes = new System.Collections.Generic.List<TextNoteType>();
            var hasSubType = false;
            TextNoteType subType = null;
            foreach (var item in ids)
            {
                // The name match is exact and case-sensitive; the first match found is returned.
                if ((item as TextNoteType).Name.Equals("大风_仿宋_图名标注"))
                {
                    subType = item as TextNoteType;
                    hasSubType = true;
                    break;
                }
            }
            if (subType == null)
            {
                subType =
          elementType.Duplicate("大风_仿宋_图名标注") as TextNoteType;
                // The text height of 3 mm is converted to feet (3 / 304.8 ≈ 0.00984), and a width
                // factor of 0.7 narrows the characters.
                subType.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(3 / 304.8);//高度
                subType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(0.7);//宽度
                subType.get_Parameter(BuiltInParameter.TEXT_FONT).Set("仿宋");//字体
            }
            return subType;
        }
    }
}

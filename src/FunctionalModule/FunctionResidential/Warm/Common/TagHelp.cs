/*
 * Creates or reuses named drafting styles in a Revit document: a line subcategory under Lines with
 * its graphics style, a text note type, and a dimension across pipes. Text colors pass through
 * ParseRGB, which packs a color into an integer with red in the low byte. RGB unpacks such an
 * integer. Any call that adds or changes elements needs an open transaction on the document.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using System;
using Autodesk.Revit.DB.Plumbing;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public static class TagHelp
    {
        /// <summary>
        /// 获取线的子type
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        public static GraphicsStyle GetOrCreateGraphicsStyle(Document doc, string categoryName, Color color = null, int lineWeight = 12, GraphicsStyleType graphicsStyleType = GraphicsStyleType.Projection, LinePatternElement linePatternElement = null)
        {
            GraphicsStyle graphicsStyle = null;

            Category lineCategory = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);

            // The name lookup covers only direct subcategories of Lines. When the name already
            // exists, color, weight and pattern are left as they are and the passed values are
            // ignored.
            if (!lineCategory.SubCategories.Contains(categoryName))
            {
                Category catSubd = doc.Settings.Categories.NewSubcategory(lineCategory, categoryName);

                if (color == null)
                {
                    // Green is the default when no color is given.
                    color = new Color(0, 255, 0);
                }
                if (linePatternElement != null)
                {
                    // The pattern is always set on the Projection style, whatever
                    // graphicsStyleType says.
                    catSubd.SetLinePatternId(linePatternElement.Id, GraphicsStyleType.Projection);
                }
                catSubd.LineColor = color;
                catSubd.SetLineWeight(lineWeight, graphicsStyleType);
            }

            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // The match is by category name only, so the first matching style in collector order
            // is returned. First throws InvalidOperationException when nothing matches.
            graphicsStyle = (collector.OfClass(typeof(GraphicsStyle)).First(x => categoryName.Equals((x as GraphicsStyle).GraphicsStyleCategory.Name))) as GraphicsStyle;
            return graphicsStyle;
        }
        /// <summary>
        /// 获取文本type
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="typeName"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static TextNoteType GetOrCreateTextNoteType(Document doc, string typeName, double size = 2.5, Color color = null, int transparent = 1, double widthScale = 0.7)
        {
            TextNoteType textnote = null;
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            List<Element> list = collector.OfClass(typeof(TextNoteType)).ToList();
            textnote = list.Find(x => x.Name.Equals(typeName)) as TextNoteType;
            if (textnote == null)
            {
                // A missing type is made by duplicating the first text note type in the document,
                // so any unchanged properties come from that type.
                textnote = list.FirstOrDefault() as TextNoteType;
                textnote = textnote.Duplicate(typeName) as TextNoteType;
                int color_1 = 0;
                if (color == null)
                {
                    color = new Color(255, 255, 255);
                }
                // The transparent argument is written to TEXT_BACKGROUND as it is, with a default
                // of 1.
                textnote.get_Parameter(BuiltInParameter.TEXT_BACKGROUND).Set(transparent);
                color_1 = ParseRGB(System.Drawing.Color.FromArgb(color.Red, color.Green, color.Blue));
                textnote.get_Parameter(BuiltInParameter.LINE_COLOR).Set(color_1);
                // Size is in millimetres and Revit stores feet, so 2.5 mm becomes 2.5 / 304.8 ≈
                // 0.0082 ft.
                textnote.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(size / 304.8);
                textnote.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(widthScale);
            }
            return textnote;
        }
        public static void CreatePipeDimension(Document Doc, List<Pipe> pipes, Line line, View view = null, DimensionType dimensionType = null)
        {
            ReferenceArray array = new ReferenceArray();

            foreach (Pipe pipe in pipes)
            {
                // Each pipe element becomes one reference, so the dimension gets one witness per
                // pipe, measured along line.
                array.Append(new Reference(pipe));
            }
            var dim = Doc.Create.NewDimension(view ?? Doc.ActiveView, line, array);
        }
        public static int ParseRGB(System.Drawing.Color color)
        {
            // Red goes in bits 0–7, green in 8–15 and blue in 16–23. Pure red (255,0,0) gives 255,
            // and pure blue (0,0,255) gives 0xFF0000 = 16711680.
            return color.B << 16 | color.G << 8 | color.R;
        }

        public static System.Drawing.Color RGB(int color)
        {
            // This is the inverse of ParseRGB. For 16711680, R and G are 0 and B is 255.
            int R = 0xff & color;//通过位与运算取rgb值
            int G = 0xff00 & color;
            G >>= 8;
            int B = 0xff0000 & color;
            B >>= 16;

            return System.Drawing.Color.FromArgb(R, G, B);
        }
    }
}

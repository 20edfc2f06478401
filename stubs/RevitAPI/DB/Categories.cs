// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The categories of a document: one per member of <see cref="BuiltInCategory"/> (named as the host's Chinese
    /// interface names them), each with its projection <see cref="GraphicsStyle"/>. The Lines category starts with
    /// the line styles 细线 (thin lines, the default of new lines), 中粗线, 宽线 and &lt;房间分隔&gt;.
    /// </summary>
    public class Categories : APIObject
    {
        private static readonly Dictionary<BuiltInCategory, string> BuiltInNames = new Dictionary<BuiltInCategory, string>
        {
            [BuiltInCategory.OST_Walls] = "墙",
            [BuiltInCategory.OST_Windows] = "窗",
            [BuiltInCategory.OST_Doors] = "门",
            [BuiltInCategory.OST_Floors] = "楼板",
            [BuiltInCategory.OST_Roofs] = "屋顶",
            [BuiltInCategory.OST_Lines] = "线",
            [BuiltInCategory.OST_AreaSchemeLines] = "面积边界",
            [BuiltInCategory.OST_Furniture] = "家具",
            [BuiltInCategory.OST_GenericModel] = "常规模型",
            [BuiltInCategory.OST_Rooms] = "房间",
            [BuiltInCategory.OST_Areas] = "面积",
            [BuiltInCategory.OST_Grids] = "轴网",
            [BuiltInCategory.OST_Levels] = "标高",
            [BuiltInCategory.OST_Viewers] = "视图",
            [BuiltInCategory.OST_ElevationMarks] = "立面",
            [BuiltInCategory.OST_RoomTags] = "房间标记",
            [BuiltInCategory.OST_CLines] = "参照平面",
            [BuiltInCategory.OST_ElectricalEquipment] = "电气设备",
            [BuiltInCategory.OST_DetailComponents] = "详图项目",
            [BuiltInCategory.OST_PlumbingFixtures] = "卫浴装置",
            [BuiltInCategory.OST_DuctFitting] = "风管管件",
            [BuiltInCategory.OST_Wire] = "导线",
            [BuiltInCategory.OST_PipeCurves] = "管道",
            [BuiltInCategory.OST_PipeFitting] = "管件",
            [BuiltInCategory.OST_PipeAccessory] = "管路附件",
            [BuiltInCategory.OST_HVAC_Zones] = "HVAC 区",
        };

        private static readonly BuiltInCategory[] AnnotationCategories =
        {
            BuiltInCategory.OST_RoomTags, BuiltInCategory.OST_Viewers, BuiltInCategory.OST_ElevationMarks, BuiltInCategory.OST_Levels,
            BuiltInCategory.OST_Grids,
        };

        /// <summary>The name of the default line style of new detail and model lines.</summary>
        internal const string ThinLines = "细线";

        private readonly List<Category> categories = new List<Category>();

        internal Categories()
        {
        }

        /// <summary>The built-in category, or null when the document lacks it.</summary>
        [IndexerName("Category")]
        public Category this[BuiltInCategory categoryId] => get_Item(categoryId);

        /// <summary>The built-in category, or null when the document lacks it.</summary>
        public Category get_Item(BuiltInCategory categoryId)
        {
            return categories.Find(c => c.Id.IntegerValue == (int)categoryId);
        }

        /// <summary>Adds a subcategory (for lines: a line style, with its graphics style) to the category.</summary>
        public Category NewSubcategory(Category parentCategory, string name)
        {
            if (parentCategory == null)
            {
                throw new ArgumentNullException(nameof(parentCategory));
            }
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("The subcategory has no name.", nameof(name));
            }
            if (!parentCategory.CanAddSubcategory)
            {
                throw new ArgumentException("The category " + parentCategory.Name + " takes no subcategories.", nameof(parentCategory));
            }
            if (parentCategory.SubCategories.Contains(name))
            {
                throw new ArgumentException("The category " + parentCategory.Name + " has a subcategory " + name + " already.", nameof(name));
            }
            Document document = parentCategory.Document;
            document.EnsureModifiable();
            return AddSubcategory(document, parentCategory, name);
        }

        /// <summary>Makes the built-in categories and the default line styles of a new document.</summary>
        internal void AddBuiltInCategories(Document document)
        {
            foreach (KeyValuePair<BuiltInCategory, string> pair in BuiltInNames)
            {
                var type = Array.IndexOf(AnnotationCategories, pair.Key) >= 0 ? CategoryType.Annotation : CategoryType.Model;
                var category = new Category(new ElementId(pair.Key), pair.Value, type, document);
                categories.Add(category);
                AddStyle(document, category);
            }
            Category lines = get_Item(BuiltInCategory.OST_Lines);
            foreach (string style in new[] { ThinLines, "中粗线", "宽线", "<房间分隔>" })
            {
                AddSubcategory(document, lines, style);
            }
        }

        private static Category AddSubcategory(Document document, Category parentCategory, string name)
        {
            var subcategory = new Category(document.NewId(), name, parentCategory.CategoryType, document, parentCategory,
                parentCategory.AllowsBoundParameters, false);
            parentCategory.SubCategories.Add(subcategory);
            AddStyle(document, subcategory);
            return subcategory;
        }

        private static void AddStyle(Document document, Category category)
        {
            var style = new GraphicsStyle { Name = category.Name, GraphicsStyleCategory = category };
            category.GraphicsStyleId = document.AddElement(style, document.NewId()).Id;
        }
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A category of elements (walls, doors, lines, ...) or a subcategory of one (a line style).</summary>
    public class Category : APIObject
    {
        private readonly Dictionary<GraphicsStyleType, int> lineWeights = new Dictionary<GraphicsStyleType, int>();
        private readonly Dictionary<GraphicsStyleType, ElementId> linePatternIds = new Dictionary<GraphicsStyleType, ElementId>();
        private Color lineColor;

        internal Category(ElementId id, string name, CategoryType categoryType, Document document, Category parent = null,
            bool allowsBoundParameters = true, bool canAddSubcategory = true)
        {
            Id = id;
            Document = document;
            Name = name;
            CategoryType = categoryType;
            Parent = parent;
            AllowsBoundParameters = allowsBoundParameters;
            CanAddSubcategory = canAddSubcategory;
            SubCategories = new CategoryNameMap();
        }

        /// <summary>The id: for a built-in category, the value of its <see cref="BuiltInCategory"/>.</summary>
        public ElementId Id { get; }

        /// <summary>The document the category belongs to.</summary>
        internal Document Document { get; }

        /// <summary>The id of the category's projection <see cref="GraphicsStyle"/> (its line style, for a line subcategory).</summary>
        internal ElementId GraphicsStyleId { get; set; } = ElementId.InvalidElementId;

        public string Name { get; }

        public CategoryType CategoryType { get; }

        /// <summary>The category of a subcategory; null for a top category.</summary>
        internal Category Parent { get; }

        /// <summary>True when project and shared parameters can be bound to the category.</summary>
        public bool AllowsBoundParameters { get; }

        public bool CanAddSubcategory { get; }

        /// <summary>The subcategories by name.</summary>
        public CategoryNameMap SubCategories { get; }

        /// <summary>The colour lines of the category are drawn with; null when it has none.</summary>
        public Color LineColor
        {
            get => lineColor;
            set
            {
                Document?.EnsureModifiable();
                lineColor = value;
            }
        }

        /// <summary>Sets the pen weight (1-16) of the category's lines of that style.</summary>
        public void SetLineWeight(int lineWeight, GraphicsStyleType graphicsStyleType)
        {
            if (lineWeight < 1 || lineWeight > 16)
            {
                throw new ArgumentOutOfRangeException(nameof(lineWeight), "A line weight is from 1 to 16.");
            }
            Document?.EnsureModifiable();
            lineWeights[graphicsStyleType] = lineWeight;
        }

        /// <summary>Sets the line pattern of the category's lines of that style.</summary>
        public void SetLinePatternId(ElementId linePatternId, GraphicsStyleType graphicsStyleType)
        {
            Document?.EnsureModifiable();
            linePatternIds[graphicsStyleType] = linePatternId ?? throw new ArgumentNullException(nameof(linePatternId));
        }
    }
}

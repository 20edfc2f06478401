// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A wall along its location curve; its width is that of its type's layers.</summary>
    public class Wall : HostObject
    {
        internal Wall()
        {
        }

        /// <summary>A new wall of the default wall type along <paramref name="curve"/> on the level.</summary>
        public static Wall Create(Document document, Curve curve, ElementId levelId, bool structural)
        {
            throw new NotImplementedException("Wall.Create");
        }

        /// <summary>The wall's type; setting it changes the type of the wall.</summary>
        public WallType WallType
        {
            get { return Document?.GetElement(TypeId) as WallType; }
            set { TypeId = (value ?? throw new ArgumentNullException(nameof(value))).Id; }
        }

        /// <summary>The thickness of the wall in feet.</summary>
        public double Width
        {
            get
            {
                CompoundStructure structure = WallType?.GetCompoundStructure();
                if (structure == null)
                {
                    throw new InvalidOperationException("The wall has no type with a layer structure.");
                }
                return structure.GetWidth();
            }
        }
    }
}

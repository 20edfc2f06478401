// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>The id of an element; equal when the integers are equal.</summary>
    public class ElementId : IEquatable<ElementId>
    {
        public ElementId(int id)
        {
            IntegerValue = id;
        }

        /// <summary>The id of a built-in parameter: its enum value.</summary>
        public ElementId(BuiltInParameter parameterId)
            : this((int)parameterId)
        {
        }

        /// <summary>The id of a built-in category: its enum value.</summary>
        public ElementId(BuiltInCategory categoryId)
            : this((int)categoryId)
        {
        }

        /// <summary>The id that no element has (-1).</summary>
        public static ElementId InvalidElementId => new ElementId(-1);

        public int IntegerValue { get; }

        public bool Equals(ElementId other) => !(other is null) && other.IntegerValue == IntegerValue;

        public override bool Equals(object obj) => Equals(obj as ElementId);

        public override int GetHashCode() => IntegerValue;

        public override string ToString() => IntegerValue.ToString();

        public static bool operator ==(ElementId left, ElementId right) =>
            left is null ? right is null : left.Equals(right);

        public static bool operator !=(ElementId left, ElementId right) => !(left == right);
    }
}

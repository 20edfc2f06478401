// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A type of elements (wall type, family symbol, text type, ...).</summary>
    public class ElementType : Element
    {
        protected ElementType()
        {
        }

        /// <summary>The name of the family the type belongs to (for system types, the kind of type).</summary>
        public virtual string FamilyName { get; internal set; } = string.Empty;

        /// <summary>A copy of the type under a new name, added to the document.</summary>
        public virtual ElementType Duplicate(string name)
        {
            throw new NotImplementedException("ElementType.Duplicate");
        }
    }
}

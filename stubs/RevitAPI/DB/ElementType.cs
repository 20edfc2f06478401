// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A type of elements (wall type, family symbol, text type, ...).</summary>
    public class ElementType : Element
    {
        protected internal ElementType()
        {
        }

        /// <summary>The name of the family the type belongs to (for system types, the kind of type).</summary>
        public virtual string FamilyName { get => Get(string.Empty); internal set => Set(value); }

        /// <summary>
        /// A copy of the type under a new name, added to the document (in an open transaction): the same class,
        /// family and parameter values, a new id. The name must not be taken by another type of the family.
        /// </summary>
        public virtual ElementType Duplicate(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("The new type has no name.", nameof(name));
            }
            if (Document == null)
            {
                throw new InvalidOperationException("The type is not in a document.");
            }
            Document.EnsureModifiable();
            if (Document.Elements.OfType<ElementType>().Any(t => t.GetType() == GetType() && t.FamilyName == FamilyName && t.Name == name))
            {
                throw new ArgumentException("The name " + name + " is already in use.", nameof(name));
            }
            ElementType copy = ModelGraph.CopyElement(this, null);
            Document.AddElement(copy);
            copy.Name = name;
            return copy;
        }
    }
}

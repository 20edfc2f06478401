// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>Passes the elements of a class, or of a class derived from it.</summary>
    public class ElementClassFilter : ElementFilter
    {
        private readonly Type type;

        public ElementClassFilter(Type type)
        {
            this.type = type ?? throw new ArgumentNullException(nameof(type));
        }

        internal override bool Passes(Element element)
        {
            return type.IsInstanceOfType(element);
        }
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A set of elements.</summary>
    public class ElementSet : APIObject
    {
        private readonly List<Element> elements = new List<Element>();

        /// <summary>Adds the element; false when it is in the set already (through any object for it).</summary>
        public bool Insert(Element element)
        {
            if (elements.Exists(e => e?.Self == element?.Self))
            {
                return false;
            }
            elements.Add(element);
            return true;
        }
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A list of references.</summary>
    public class ReferenceArray : APIObject, IEnumerable
    {
        private readonly List<Reference> references = new List<Reference>();

        public void Append(Reference reference)
        {
            references.Add(reference);
        }

        public IEnumerator GetEnumerator() => references.GetEnumerator();
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A loadable family; its types are family symbols.</summary>
    public class Family : Element
    {
        internal Family()
        {
        }

        /// <summary>The ids of the family's types.</summary>
        public ISet<ElementId> GetFamilySymbolIds()
        {
            throw new NotImplementedException("Family.GetFamilySymbolIds");
        }
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A loadable family; its types are family symbols.</summary>
    public class Family : Element
    {
        internal Family()
        {
        }

        /// <summary>The category of the family's instances.</summary>
        internal Category FamilyCategory { get => Get<Category>(); set => Set(value); }

        /// <summary>The ids of the family's types.</summary>
        public ISet<ElementId> GetFamilySymbolIds()
        {
            return new HashSet<ElementId>(Document.Elements.OfType<FamilySymbol>().Where(s => s.FamilyId == Id).Select(s => s.Id));
        }
    }
}

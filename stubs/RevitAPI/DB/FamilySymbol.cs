// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A type of a loadable family; must be active before instances are placed.</summary>
    public class FamilySymbol : ElementType
    {
        internal FamilySymbol()
        {
        }

        /// <summary>The family the type belongs to.</summary>
        public Family Family
        {
            get { return Document?.GetElement(FamilyId) as Family; }
        }

        internal ElementId FamilyId { get; set; } = ElementId.InvalidElementId;

        public bool IsActive { get; private set; }

        public void Activate()
        {
            IsActive = true;
        }
    }
}

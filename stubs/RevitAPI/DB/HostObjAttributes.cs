// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The type of a host object (wall type, floor type); holds its layer structure.</summary>
    public class HostObjAttributes : ElementType
    {
        internal HostObjAttributes()
        {
        }

        /// <summary>The type's layers.</summary>
        private CompoundStructure Structure { get => Get<CompoundStructure>(); set => Set(value); }

        /// <summary>A copy of the type's layers; changes take effect through <see cref="SetCompoundStructure"/>.</summary>
        public CompoundStructure GetCompoundStructure()
        {
            return Structure?.Copy();
        }

        public void SetCompoundStructure(CompoundStructure structure)
        {
            Structure = structure?.Copy();
        }
    }
}

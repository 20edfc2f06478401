// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A roof: it stands on its level, as thick as its type's layers.</summary>
    public class RoofBase : HostObject
    {
        internal RoofBase()
        {
        }

        /// <summary>The thickness of the roof's type; 0 when the type has no layers.</summary>
        internal double Thickness => (Document?.Lookup(TypeId) as HostObjAttributes)?.GetCompoundStructure()?.GetWidth() ?? 0;

        /// <summary>The elevation of the roof's base: its level's.</summary>
        internal double BaseElevation => (Document?.Lookup(LevelId) as Level)?.Elevation ?? 0;
    }
}

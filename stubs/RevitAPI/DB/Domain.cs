// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The discipline a connector belongs to.</summary>
    public enum Domain
    {
        DomainUndefined = 0,
        DomainElectrical,
        DomainPiping,
    }
}

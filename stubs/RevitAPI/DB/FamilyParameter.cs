// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A parameter of a family document.</summary>
    public class FamilyParameter : APIObject
    {
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>One layer of a wall type's structure.</summary>
    public class CompoundStructureLayer
    {
    }
}

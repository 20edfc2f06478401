// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A datum: a level, a grid, a reference plane.</summary>
    public class DatumPlane : Element
    {
        internal DatumPlane()
        {
        }
    }
}

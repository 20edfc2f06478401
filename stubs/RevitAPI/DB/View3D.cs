// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A 3D view.</summary>
    public class View3D : View
    {
        internal View3D()
        {
        }
    }
}

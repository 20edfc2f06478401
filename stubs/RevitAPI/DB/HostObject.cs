// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>An element that hosts others and has a layered structure: walls, floors, roofs.</summary>
    public class HostObject : Element
    {
        internal HostObject()
        {
        }
    }
}

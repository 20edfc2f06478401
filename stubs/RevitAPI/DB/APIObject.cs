// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The base of the host's plain API objects.</summary>
    public class APIObject
    {
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>The host application; the host (example or test) makes it.</summary>
    public class Application
    {
    }
}

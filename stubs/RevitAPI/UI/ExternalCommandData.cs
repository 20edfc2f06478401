// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.UI
{
    /// <summary>What the host hands to a command; the host sets <see cref="Application"/>.</summary>
    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }
}

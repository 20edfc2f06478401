// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>How copies made between views handle duplicate type names.</summary>
    public class CopyPasteOptions
    {
    }
}

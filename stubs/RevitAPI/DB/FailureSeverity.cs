// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>How serious a failure is.</summary>
    public enum FailureSeverity
    {
        Warning = 1,
        Error = 2,
    }
}

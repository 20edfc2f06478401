// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A warning left in a document by a committed transaction (<see cref="Document.GetWarnings"/>).</summary>
    public class FailureMessage
    {
        internal FailureMessage(FailureMessageAccessor failure)
        {
        }
    }
}

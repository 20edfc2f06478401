// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>What a failures preprocessor asks for next.</summary>
    public enum FailureProcessingResult
    {
        /// <summary>Go on handling the failures left.</summary>
        Continue = 0,

        /// <summary>Commit again (the failures were resolved or deleted).</summary>
        ProceedWithCommit = 2,
    }
}

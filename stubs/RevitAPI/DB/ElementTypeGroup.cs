// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The groups of element types that have a default type in a document.</summary>
    public enum ElementTypeGroup
    {
        TextNoteType = 1,
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The kind of a table cell.</summary>
    public enum CellType
    {
        /// <summary>Text of its own (a title, a column heading).</summary>
        Text,

        /// <summary>The value of a parameter of the row's element.</summary>
        Parameter,
    }
}

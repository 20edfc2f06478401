// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The kind of a schedule field.</summary>
    public enum ScheduleFieldType
    {
        /// <summary>An instance parameter of the element.</summary>
        Instance,

        /// <summary>A parameter of the element's type.</summary>
        ElementType,

        /// <summary>A value computed by a formula.</summary>
        Formula,

        /// <summary>The count of elements.</summary>
        Count,
    }
}

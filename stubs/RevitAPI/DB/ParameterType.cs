// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The data type of a parameter definition. Invalid is the type of parameters that hold an element id;
    /// lengths, areas and angles are doubles in feet, square feet and radians.
    /// </summary>
    public enum ParameterType
    {
        Invalid = 0,
        Text = 1,
        Integer = 2,
        Number = 3,
        Length = 4,
        Area = 5,
        Angle = 7,
        YesNo = 10,
    }
}

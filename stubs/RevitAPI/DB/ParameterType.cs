// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The data type of a parameter definition.</summary>
    public enum ParameterType
    {
        Text = 1,
    }
}

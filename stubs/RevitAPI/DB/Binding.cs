// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>How a parameter definition is bound to elements.</summary>
    public abstract class Binding : APIObject
    {
    }
}

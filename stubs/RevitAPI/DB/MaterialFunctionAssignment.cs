// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The function of a layer in a compound structure. The value 0 stands for the functions not named here.</summary>
    public enum MaterialFunctionAssignment
    {
        Structure = 1,
    }
}

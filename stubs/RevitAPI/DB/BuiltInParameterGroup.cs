// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The groups parameters are shown under.</summary>
    public enum BuiltInParameterGroup
    {
        PG_ADSK_MODEL_PROPERTIES = -5000000,
    }
}

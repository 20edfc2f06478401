// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB.Plumbing
{
    /// <summary>The piping system a pipe connector is made for.</summary>
    public enum PipeSystemType
    {
        UndefinedSystemType = 0,
        DomesticColdWater,
        Sanitary,
        Vent,
    }
}

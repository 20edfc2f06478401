// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The host's categories; the value is the category's element id.</summary>
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Walls = -2000011,
        OST_Windows = -2000014,
        OST_Doors = -2000023,
        OST_Floors = -2000032,
        OST_Roofs = -2000035,
        OST_Lines = -2000051,
        /// <summary>Area boundary lines (SmokeCommon compares with -2000079).</summary>
        OST_AreaSchemeLines = -2000079,
        OST_Furniture = -2000080,
        /// <summary>Generic models (SmokeCommon compares with -2000151).</summary>
        OST_GenericModel = -2000151,
        OST_Rooms = -2000160,
        OST_Grids = -2000220,
        OST_Levels = -2000240,
        OST_Viewers = -2000279,
        OST_RoomTags = -2000480,
        OST_CLines = -2000530,
        /// <summary>Elevation markers (the stand-in's own number: src names no raw id for it).</summary>
        OST_ElevationMarks = -2000536,
        OST_ElectricalEquipment = -2001040,
        OST_Areas = -2003200,
        /// <summary>Detail items (filled regions, detail components).</summary>
        OST_DetailComponents = -2002000,
        OST_PlumbingFixtures = -2001160,
        OST_DuctFitting = -2008010,
        OST_Wire = -2008039,
        OST_PipeCurves = -2008044,
        OST_PipeFitting = -2008049,
        OST_PipeAccessory = -2008055,
        OST_HVAC_Zones = -2008107,
    }
}

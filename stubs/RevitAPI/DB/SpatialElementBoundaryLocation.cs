// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The line of a bounding wall that a room boundary follows.</summary>
    public enum SpatialElementBoundaryLocation
    {
        /// <summary>The wall's finish face.</summary>
        Finish,

        /// <summary>The centre of the wall's core.</summary>
        CoreCenter,
    }
}

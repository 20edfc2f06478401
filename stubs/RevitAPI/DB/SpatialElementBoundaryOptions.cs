// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>How room and area boundaries are taken.</summary>
    public class SpatialElementBoundaryOptions : APIObject
    {
        /// <summary>Which face of the bounding walls the boundary follows; the finish face by default.</summary>
        public SpatialElementBoundaryLocation SpatialElementBoundaryLocation { get; set; } = SpatialElementBoundaryLocation.Finish;
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>What an element's geometry is extracted with.</summary>
    public class Options : APIObject
    {
        public bool ComputeReferences { get; set; }

        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;

        public bool IncludeNonVisibleObjects { get; set; }
    }
}

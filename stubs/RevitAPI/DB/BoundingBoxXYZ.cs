// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>An axis-aligned box given by its lowest and highest corners.</summary>
    public class BoundingBoxXYZ : APIObject
    {
        public BoundingBoxXYZ()
        {
        }

        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
    }
}

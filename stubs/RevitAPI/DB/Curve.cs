// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A bound or unbound curve in feet.</summary>
    public abstract class Curve : GeometryObject
    {
        /// <summary>Curves shorter than this are refused, as by the host.</summary>
        internal const double ShortCurveTolerance = 0.00256026455729167;

        private readonly XYZ[] endPoints;

        protected Curve(XYZ start, XYZ end)
        {
            endPoints = new[] { start, end };
        }

        public XYZ GetEndPoint(int index) => endPoints[index];
    }
}

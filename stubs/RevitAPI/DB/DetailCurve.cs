// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A curve drawn in one view only.</summary>
    public class DetailCurve : CurveElement
    {
        internal DetailCurve()
        {
        }
    }
}

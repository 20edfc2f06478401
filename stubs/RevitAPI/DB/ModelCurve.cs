// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A curve in the model, on a sketch plane.</summary>
    public class ModelCurve : CurveElement
    {
        internal ModelCurve()
        {
        }
    }
}

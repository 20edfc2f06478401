// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A fill pattern stored in the document.</summary>
    public class FillPatternElement : Element
    {
        internal FillPatternElement()
        {
        }
    }
}

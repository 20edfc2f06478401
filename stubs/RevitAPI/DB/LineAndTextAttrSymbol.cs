// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A type that sets line and text attributes (text note types).</summary>
    public class LineAndTextAttrSymbol : ElementType
    {
        internal LineAndTextAttrSymbol()
        {
        }
    }
}

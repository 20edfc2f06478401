// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A part divided from an element.</summary>
    public class Part : Element
    {
        internal Part()
        {
        }
    }
}

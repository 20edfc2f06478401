// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>Passes the areas.</summary>
    public class AreaFilter : ElementFilter
    {
        public AreaFilter()
        {
        }

        internal override bool Passes(Element element)
        {
            return element is Area;
        }
    }
}

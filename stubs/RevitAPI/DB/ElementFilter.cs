// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A test an element passes or not; used by collectors and ray searches.</summary>
    public abstract class ElementFilter
    {
        internal ElementFilter()
        {
        }

        /// <summary>True when the element passes the filter.</summary>
        internal abstract bool Passes(Element element);
    }
}

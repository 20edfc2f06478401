// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A dimension between references.</summary>
    public class Dimension : Element
    {
        internal Dimension()
        {
        }

        /// <summary>The references the dimension measures between.</summary>
        public ReferenceArray References { get; internal set; }
    }
}

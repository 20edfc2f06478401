// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A tag of an element in the same document.</summary>
    public class IndependentTag : Element
    {
        internal IndependentTag()
        {
        }

        /// <summary>The id of the tagged element.</summary>
        public ElementId TaggedLocalElementId { get => Get(ElementId.InvalidElementId); internal set => Set(value); }
    }
}

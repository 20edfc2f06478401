// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The id of an element of this document or of a linked one.</summary>
    public class LinkElementId
    {
        /// <summary>An element of this document.</summary>
        public LinkElementId(ElementId hostElementId)
        {
            HostElementId = hostElementId;
        }

        internal ElementId HostElementId { get; }
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A section or elevation view.</summary>
    public class ViewSection : View
    {
        internal ViewSection()
        {
        }

        /// <summary>The elevation marker that holds the view; InvalidElementId for a section.</summary>
        internal ElementId MarkerId { get => Get(ElementId.InvalidElementId); set => Set(value); }

        internal override bool DependsOn(ElementId id)
        {
            return base.DependsOn(id) || MarkerId == id;
        }
    }
}

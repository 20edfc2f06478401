// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A level: a horizontal datum at an elevation in feet.</summary>
    public class Level : DatumPlane
    {
        internal Level()
        {
        }

        public double Elevation { get => Get<double>(); internal set => Set(value); }

        /// <summary>The id of a floor plan view of this level; InvalidElementId when there is none.</summary>
        public ElementId FindAssociatedPlanViewId()
        {
            return Document?.Elements.OfType<ViewPlan>().FirstOrDefault(v => v.LevelId == Id && v.ViewType == ViewType.FloorPlan
                && !v.IsTemplate)?.Id ?? ElementId.InvalidElementId;
        }
    }
}

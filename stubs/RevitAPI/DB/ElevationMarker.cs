// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An elevation marker at a point of the plan; it holds up to four elevation views, one per side (in this
    /// add-in's reading: 0 east, 1 south, 2 west, 3 north). Plans draw it whatever its category. Its views move
    /// and turn with it.
    /// </summary>
    public class ElevationMarker : Element
    {
        internal ElevationMarker()
        {
        }

        /// <summary>The elevation views at the four indices.</summary>
        internal ElementId[] ViewIds { get; } =
        {
            ElementId.InvalidElementId, ElementId.InvalidElementId, ElementId.InvalidElementId, ElementId.InvalidElementId,
        };

        /// <summary>The id of the elevation view at the index (0 to 3); InvalidElementId when that side has none.</summary>
        public ElementId GetViewId(int index)
        {
            if (index < 0 || index >= ViewIds.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            return ViewIds[index];
        }

        internal override bool IsModelGraphic => true;

        /// <summary>Moves or turns the marker and, with it, the elevation views it holds.</summary>
        internal override void TransformBy(Transform transform)
        {
            base.TransformBy(transform);
            foreach (ElementId id in ViewIds)
            {
                if (id != ElementId.InvalidElementId && Document?.Lookup(id) is View view)
                {
                    view.Origin = transform.OfPoint(view.Origin);
                    view.ViewDirection = transform.OfVector(view.ViewDirection);
                    view.RightDirection = transform.OfVector(view.RightDirection);
                    view.UpDirection = transform.OfVector(view.UpDirection);
                }
            }
        }
    }
}

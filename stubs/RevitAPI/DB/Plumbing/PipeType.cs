// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB.Plumbing
{
    /// <summary>A type of pipe: its routing preferences (the fittings its pipes are joined with) and the size new pipes get.</summary>
    public class PipeType : MEPCurveType
    {
        public RoutingPreferenceManager RoutingPreferenceManager { get; } = new RoutingPreferenceManager();

        /// <summary>The diameter (ft) of a pipe drawn between two points (<see cref="Pipe.Create(Document, ElementId, ElementId, ElementId, XYZ, XYZ)"/>).</summary>
        internal double DefaultDiameter { get => Get<double>(); set => Set(value); }

        /// <summary>The outside diameter of each listed size: (diameter, outside diameter), in ft.</summary>
        internal System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<double, double>> OuterDiameters { get; } =
            new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<double, double>>();
    }
}

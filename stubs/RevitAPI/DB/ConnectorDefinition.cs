// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A connector a family puts on each of its instances (<see cref="FamilySymbol.ConnectorDefinitions"/>): where
    /// it stands and which way it faces in the instance's own axes, how big it is (a radius, or a length parameter of
    /// the family that drives it), its discipline, system, flow direction and description.
    /// </summary>
    internal sealed class ConnectorDefinition
    {
        internal XYZ Point { get; set; } = XYZ.Zero;

        internal XYZ Direction { get; set; } = XYZ.BasisX;

        internal double Radius { get; set; }

        /// <summary>The length parameter (of the instance, else of its type) that gives the size; null when <see cref="Radius"/> does.</summary>
        internal string SizeParameter { get; set; }

        /// <summary>True when <see cref="SizeParameter"/> holds a diameter rather than a radius.</summary>
        internal bool SizeIsDiameter { get; set; }

        internal Domain Domain { get; set; } = Domain.DomainPiping;

        internal PipeSystemType System { get; set; }

        internal FlowDirectionType Flow { get; set; }

        internal string Description { get; set; } = string.Empty;

        /// <summary>The connector with the id this definition makes on the instance.</summary>
        internal Connector Make(ConnectorManager manager, int id)
        {
            return new Connector(manager, id, Domain, Point, Direction.Normalize(), Radius, SizeParameter, SizeIsDiameter)
            {
                PipeSystemType = System,
                Direction = Flow,
                Description = Description,
            };
        }
    }
}

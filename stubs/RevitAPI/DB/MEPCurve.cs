// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A pipe or wire: a curve-driven element with two end connectors (Id 0 at the start of its curve, 1 at the
    /// end) that follow the curve. Reshaping the curve breaks the joints of an end that moves; moving the element
    /// (<see cref="ElementTransformUtils"/>) takes the fittings joined to it along (see <see cref="MEPJoints"/>).
    /// </summary>
    public class MEPCurve : Element
    {
        private readonly ConnectorManager connectorManager;

        internal MEPCurve()
        {
            connectorManager = new ConnectorManager(this);
            connectorManager.Add(new Connector(connectorManager, 0, EndDomain, EndShape));
            connectorManager.Add(new Connector(connectorManager, 1, EndDomain, EndShape));
        }

        /// <summary>The end connectors.</summary>
        public ConnectorManager ConnectorManager => connectorManager;

        /// <summary>
        /// The system the element belongs to, as its system type (RBS_PIPING_SYSTEM_TYPE_PARAM) makes it; null when it
        /// has none. The system is not an element of the document.
        /// </summary>
        public MEPSystem MEPSystem
        {
            get
            {
                ElementId typeId = get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM)?.AsElementId();
                if (typeId == null || !(Document?.Lookup(typeId) is MEPSystemType))
                {
                    return null;
                }
                return new MEPSystem { Document = Document, TypeId = typeId };
            }
        }

        /// <summary>The level the element is drawn from.</summary>
        public Level ReferenceLevel => Document?.GetElement(LevelId) as Level;

        /// <summary>The diameter (RBS_PIPE_DIAMETER_PARAM); 0 when the element has none. Setting it sets the parameter.</summary>
        internal double Diameter
        {
            get => get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM)?.AsDouble() ?? 0;
            set
            {
                Parameter diameter = get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM)
                    ?? throw new InvalidOperationException("The element has no diameter.");
                diameter.Set(value);
            }
        }

        /// <summary>The discipline of the end connectors.</summary>
        internal virtual Domain EndDomain => Domain.DomainPiping;

        /// <summary>The profile of the end connectors.</summary>
        internal virtual ConnectorProfileType EndShape => ConnectorProfileType.Round;

        /// <summary>The point of the end (0: start, 1: end) of the curve; null when the element has no curve.</summary>
        internal virtual XYZ EndPoint(int index)
        {
            return (Location as LocationCurve)?.Curve.GetEndPoint(index);
        }

        /// <summary>Moves the end to the point: the curve becomes a line between its ends; the joints of the end break.</summary>
        internal void MoveEnd(int index, XYZ point)
        {
            Reshape(index == 0 ? point : EndPoint(0), index == 0 ? EndPoint(1) : point);
        }

        /// <summary>The curve becomes the line between the points; the joints of an end that moves break.</summary>
        internal void Reshape(XYZ start, XYZ end)
        {
            var location = Location as LocationCurve ?? throw new InvalidOperationException("The element has no curve.");
            location.Curve = Line.CreateBound(start, end);
        }

        /// <summary>
        /// Moves the ends given (null: the end stays) to where what they are joined to has moved, keeping the joints
        /// (see <see cref="MEPJoints"/>); false, with nothing changed, when the element cannot take them.
        /// </summary>
        internal virtual bool FollowEnds(XYZ start, XYZ end)
        {
            if (!(Location is LocationCurve location))
            {
                return false;
            }
            start = start ?? EndPoint(0);
            end = end ?? EndPoint(1);
            if (start.DistanceTo(end) < Curve.ShortCurveTolerance)
            {
                return false;
            }
            location.Reshape(Line.CreateBound(start, end));
            return true;
        }

        /// <summary>Breaks the joints of the ends that the new curve moves away from where the old one had them.</summary>
        internal void BreakMovedEnds(Curve before, Curve after)
        {
            for (int index = 0; index < 2; index++)
            {
                if (before.GetEndPoint(index).DistanceTo(after.GetEndPoint(index)) > Connector.MoveTolerance)
                {
                    connectorManager.Lookup(index).DisconnectAll();
                }
            }
        }

        /// <summary>
        /// The box of the element: its ends widened by its radius across its axis (the box of a round pipe); a curve
        /// that is not a line by its tessellation.
        /// </summary>
        internal override IEnumerable<XYZ> BoxPoints()
        {
            if (!(Location is LocationCurve location) || !(location.Curve is Line line))
            {
                return base.BoxPoints();
            }
            double r = Diameter / 2;
            XYZ d = line.Direction;
            var widen = new XYZ(r * Math.Sqrt(Math.Max(0, 1 - d.X * d.X)), r * Math.Sqrt(Math.Max(0, 1 - d.Y * d.Y)),
                r * Math.Sqrt(Math.Max(0, 1 - d.Z * d.Z)));
            return new[] { line.GetEndPoint(0), line.GetEndPoint(1) }.SelectMany(p => new[] { p - widen, p + widen });
        }
    }
}

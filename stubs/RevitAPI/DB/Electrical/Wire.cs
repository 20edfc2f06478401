// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Electrical
{
    /// <summary>
    /// A wire drawn in a plan view through its vertices, of a wire type. Its two end connectors (Id 0 at the first
    /// vertex, 1 at the last) are electrical; an end joined to a device's connector starts (or ends) at that
    /// connector.
    /// </summary>
    public class Wire : MEPCurve
    {
        internal Wire()
        {
            AddTypeParameter();
        }

        /// <summary>The points the wire runs through, from its start to its end.</summary>
        internal List<XYZ> Vertices { get; } = new List<XYZ>();

        internal override Domain EndDomain => Domain.DomainElectrical;

        internal override ConnectorProfileType EndShape => ConnectorProfileType.Invalid;

        /// <summary>
        /// A new wire of the type in the view. Its vertices are the start connector's origin (when given), the
        /// vertex points, and the end connector's origin (when given); each given connector is joined to the wire's
        /// end there. Throws when that makes fewer than two vertices.
        /// </summary>
        public static Wire Create(Document document, ElementId wireTypeId, ElementId viewId, WiringType wiringType,
            IList<XYZ> vertexPoints, Connector startConnectorTo, Connector endConnectorTo)
        {
            if (document == null || vertexPoints == null)
            {
                throw new ArgumentNullException(document == null ? nameof(document) : nameof(vertexPoints));
            }
            if (!(document.Lookup(wireTypeId ?? ElementId.InvalidElementId) is WireType))
            {
                throw new ArgumentException("The id is not a wire type of the document.", nameof(wireTypeId));
            }
            if (!(document.Lookup(viewId ?? ElementId.InvalidElementId) is ViewPlan view))
            {
                throw new ArgumentException("The id is not a plan view of the document.", nameof(viewId));
            }
            foreach (Connector connector in new[] { startConnectorTo, endConnectorTo }.Where(c => c != null))
            {
                if (connector.OwnerElement?.Document != document || connector.Domain != Domain.DomainElectrical)
                {
                    throw new ArgumentException("The connector is not an electrical connector of the document.");
                }
            }
            var vertices = new List<XYZ>();
            if (startConnectorTo != null)
            {
                vertices.Add(startConnectorTo.Origin);
            }
            vertices.AddRange(vertexPoints.Select(p => p ?? throw new ArgumentNullException(nameof(vertexPoints))));
            if (endConnectorTo != null)
            {
                vertices.Add(endConnectorTo.Origin);
            }
            if (vertices.Count < 2)
            {
                throw new ArgumentException("A wire needs at least two vertices.", nameof(vertexPoints));
            }
            document.EnsureModifiable();
            var wire = new Wire
            {
                Category = document.Settings.Categories.get_Item(BuiltInCategory.OST_Wire),
                TypeId = wireTypeId,
                OwnerViewId = view.Id,
                LevelId = view.GenLevel?.Id ?? ElementId.InvalidElementId,
            };
            wire.Vertices.AddRange(vertices);
            document.AddElement(wire);
            if (startConnectorTo != null)
            {
                wire.ConnectorManager.Lookup(0).ConnectTo(startConnectorTo);
            }
            if (endConnectorTo != null)
            {
                wire.ConnectorManager.Lookup(1).ConnectTo(endConnectorTo);
            }
            return wire;
        }

        /// <summary>
        /// Puts a vertex before the one at the index (at the count: after the last). A new first or last vertex moves
        /// that end, which breaks its joint.
        /// </summary>
        public void InsertVertex(int index, XYZ vertexPoint)
        {
            if (vertexPoint == null)
            {
                throw new ArgumentNullException(nameof(vertexPoint));
            }
            if (index < 0 || index > Vertices.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            Document?.EnsureModifiable();
            Vertices.Insert(index, vertexPoint);
            if (index == 0)
            {
                ConnectorManager.Lookup(0).DisconnectAll();
            }
            if (index == Vertices.Count - 1)
            {
                ConnectorManager.Lookup(1).DisconnectAll();
            }
        }

        internal override XYZ EndPoint(int index)
        {
            return Vertices.Count == 0 ? null : index == 0 ? Vertices[0] : Vertices[Vertices.Count - 1];
        }

        internal override IEnumerable<XYZ> BoxPoints()
        {
            return Vertices;
        }
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A connection point of an element. An MEP curve's end connectors (Id 0 at the start, 1 at the end) sit at
    /// the ends of its curve and take its radius from its diameter; setting <see cref="Origin"/> moves that end,
    /// setting <see cref="Radius"/> its diameter. A family instance's connectors stand where its family puts
    /// them, in the instance's own axes (origin at its point, X along its hand, Y along its facing), and turn and
    /// move with it. A joint is kept on both sides (<see cref="ConnectTo"/>, <see cref="DisconnectFrom"/>) by the
    /// element id and connector id of the other side, so that a copy of an element is not joined to what the
    /// original is joined to, and a joint with a deleted element is gone.
    /// </summary>
    public class Connector : APIObject
    {
        /// <summary>How far (ft) an end may move before its joints break.</summary>
        internal const double MoveTolerance = 1.0e-6;

        private readonly List<Link> links = new List<Link>();
        private readonly XYZ localOrigin;
        private readonly XYZ localDirection;
        private readonly string sizeParameter;
        private readonly bool sizeIsDiameter;
        private double radius;

        /// <summary>An end connector of an MEP curve: where it is and how big follow the curve.</summary>
        internal Connector(ConnectorManager manager, int id, Domain domain, ConnectorProfileType shape)
        {
            ConnectorManager = manager;
            Id = id;
            ConnectorType = ConnectorType.End;
            Domain = domain;
            Shape = shape;
            Description = string.Empty;
        }

        /// <summary>
        /// A connector of a family instance at the point, facing outward along the direction, both in the instance's
        /// own axes. Its radius is the one given, or the value of the length parameter named (the instance's, else its
        /// type's; a diameter when <paramref name="sizeIsDiameter"/>), which then cannot be set on the connector.
        /// </summary>
        internal Connector(ConnectorManager manager, int id, Domain domain, XYZ localOrigin, XYZ localDirection,
            double radius, string sizeParameter, bool sizeIsDiameter)
            : this(manager, id, domain, domain == Domain.DomainPiping ? ConnectorProfileType.Round : ConnectorProfileType.Invalid)
        {
            this.localOrigin = localOrigin;
            this.localDirection = localDirection;
            this.radius = radius;
            this.sizeParameter = sizeParameter;
            this.sizeIsDiameter = sizeIsDiameter;
        }

        public ConnectorManager ConnectorManager { get; }

        /// <summary>The index of the connector within its element.</summary>
        public int Id { get; }

        public ConnectorType ConnectorType { get; }

        public Domain Domain { get; }

        public ConnectorProfileType Shape { get; }

        public string Description { get; internal set; }

        /// <summary>The direction of flow the family gives the connector.</summary>
        public FlowDirectionType Direction { get; internal set; }

        /// <summary>The kind of piping system the family made the connector for.</summary>
        public PipeSystemType PipeSystemType { get; internal set; }

        /// <summary>The element the connector belongs to (a new object for it at each call, as Revit gives).</summary>
        public Element Owner => Document.Wrap(OwnerElement);

        /// <summary>The element the connector belongs to, as the document holds it.</summary>
        internal Element OwnerElement => ConnectorManager.Owner;

        /// <summary>
        /// Where the connector is. Setting it moves the end of an MEP curve (its joints there break, as when the curve
        /// is reshaped); a family instance's connectors stand where the family puts them and cannot be moved alone.
        /// </summary>
        public XYZ Origin
        {
            get
            {
                switch (OwnerElement)
                {
                    case MEPCurve curve:
                        return curve.EndPoint(Id);
                    case FamilyInstance instance:
                        return PlacementOf(instance).OfPoint(localOrigin);
                    default:
                        return localOrigin;
                }
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }
                if (!(OwnerElement is MEPCurve curve))
                {
                    throw new InvalidOperationException("Only the origin of a connector of an MEP curve can be set.");
                }
                curve.Document?.EnsureModifiable();
                curve.MoveEnd(Id, value);
            }
        }

        /// <summary>
        /// The radius. An MEP curve's connectors have half its diameter, and setting it sets the diameter. A family
        /// instance's connector can be resized unless a parameter of the family drives its size or it is not round.
        /// </summary>
        public double Radius
        {
            get
            {
                if (OwnerElement is MEPCurve curve)
                {
                    return curve.Diameter / 2;
                }
                if (sizeParameter != null)
                {
                    double size = ParameterSize();
                    return sizeIsDiameter ? size / 2 : size;
                }
                return radius;
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), "The radius must be positive.");
                }
                if (Shape != ConnectorProfileType.Round)
                {
                    throw new InvalidOperationException("The connector is not round.");
                }
                if (OwnerElement is MEPCurve curve)
                {
                    curve.Diameter = value * 2;
                    return;
                }
                if (sizeParameter != null)
                {
                    throw new InvalidOperationException("The size of the connector is driven by the family parameter " + sizeParameter + ".");
                }
                OwnerElement?.Document?.EnsureModifiable();
                radius = value;
            }
        }

        /// <summary>True when the connector is joined to another.</summary>
        public bool IsConnected => Partners().Any();

        /// <summary>The connectors joined to this one.</summary>
        public ConnectorSet AllRefs
        {
            get
            {
                var set = new ConnectorSet();
                foreach (Connector other in Partners())
                {
                    set.Insert(other);
                }
                return set;
            }
        }

        /// <summary>
        /// Joins the connector to another of another element, in the same discipline. An end connector takes one
        /// joint: one that is joined already (to another) throws; a device's electrical connector takes many wires.
        /// </summary>
        public void ConnectTo(Connector connector)
        {
            if (connector == null)
            {
                throw new ArgumentNullException(nameof(connector));
            }
            if (connector == this || connector.OwnerElement == OwnerElement)
            {
                throw new ArgumentException("A connector cannot be joined to a connector of its own element.", nameof(connector));
            }
            if (connector.Domain != Domain)
            {
                throw new ArgumentException("The connectors belong to different disciplines.", nameof(connector));
            }
            if (OwnerElement?.Document == null || connector.OwnerElement?.Document != OwnerElement.Document)
            {
                throw new ArgumentException("The connectors are not in one document.", nameof(connector));
            }
            OwnerElement.Document.EnsureModifiable();
            List<Connector> mine = Partners().ToList();
            if (mine.Contains(connector))
            {
                return;
            }
            if ((mine.Count > 0 && !TakesManyWires) || (connector.IsConnected && !connector.TakesManyWires))
            {
                throw new InvalidOperationException("The connector is already connected.");
            }
            Prune();
            connector.Prune();
            links.Add(new Link(connector.OwnerElement.Id, connector.Id));
            connector.links.Add(new Link(OwnerElement.Id, Id));
        }

        /// <summary>True for a family instance's electrical connector: several wires may end at it.</summary>
        private bool TakesManyWires => Domain == Domain.DomainElectrical && OwnerElement is FamilyInstance;

        /// <summary>Breaks the joint with the other connector (nothing happens when they are not joined).</summary>
        public void DisconnectFrom(Connector connector)
        {
            if (connector == null)
            {
                throw new ArgumentNullException(nameof(connector));
            }
            OwnerElement?.Document?.EnsureModifiable();
            links.RemoveAll(l => connector.OwnerElement != null && l.OwnerId == connector.OwnerElement.Id && l.ConnectorId == connector.Id);
            connector.links.RemoveAll(l => OwnerElement != null && l.OwnerId == OwnerElement.Id && l.ConnectorId == Id);
        }

        /// <summary>Breaks every joint of the connector.</summary>
        internal void DisconnectAll()
        {
            foreach (Connector other in Partners().ToList())
            {
                DisconnectFrom(other);
            }
        }

        /// <summary>The connectors joined to this one: those its links name that name it back (none once its element is deleted).</summary>
        internal IEnumerable<Connector> Partners()
        {
            Element owner = OwnerElement;
            if (owner?.Document == null || !owner.Document.Holds(owner))
            {
                yield break;
            }
            foreach (Link link in links.ToList())
            {
                Connector other = Resolve(owner.Document, link);
                if (other != null && other.links.Any(back => back.OwnerId == owner.Id && back.ConnectorId == Id))
                {
                    yield return other;
                }
            }
        }

        /// <summary>The connectors of an element: an MEP curve's, or a family instance's MEP model's; null when it has none.</summary>
        internal static ConnectorManager ManagerOf(Element element)
        {
            switch (element)
            {
                case MEPCurve curve:
                    return curve.ConnectorManager;
                case FamilyInstance instance:
                    return instance.MEPModel?.ConnectorManager;
                default:
                    return null;
            }
        }

        /// <summary>The frame of a family instance: origin at its point (a line-based one: its curve's start), X along its hand, Y along its facing.</summary>
        internal static Transform PlacementOf(FamilyInstance instance)
        {
            Transform placement = Transform.Identity;
            switch (instance.Location)
            {
                case LocationPoint point:
                    placement.Origin = point.Point;
                    placement.BasisX = instance.HandOrientation;
                    placement.BasisY = instance.FacingOrientation;
                    placement.BasisZ = instance.HandOrientation.CrossProduct(instance.FacingOrientation);
                    break;
                case LocationCurve curve:
                    placement.Origin = curve.Curve.GetEndPoint(0);
                    break;
            }
            return placement;
        }

        /// <summary>Drops the links that name a connector no longer there or no longer joined back.</summary>
        private void Prune()
        {
            Element owner = OwnerElement;
            if (owner?.Document == null || !owner.Document.Holds(owner))
            {
                return;
            }
            links.RemoveAll(link =>
            {
                Connector other = Resolve(owner.Document, link);
                return other == null || !other.links.Any(back => back.OwnerId == owner.Id && back.ConnectorId == Id);
            });
        }

        private static Connector Resolve(Document document, Link link)
        {
            return ManagerOf(document.Lookup(link.OwnerId))?.Lookup(link.ConnectorId);
        }

        /// <summary>The value of the length parameter that drives the size: the instance's, else its type's.</summary>
        private double ParameterSize()
        {
            Element owner = OwnerElement;
            Parameter parameter = owner?.LookupParameter(sizeParameter);
            if (parameter == null && owner != null && owner.Document?.Lookup(owner.GetTypeId()) is Element type)
            {
                parameter = type.LookupParameter(sizeParameter);
            }
            return parameter != null && parameter.StorageType == StorageType.Double ? parameter.AsDouble() : 0;
        }

        /// <summary>One side of a joint: the other connector, by its element's id and its own id.</summary>
        private sealed class Link
        {
            internal Link(ElementId ownerId, int connectorId)
            {
                OwnerId = ownerId;
                ConnectorId = connectorId;
            }

            internal ElementId OwnerId { get; }

            internal int ConnectorId { get; }
        }
    }
}

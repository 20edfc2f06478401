// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A connection point of an element. Connected connectors refer to each other: <see cref="ConnectTo"/> and
    /// <see cref="DisconnectFrom"/> change both sides.
    /// </summary>
    public class Connector : APIObject
    {
        private readonly List<Connector> refs = new List<Connector>();
        private readonly XYZ origin;
        private readonly double radius;

        internal Connector(ConnectorManager manager, int id, ConnectorType connectorType, Domain domain,
            ConnectorProfileType shape, XYZ origin, double radius)
        {
            ConnectorManager = manager;
            Id = id;
            ConnectorType = connectorType;
            Domain = domain;
            Shape = shape;
            this.origin = origin;
            this.radius = radius;
        }

        public ConnectorManager ConnectorManager { get; }

        /// <summary>The index of the connector within its element.</summary>
        public int Id { get; }

        public ConnectorType ConnectorType { get; }

        public Domain Domain { get; }

        public ConnectorProfileType Shape { get; }

        public string Description { get; internal set; }

        public FlowDirectionType Direction { get; internal set; }

        public PipeSystemType PipeSystemType { get; internal set; }

        public Element Owner => ConnectorManager.Owner;

        /// <summary>Setting it moves the owner's end, a model edit.</summary>
        public XYZ Origin
        {
            get => origin;
            set => throw new NotImplementedException("Connector.Origin");
        }

        /// <summary>Setting it resizes the owner, a model edit.</summary>
        public double Radius
        {
            get => radius;
            set => throw new NotImplementedException("Connector.Radius");
        }

        public bool IsConnected => refs.Count > 0;

        /// <summary>The connectors joined to this one.</summary>
        public ConnectorSet AllRefs
        {
            get
            {
                var set = new ConnectorSet();
                foreach (Connector other in refs)
                {
                    set.Insert(other);
                }
                return set;
            }
        }

        public void ConnectTo(Connector connector)
        {
            if (connector == null)
            {
                throw new ArgumentNullException(nameof(connector));
            }
            if (connector == this || refs.Contains(connector))
            {
                return;
            }
            refs.Add(connector);
            connector.refs.Add(this);
        }

        public void DisconnectFrom(Connector connector)
        {
            if (connector == null)
            {
                throw new ArgumentNullException(nameof(connector));
            }
            refs.Remove(connector);
            connector.refs.Remove(this);
        }
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The connectors of one element (an MEP curve, or a family instance's MEP model).</summary>
    public class ConnectorManager : APIObject
    {
        private readonly List<Connector> connectors = new List<Connector>();

        internal ConnectorManager(Element owner)
        {
            Owner = owner;
        }

        /// <summary>The element the connectors belong to.</summary>
        internal Element Owner { get; }

        /// <summary>The connectors, in the order of their ids.</summary>
        public ConnectorSet Connectors
        {
            get
            {
                var set = new ConnectorSet();
                foreach (Connector connector in connectors)
                {
                    set.Insert(connector);
                }
                return set;
            }
        }

        /// <summary>The connector with the id, or null.</summary>
        internal Connector Lookup(int id)
        {
            return connectors.Find(c => c.Id == id);
        }

        internal void Add(Connector connector)
        {
            connectors.Add(connector);
        }
    }
}

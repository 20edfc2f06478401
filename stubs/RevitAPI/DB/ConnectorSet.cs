// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A set of connectors, enumerated in the order they were inserted.</summary>
    public class ConnectorSet : APIObject, IEnumerable
    {
        private readonly List<Connector> items = new List<Connector>();

        public int Size => items.Count;

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        /// <summary>Adds the connector unless the set holds it already.</summary>
        internal bool Insert(Connector connector)
        {
            if (connector == null || items.Contains(connector))
            {
                return false;
            }
            items.Add(connector);
            return true;
        }
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The MEP side of a family instance; null <see cref="ConnectorManager"/> when its family has no connectors.</summary>
    public class MEPModel : APIObject
    {
        internal MEPModel(ConnectorManager connectorManager)
        {
            ConnectorManager = connectorManager;
        }

        public ConnectorManager ConnectorManager { get; }

        /// <summary>The MEP model of a new instance of the symbol: the connectors its family defines (ids from 1).</summary>
        internal static MEPModel For(FamilyInstance instance, FamilySymbol symbol)
        {
            if (symbol == null || symbol.ConnectorDefinitions.Count == 0)
            {
                return new MEPModel(null);
            }
            var manager = new ConnectorManager(instance);
            for (int i = 0; i < symbol.ConnectorDefinitions.Count; i++)
            {
                manager.Add(symbol.ConnectorDefinitions[i].Make(manager, i + 1));
            }
            return new MEPModel(manager);
        }
    }
}

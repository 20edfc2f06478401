// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The connectors of one element.</summary>
    public class ConnectorManager : APIObject
    {
        internal ConnectorManager(Element owner)
        {
            Owner = owner;
        }

        internal Element Owner { get; }

        public ConnectorSet Connectors { get; } = new ConnectorSet();
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A pipe or wire: a curve-driven element with connectors at its ends.</summary>
    public class MEPCurve : Element
    {
        public ConnectorManager ConnectorManager => throw new NotImplementedException("MEPCurve.ConnectorManager");

        public MEPSystem MEPSystem => throw new NotImplementedException("MEPCurve.MEPSystem");

        /// <summary>The level the element is drawn from.</summary>
        public Level ReferenceLevel => Document?.GetElement(LevelId) as Level;
    }
}

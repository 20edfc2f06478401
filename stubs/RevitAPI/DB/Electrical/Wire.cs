// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Electrical
{
    public class Wire : MEPCurve
    {
        /// <summary>A new wire in the view through the vertices, joined to the connectors that are not null.</summary>
        public static Wire Create(Document document, ElementId wireTypeId, ElementId viewId, WiringType wiringType,
            IList<XYZ> vertexPoints, Connector startConnectorTo, Connector endConnectorTo)
        {
            throw new NotImplementedException("Wire.Create");
        }

        public void InsertVertex(int index, XYZ vertexPoint)
        {
            throw new NotImplementedException("Wire.InsertVertex");
        }
    }
}

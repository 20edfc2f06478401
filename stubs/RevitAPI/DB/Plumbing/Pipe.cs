// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB.Plumbing
{
    public class Pipe : MEPCurve
    {
        /// <summary>A new pipe of the given system type and pipe type from start to end on the level.</summary>
        public static Pipe Create(Document document, ElementId systemTypeId, ElementId pipeTypeId, ElementId levelId,
            XYZ startPoint, XYZ endPoint)
        {
            throw new NotImplementedException("Pipe.Create");
        }

        /// <summary>A new pipe from the connector to the end point, joined to the connector, in its system.</summary>
        public static Pipe Create(Document document, ElementId pipeTypeId, ElementId levelId, Connector startConnector,
            XYZ endPoint)
        {
            throw new NotImplementedException("Pipe.Create");
        }
    }
}

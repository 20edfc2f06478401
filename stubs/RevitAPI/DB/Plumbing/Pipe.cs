// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB.Plumbing
{
    /// <summary>
    /// A pipe along its location line: its type, system type, diameter, reference level, and offset (the height
    /// of its start above the level; setting it moves the pipe up or down).
    /// </summary>
    public class Pipe : MEPCurve
    {
        public Pipe()
        {
            AddTypeParameter();
            AddParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, 0.0);
            AddParameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM, ElementId.InvalidElementId);
            AddParameter(BuiltInParameter.RBS_START_LEVEL_PARAM, e => e.LevelId, (e, v) => e.LevelId = (ElementId)v);
            AddParameter(BuiltInParameter.RBS_OFFSET_PARAM,
                e => e.Location is LocationCurve c ? c.Curve.GetEndPoint(0).Z - (((MEPCurve)e).ReferenceLevel?.Elevation ?? 0) : (object)null,
                (e, v) =>
                {
                    if (e.Location is LocationCurve c)
                    {
                        double rise = (double)v + (((MEPCurve)e).ReferenceLevel?.Elevation ?? 0) - c.Curve.GetEndPoint(0).Z;
                        c.Transform(Transform.CreateTranslation(new XYZ(0, 0, rise)));
                    }
                });
            AddParameter(BuiltInParameter.RBS_PIPE_SLOPE, 0.0);
        }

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

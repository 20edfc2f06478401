// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Linq;

namespace Autodesk.Revit.DB.Plumbing
{
    public static class PlumbingUtils
    {
        /// <summary>
        /// Splits the pipe at the point (on it, not at an end) into two pipes: the pipe keeps the part from its start
        /// to the point, a new pipe (a copy: same type, size, system) takes the rest and what was joined at the end.
        /// The two parts are not joined. Gives the id of the new pipe.
        /// </summary>
        public static ElementId BreakCurve(Document document, ElementId pipeId, XYZ ptBreak)
        {
            if (document == null || pipeId == null || ptBreak == null)
            {
                throw new ArgumentNullException(document == null ? nameof(document) : pipeId == null ? nameof(pipeId) : nameof(ptBreak));
            }
            var pipe = document.Lookup(pipeId) as MEPCurve;
            if (!(pipe?.Location is LocationCurve location) || !(location.Curve is Line line))
            {
                throw new ArgumentException("The id is not a straight pipe of the document.", nameof(pipeId));
            }
            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            if (line.Distance(ptBreak) > Connector.MoveTolerance * 1000
                || ptBreak.DistanceTo(start) < Curve.ShortCurveTolerance || ptBreak.DistanceTo(end) < Curve.ShortCurveTolerance)
            {
                throw new ArgumentException("The point is not on the pipe, away from its ends.", nameof(ptBreak));
            }
            document.EnsureModifiable();
            XYZ point = line.Project(ptBreak).XYZPoint;
            Connector endJoint = pipe.ConnectorManager.Lookup(1).AllRefs.Cast<Connector>().FirstOrDefault();
            ElementId copyId = ElementTransformUtils.CopyElement(document, pipeId, XYZ.Zero).First();
            var rest = (MEPCurve)document.Lookup(copyId);
            pipe.Reshape(start, point);
            rest.Reshape(point, end);
            if (endJoint != null)
            {
                rest.ConnectorManager.Lookup(1).ConnectTo(endJoint);
            }
            return copyId;
        }
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB.Plumbing
{
    /// <summary>
    /// A pipe along its location line: its type, system type, diameter, reference level, and offset (the height
    /// of its start above the level; setting it moves the pipe up or down, taking the fittings joined to it along).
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
                        Transform move = Transform.CreateTranslation(new XYZ(0, 0, rise));
                        if (e.Document != null)
                        {
                            e.Document.TransformElements(new[] { e }, move);
                        }
                        else
                        {
                            c.Transform(move);
                        }
                    }
                });
            AddParameter(BuiltInParameter.RBS_PIPE_SLOPE, 0.0);
            AddParameter("外径", ParameterType.Length, e => ((Pipe)e).OuterDiameter, null);
        }

        /// <summary>
        /// The outside diameter (外径): the one the pipe type lists for the pipe's diameter, else the diameter itself.
        /// </summary>
        private double OuterDiameter
        {
            get
            {
                double diameter = get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
                PipeType pipeType = Document?.Lookup(TypeId) as PipeType;
                foreach (System.Collections.Generic.KeyValuePair<double, double> size in pipeType?.OuterDiameters ?? new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<double, double>>())
                {
                    if (Math.Abs(size.Key - diameter) < 1e-6)
                    {
                        return size.Value;
                    }
                }
                return diameter;
            }
        }

        /// <summary>
        /// A new pipe of the pipe type and system type from start to end on the level, as wide as the pipe type's
        /// default size.
        /// </summary>
        public static Pipe Create(Document document, ElementId systemTypeId, ElementId pipeTypeId, ElementId levelId,
            XYZ startPoint, XYZ endPoint)
        {
            if (document == null || startPoint == null || endPoint == null)
            {
                throw new ArgumentNullException(document == null ? nameof(document) : startPoint == null ? nameof(startPoint) : nameof(endPoint));
            }
            if (!(document.Lookup(systemTypeId ?? ElementId.InvalidElementId) is PipingSystemType))
            {
                throw new ArgumentException("The id is not a piping system type of the document.", nameof(systemTypeId));
            }
            return Make(document, pipeTypeId, levelId, startPoint, endPoint, systemTypeId, null);
        }

        /// <summary>
        /// A new pipe from the connector to the end point, joined to the connector: as wide as the connector, in the
        /// system of what the connector belongs to (see <see cref="SystemTypeAt"/>).
        /// </summary>
        public static Pipe Create(Document document, ElementId pipeTypeId, ElementId levelId, Connector startConnector,
            XYZ endPoint)
        {
            if (document == null || startConnector == null || endPoint == null)
            {
                throw new ArgumentNullException(document == null ? nameof(document) : startConnector == null ? nameof(startConnector) : nameof(endPoint));
            }
            if (startConnector.OwnerElement?.Document != document || startConnector.Domain != Domain.DomainPiping)
            {
                throw new ArgumentException("The connector is not a piping connector of the document.", nameof(startConnector));
            }
            if (startConnector.IsConnected)
            {
                throw new ArgumentException("The connector is already connected.", nameof(startConnector));
            }
            ElementId systemTypeId = SystemTypeAt(document, startConnector);
            Pipe pipe = Make(document, pipeTypeId, levelId, startConnector.Origin, endPoint, systemTypeId, startConnector.Radius * 2);
            pipe.ConnectorManager.Lookup(0).ConnectTo(startConnector);
            return pipe;
        }

        /// <summary>
        /// The system type a pipe drawn from the connector gets: its pipe's, else that of a pipe joined to its family
        /// instance, else the document's first piping system type.
        /// </summary>
        private static ElementId SystemTypeAt(Document document, Connector connector)
        {
            if (connector.OwnerElement is MEPCurve curve && curve.MEPSystem != null)
            {
                return curve.MEPSystem.GetTypeId();
            }
            foreach (Connector own in Connector.ManagerOf(connector.OwnerElement)?.Connectors ?? new ConnectorSet())
            {
                foreach (Connector joined in own.AllRefs)
                {
                    if (joined.OwnerElement is MEPCurve other && other.MEPSystem != null)
                    {
                        return other.MEPSystem.GetTypeId();
                    }
                }
            }
            foreach (Element element in document.Elements)
            {
                if (element is PipingSystemType)
                {
                    return element.Id;
                }
            }
            throw new InvalidOperationException("The document has no piping system type.");
        }

        private static Pipe Make(Document document, ElementId pipeTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint,
            ElementId systemTypeId, double? diameter)
        {
            var pipeType = document.Lookup(pipeTypeId ?? ElementId.InvalidElementId) as PipeType
                ?? throw new ArgumentException("The id is not a pipe type of the document.", nameof(pipeTypeId));
            if (!(document.Lookup(levelId ?? ElementId.InvalidElementId) is Level))
            {
                throw new ArgumentException("The id is not a level of the document.", nameof(levelId));
            }
            document.EnsureModifiable();
            // Throws ArgumentsInconsistentException when the points are too close.
            Line line = Line.CreateBound(startPoint, endPoint);
            var pipe = new Pipe
            {
                Category = document.Settings.Categories.get_Item(BuiltInCategory.OST_PipeCurves),
                LevelId = levelId,
                TypeId = pipeType.Id,
                Location = new LocationCurve(line),
            };
            pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Initialize(diameter ?? pipeType.DefaultDiameter);
            pipe.get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM).Initialize(systemTypeId);
            return document.AddElement(pipe);
        }
    }
}

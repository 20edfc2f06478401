// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Fittings between pipe ends (<see cref="Creation.Document.NewElbowFitting"/>, NewTeeFitting, NewCrossFitting,
    /// NewUnionFitting). The fitting is an instance of the family type the first pipe's type prefers for the kind
    /// (its routing preferences' first rule of the group). It stands at the joint: where the pipes' lines meet (a
    /// tee: where the branch meets the run; a union: between the two ends). Each pipe's end is cut back or drawn
    /// out to the fitting, which reaches from the joint along each pipe by its type's length parameter 中心到端点, or
    /// by the widest pipe's diameter when it has none; there the fitting has a connector as wide as that pipe,
    /// joined to the pipe's end. The fitting's axes: X towards the first pipe, Z across the plane of the pipes.
    /// </summary>
    internal static class MEPFittings
    {
        /// <summary>The family parameter of a fitting's reach from its centre to each end.</summary>
        internal const string ReachParameter = "中心到端点";

        /// <summary>The sine of the largest angle by which lines still count as parallel (about 0.06°).</summary>
        private const double ParallelSine = 1.0e-3;

        /// <summary>The cosine of the largest angle by which two ends of a run may turn from a straight line (about 2.6°).</summary>
        private const double StraightCosine = 0.999;

        internal static FamilyInstance Insert(Document document, RoutingPreferenceRuleGroupType group, params Connector[] connectors)
        {
            if (connectors.Any(c => c == null))
            {
                throw new ArgumentNullException(nameof(connectors));
            }
            var pipes = new MEPCurve[connectors.Length];
            var lines = new Line[connectors.Length];
            for (int i = 0; i < connectors.Length; i++)
            {
                pipes[i] = connectors[i].OwnerElement as MEPCurve;
                if (pipes[i] == null || pipes[i].Document != document || connectors[i].Id > 1)
                {
                    throw new ArgumentException("Connector " + (i + 1) + " is not an end of a pipe of the document.", nameof(connectors));
                }
                lines[i] = (pipes[i].Location as LocationCurve)?.Curve as Line
                    ?? throw new ArgumentException("Connector " + (i + 1) + " is not on a straight pipe.", nameof(connectors));
            }
            if (pipes.Distinct().Count() != pipes.Length)
            {
                throw new ArgumentException("The connectors must be on different pipes.", nameof(connectors));
            }
            document.EnsureModifiable();
            foreach (Connector connector in connectors)
            {
                if (connector.Partners().Any(other => !connectors.Contains(other)))
                {
                    throw new InvalidOperationException("A connector is already connected to another element.");
                }
            }
            FamilySymbol symbol = FittingOf(document, pipes[0], group);
            XYZ joint = JointOf(group, connectors, lines, pipes.Max(p => p.Diameter / 2));
            double reach = ReachOf(symbol, pipes);

            var outward = new XYZ[connectors.Length];
            var ends = new XYZ[connectors.Length];
            for (int i = 0; i < connectors.Length; i++)
            {
                XYZ far = pipes[i].EndPoint(1 - connectors[i].Id);
                if (far.DistanceTo(joint) < reach + Curve.ShortCurveTolerance)
                {
                    throw new InvalidOperationException("Pipe " + (i + 1) + " is too short for the fitting.");
                }
                outward[i] = (far - joint).Normalize();
                ends[i] = joint + outward[i] * reach;
            }
            CheckDirections(group, outward);

            foreach (Connector connector in connectors)
            {
                connector.DisconnectAll();
            }
            for (int i = 0; i < connectors.Length; i++)
            {
                pipes[i].MoveEnd(connectors[i].Id, ends[i]);
            }
            FamilyInstance fitting = Place(document, symbol, pipes[0].LevelId, joint, outward);
            var manager = new ConnectorManager(fitting);
            Transform inverse = Connector.PlacementOf(fitting).Inverse;
            for (int i = 0; i < connectors.Length; i++)
            {
                manager.Add(new Connector(manager, i + 1, Domain.DomainPiping, inverse.OfPoint(ends[i]), inverse.OfVector(outward[i]),
                    pipes[i].Diameter / 2, null, false));
            }
            fitting.MEPModel = new MEPModel(manager);
            for (int i = 0; i < connectors.Length; i++)
            {
                connectors[i].ConnectTo(manager.Lookup(i + 1));
            }
            return fitting;
        }

        /// <summary>The family type the pipe's type prefers for the kind of fitting.</summary>
        private static FamilySymbol FittingOf(Document document, MEPCurve pipe, RoutingPreferenceRuleGroupType group)
        {
            RoutingPreferenceManager preferences = (document.Lookup(pipe.GetTypeId()) as PipeType)?.RoutingPreferenceManager;
            if (preferences == null || preferences.GetNumberOfRules(group) == 0
                || !(document.Lookup(preferences.GetRule(group, 0).MEPPartId) is FamilySymbol symbol))
            {
                throw new InvalidOperationException("The pipe type has no fitting of the group " + group + " in its routing preferences.");
            }
            return symbol;
        }

        /// <summary>The point where the fitting stands; throws when the pipes do not meet as the kind of fitting needs.</summary>
        private static XYZ JointOf(RoutingPreferenceRuleGroupType group, Connector[] connectors, Line[] lines, double slack)
        {
            double tolerance = Math.Max(slack, Curve.ShortCurveTolerance);
            switch (group)
            {
                case RoutingPreferenceRuleGroupType.Elbows:
                    return Meeting(lines[0], lines[1], tolerance, false);
                case RoutingPreferenceRuleGroupType.Unions:
                    Meeting(lines[0], lines[1], tolerance, true);
                    XYZ middle = (connectors[0].Origin + connectors[1].Origin) / 2;
                    return Unbound(lines[0]).Project(middle).XYZPoint;
                case RoutingPreferenceRuleGroupType.Junctions:
                    Meeting(lines[0], lines[1], tolerance, true);
                    XYZ onBranch = Meeting(lines[0], lines[2], tolerance, false);
                    return Unbound(lines[0]).Project(onBranch).XYZPoint;
                case RoutingPreferenceRuleGroupType.Crosses:
                    Meeting(lines[0], lines[1], tolerance, true);
                    Meeting(lines[2], lines[3], tolerance, true);
                    return Meeting(lines[0], lines[2], tolerance, false);
                default:
                    throw new ArgumentException("No fitting is made for the group " + group + ".", nameof(group));
            }
        }

        /// <summary>
        /// Where two lines meet (the middle of their nearest points), or, for <paramref name="parallel"/>, a check that
        /// they lie on one line; throws when they do not.
        /// </summary>
        private static XYZ Meeting(Line a, Line b, double tolerance, bool parallel)
        {
            XYZ p = a.GetEndPoint(0);
            XYZ q = b.GetEndPoint(0);
            XYZ d = a.Direction;
            XYZ e = b.Direction;
            double sine = d.CrossProduct(e).GetLength();
            if (parallel)
            {
                if (sine > ParallelSine || Unbound(a).Distance(q) > tolerance)
                {
                    throw new InvalidOperationException("The pipes of a run do not lie on one line.");
                }
                return null;
            }
            if (sine <= ParallelSine)
            {
                throw new InvalidOperationException("The pipes are parallel: they do not meet at one point.");
            }
            // The nearest points p + s d and q + t e of the two lines.
            XYZ w = p - q;
            double de = d.DotProduct(e);
            double denominator = 1 - de * de;
            double s = (de * e.DotProduct(w) - d.DotProduct(w)) / denominator;
            double t = (e.DotProduct(w) - de * d.DotProduct(w)) / denominator;
            XYZ onA = p + d * s;
            XYZ onB = q + e * t;
            if (onA.DistanceTo(onB) > tolerance)
            {
                throw new InvalidOperationException("The pipes do not meet.");
            }
            return (onA + onB) / 2;
        }

        /// <summary>Throws when the pipes leave the joint in directions the kind of fitting cannot take.</summary>
        private static void CheckDirections(RoutingPreferenceRuleGroupType group, XYZ[] outward)
        {
            bool straight(int i, int j) => outward[i].DotProduct(outward[j]) <= -StraightCosine;
            bool apart(int i, int j) => Math.Abs(outward[i].DotProduct(outward[j])) < StraightCosine;
            bool fits;
            switch (group)
            {
                case RoutingPreferenceRuleGroupType.Elbows:
                    fits = apart(0, 1);
                    break;
                case RoutingPreferenceRuleGroupType.Unions:
                    fits = straight(0, 1);
                    break;
                case RoutingPreferenceRuleGroupType.Junctions:
                    fits = straight(0, 1) && apart(0, 2);
                    break;
                default:
                    fits = straight(0, 1) && straight(2, 3) && apart(0, 2);
                    break;
            }
            if (!fits)
            {
                throw new InvalidOperationException("The pipes do not leave the joint as a fitting of the group " + group + " needs.");
            }
        }

        /// <summary>The fitting's reach: its type's 中心到端点 (a type or instance parameter), else the widest pipe's diameter.</summary>
        private static double ReachOf(FamilySymbol symbol, MEPCurve[] pipes)
        {
            Parameter reach = symbol.LookupParameter(ReachParameter)
                ?? symbol.InstanceParameters.FirstOrDefault(p => p.Definition.Name == ReachParameter);
            if (reach != null && reach.StorageType == StorageType.Double && reach.AsDouble() > 0)
            {
                return reach.AsDouble();
            }
            return pipes.Max(p => p.Diameter);
        }

        /// <summary>A new instance of the fitting type at the joint, X along the first pipe, Z across the pipes' plane.</summary>
        private static FamilyInstance Place(Document document, FamilySymbol symbol, ElementId levelId, XYZ joint, XYZ[] outward)
        {
            XYZ x = outward[0];
            XYZ z = outward.Skip(1).Select(o => x.CrossProduct(o)).FirstOrDefault(n => n.GetLength() > ParallelSine);
            if (z == null)
            {
                z = x.CrossProduct(Math.Abs(x.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX);
            }
            z = z.Normalize();
            XYZ y = z.CrossProduct(x).Normalize();
            symbol.Activate();
            var fitting = new FamilyInstance
            {
                Category = symbol.Category,
                TypeId = symbol.Id,
                LevelId = levelId,
                Location = new LocationPoint(joint, Math.Atan2(x.Y, x.X)),
                HandOrientation = x,
                FacingOrientation = y,
            };
            foreach (Parameter parameter in symbol.InstanceParameters)
            {
                fitting.AddParameter(parameter.Definition.Name, parameter.Definition.ParameterType, parameter.Value);
            }
            fitting.AddElevationParameter();
            return document.AddElement(fitting);
        }

        private static Curve Unbound(Line line)
        {
            Curve copy = line.Clone();
            copy.MakeUnbound();
            return copy;
        }
    }
}

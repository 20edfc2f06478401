// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// What a move does to joints (<see cref="Document.TransformElements"/>): the fittings and accessories joined to a
    /// moved element move with it (and so on along chains of them); the end of a pipe joined to a moved element
    /// follows the connector it is joined to (the pipe stretches, its other end stays); a joint with any other
    /// element that stays (a fixture, equipment) breaks.
    /// </summary>
    internal static class MEPJoints
    {
        /// <summary>Adds to the moved elements the fittings and accessories joined to them.</summary>
        internal static void AddInlineParts(List<Element> moved)
        {
            for (int i = 0; i < moved.Count; i++)
            {
                foreach (Connector connector in Connectors(moved[i]))
                {
                    foreach (Connector other in connector.Partners())
                    {
                        if (other.OwnerElement is FamilyInstance part && IsInline(part) && !moved.Contains(part))
                        {
                            moved.Add(part);
                        }
                    }
                }
            }
        }

        /// <summary>After the move: pipe ends joined to moved elements follow them; other joints with elements that stayed break.</summary>
        internal static void FollowMoved(ICollection<Element> moved)
        {
            var targets = new Dictionary<MEPCurve, XYZ[]>();
            var joints = new Dictionary<MEPCurve, List<Connector[]>>();
            foreach (Element element in moved)
            {
                foreach (Connector connector in Connectors(element))
                {
                    foreach (Connector other in connector.Partners().ToList())
                    {
                        if (moved.Contains(other.OwnerElement))
                        {
                            continue;
                        }
                        if (other.OwnerElement is MEPCurve curve && other.Id < 2)
                        {
                            if (!targets.ContainsKey(curve))
                            {
                                targets.Add(curve, new XYZ[2]);
                                joints.Add(curve, new List<Connector[]>());
                            }
                            targets[curve][other.Id] = connector.Origin;
                            joints[curve].Add(new[] { connector, other });
                        }
                        else
                        {
                            connector.DisconnectFrom(other);
                        }
                    }
                }
            }
            foreach (KeyValuePair<MEPCurve, XYZ[]> pair in targets)
            {
                if (!pair.Key.FollowEnds(pair.Value[0], pair.Value[1]))
                {
                    foreach (Connector[] joint in joints[pair.Key])
                    {
                        joint[0].DisconnectFrom(joint[1]);
                    }
                }
            }
        }

        /// <summary>True for a family instance that sits in a run: a pipe or duct fitting, a pipe accessory.</summary>
        private static bool IsInline(FamilyInstance instance)
        {
            int category = instance.Category?.Id.IntegerValue ?? 0;
            return category == (int)BuiltInCategory.OST_PipeFitting || category == (int)BuiltInCategory.OST_PipeAccessory
                || category == (int)BuiltInCategory.OST_DuctFitting;
        }

        private static IEnumerable<Connector> Connectors(Element element)
        {
            return Connector.ManagerOf(element)?.Connectors.Cast<Connector>() ?? Enumerable.Empty<Connector>();
        }
    }
}

/*
 * Tidies a chain of room outline model lines held in list order. ShortDeleteAndMerge treats the
 * list as a ring. When a segment is no longer than minLen millimetres and its two neighbours are
 * parallel, it deletes the segment, shifts the previous neighbour onto the next one's line, and
 * replaces both with one line spanning their farthest endpoints. ClosedTreatment tries to build a
 * CurveLoop. If that throws, it finds the endpoints used by only one curve, and when there are
 * exactly two it extends those curves to the intersection of their unbounded lines. Both methods
 * edit the document, so they must run inside an open transaction.
 */
namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common

{
    using Autodesk.Revit.DB;
    using ObnoRex.RevitCommon.ExpansionModule;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// 房间线工具
    /// </summary>
    public static class ModelCurveHelp
    {
        /// <summary>
        /// 删除极小的线 并合并
        /// </summary>
        /// <param name="modelCurves"></param>
        /// <param name="minLen">预洗的线Range长度</param>
        public static List<ModelCurve> ShortDeleteAndMerge(this List<ModelCurve> modelCurves, Document Doc, double minLen = 120)
        {
            // The first curve's level is used for the plane of every merged line, and an empty
            // list throws here from First().
            SketchPlane sketchPlane = SketchPlane.Create(Doc, modelCurves.First().LevelId);

            for (int i = 0; i < modelCurves.Count; i++)
            {
                ModelCurve current = modelCurves[i];
                Curve curve = current.GetCurve();

                // minLen is in millimetres and is divided by 304.8 into Revit's internal feet, so
                // the default of 120 mm is about 0.394 ft.
                if (curve.Length <= minLen / 304.8)
                {
                    ModelCurve frontCurve = null;
                    ModelCurve rearCurve = null;
                    int index = 0;

                    // Neighbours wrap around the ring. A middle item uses i-1 and i+1, the first
                    // item uses the last and the second, and the last item uses the second-last
                    // and the first.
                    if (i != 0 && i != modelCurves.Count - 1)
                    {
                        frontCurve = modelCurves[i - 1];
                        rearCurve = modelCurves[i + 1];
                        // In the middle case the merged line replaces the front neighbour's slot.
                        // At either end of the list it is inserted at position 0.
                        index = i - 1;
                    }
                    else if (i == 0)
                    {
                        frontCurve = modelCurves[modelCurves.Count - 1];
                        rearCurve = modelCurves[i + 1];
                        index = 0;
                    }
                    else if (i == modelCurves.Count - 1)
                    {
                        frontCurve = modelCurves[i - 1];
                        rearCurve = modelCurves[0];
                        index = 0;
                    }
                    if (frontCurve != null && rearCurve != null)
                    {

                        Curve curve5 = frontCurve.GetCurve();
                        Curve curve2 = rearCurve.GetCurve();

                        if (CurveRelationUtil.IsParallelJudgment(curve5, curve2, true))
                        {
                            // Projecting the rear curve's start onto the front curve's unbounded
                            // line gives the foot of the perpendicular, and newVector is the
                            // offset between the two parallel lines. Example: front on y = 0 and
                            // rear starting at (5,0.1,0) give a foot of (5,0,0) and a vector of
                            // (0,0.1,0).
                            Curve Clone = curve5.Clone();
                            Clone.MakeUnbound();
                            XYZ newPoint = Clone.Project(curve2.GetEndPoint(0)).XYZPoint;
                            XYZ newVector = curve2.GetEndPoint(0).Subtract(newPoint);

                            //移动线
                            modelCurves.Remove(current);
                            // Removing the item shifts later items down; i is stepped back below
                            // so that the item after the rear neighbour is still examined.
                            Doc.Delete(current.Id);

                            // Moving the front curve by that offset puts it on the rear curve's
                            // line, so the two become collinear before merging.
                            ElementTransformUtils.MoveElement(Doc, frontCurve.Id, newVector);

                            // Regenerating makes the next GetCurve() return the moved geometry
                            // rather than the old position.
                            Doc.Regenerate();

                            Curve mainCurve = frontCurve.GetCurve();

                            XYZ point1 = null;
                            XYZ point2 = null;
                            double maxLength = double.MinValue;
                            // Of the four endpoint pairs, the farthest-apart pair becomes the
                            // merged line so it covers both pieces. Example: front (0,0)-(3,0) and
                            // rear (3.2,0)-(8,0) give (0,0)-(8,0).
                            for (int q = 0; q < 2; q++)
                            {
                                for (int j = 0; j < 2; j++)
                                {
                                    var length = mainCurve.GetEndPoint(q).DistanceTo(curve2.GetEndPoint(j));
                                    if (length > maxLength)
                                    {
                                        maxLength = length;
                                        point1 = mainCurve.GetEndPoint(q);
                                        point2 = curve2.GetEndPoint(j);
                                    }
                                }
                            }
                            // Both neighbours are dropped from the list before their elements are
                            // deleted.
                            modelCurves.Remove(frontCurve);
                            modelCurves.Remove(rearCurve);

                            Doc.Delete(frontCurve.Id);
                            Doc.Delete(rearCurve.Id);

                            // The merged line is drawn on the plane created from the first curve's
                            // level.
                            ModelCurve newModel =
                            Doc.Create.NewModelCurve(Line.CreateBound(point1, point2), sketchPlane);
                            if (newModel != null)
                            {
                                modelCurves.Insert(index, newModel);
                                // In the middle of the list the merged line sits at i - 1 and the
                                // item after the rear neighbour has moved down to i.
                                if (index == i - 1)
                                {
                                    i--;
                                }
                            }
                        }
                    }

                }

            }

            return modelCurves;
        }

        /// <summary>
        /// 封闭处理
        /// </summary>
        /// <param name="modelCurves"></param>
        public static void ClosedTreatment(this List<ModelCurve> modelCurves, Document Doc)
        {
            // If CurveLoop.Create succeeds, the curves already chain end to end and the method
            // returns without edits. Any exception in this block sends control to the repair
            // below.
            try
            {
                List<Curve> cs = modelCurves.ConvertAll(delegate (ModelCurve x) { return (x.Location as LocationCurve).Curve; });

                CurveLoop currentProfile = CurveLoop.Create(cs);

                var direction = currentProfile.IsCounterclockwise(XYZ.BasisZ);
            }
            catch (System.Exception)
            {


                // Endpoints are keyed by their coordinate text. Two ends match only when they
                // print identically, so nearly coinciding points count as separate.
                Dictionary<string, List<ModelCurve>> dicXYZ = new Dictionary<string, List<ModelCurve>>();

                foreach (ModelCurve curve in modelCurves)
                {
                    Curve line = curve.GetCurve();
                    var startPoint = line.GetEndPoint(0);

                    var startPointStr = startPoint.X.ToString() + "," + startPoint.Y.ToString() + "," + startPoint.Z.ToString();
                    var endPoint = line.GetEndPoint(1);
                    var endPointStr = endPoint.X.ToString() + "," + endPoint.Y.ToString() + "," + endPoint.Z.ToString();
                    if (!dicXYZ.ContainsKey(startPointStr))
                    {
                        dicXYZ.Add(startPointStr, new List<ModelCurve>() { curve });
                    }
                    else
                    {
                        dicXYZ[startPointStr].Add(curve);
                    }
                    if (!dicXYZ.ContainsKey(endPointStr))
                    {
                        dicXYZ.Add(endPointStr, new List<ModelCurve>() { curve });
                    }
                    else
                    {
                        dicXYZ[endPointStr].Add(curve);
                    }
                }

                var needExtend = new Dictionary<XYZ, ModelCurve>();
                foreach (var item in dicXYZ)
                {
                    // A point touched by only one curve is an open end, and a chain with a single
                    // gap has exactly two of them.
                    if (item.Value.Count == 1)
                    {
                        var result = item.Key.Split(',');
                        // The open end is rebuilt from its key text, giving the coordinates used
                        // later in the IsAlmostEqualTo comparisons.
                        XYZ xyz = new XYZ(double.Parse(result[0]), double.Parse(result[1]), double.Parse(result[2]));
                        needExtend.Add(xyz, item.Value[0]);
                    }
                }

                // Only the single-gap case is repaired; with any other count of open ends nothing
                // changes.
                if (needExtend.Count == 2)
                {
                    var first = needExtend.FirstOrDefault();
                    var fistCurve = first.Value;
                    var last = needExtend.LastOrDefault();
                    var lastCurve = last.Value;

                    if (fistCurve != null && lastCurve != null)
                    {
                        Curve c1 = fistCurve.GetCurve() as Line;
                        Curve c2 = lastCurve.GetCurve() as Line;
                        if (c1 == null || c2 == null)
                        {
                            return;
                        }

                        // Unbound clones let the two lines meet even when the gap lies beyond both
                        // segments.
                        Curve cc1 = c1.Clone();
                        cc1.MakeUnbound();

                        Curve cc2 = c2.Clone();
                        cc2.MakeUnbound();

                        IntersectionResultArray results = null;
                        SetComparisonResult compare = cc1.Intersect(cc2, out results);

                        // When no intersection results are produced, for example for parallel
                        // lines, nothing is extended.
                        if (results != null)
                        {
                            // Example: c1 runs (0,0)-(4,0) with its open end at (4,0), and c2 runs
                            // (5,1)-(5,6) with its open end at (5,1). The lines meet at (5,0), so
                            // c1 becomes (0,0)-(5,0) and c2 becomes (5,0)-(5,6).
                            var points = results[0].XYZPoint;

                            // Each curve whose open end is not already on the intersection is
                            // extended. Its endpoint nearer the intersection moves onto it.
                            if (!points.IsAlmostEqualTo(first.Key))
                            {
                                if (c1.GetEndPoint(0).DistanceTo(points) < c1.GetEndPoint(1).DistanceTo(points))
                                {
                                    (fistCurve.Location as LocationCurve).Curve = Line.CreateBound(points, c1.GetEndPoint(1));
                                }
                                else
                                {
                                    (fistCurve.Location as LocationCurve).Curve = Line.CreateBound(c1.GetEndPoint(0), points);
                                }
                            }
                            // The second curve follows the same rule: its endpoint nearer the
                            // intersection moves onto it.
                            if (!points.IsAlmostEqualTo(last.Key))
                            {
                                if (c2.GetEndPoint(0).DistanceTo(points) < c2.GetEndPoint(1).DistanceTo(points))
                                {
                                    (lastCurve.Location as LocationCurve).Curve = Line.CreateBound(points, c2.GetEndPoint(1));
                                }
                                else
                                {
                                    (lastCurve.Location as LocationCurve).Curve = Line.CreateBound(c2.GetEndPoint(0), points);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}

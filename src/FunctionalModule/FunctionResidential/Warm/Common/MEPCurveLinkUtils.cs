/*
 * Joins Revit MEP curves such as pipes with fittings (unions, tees, crosses and elbows), or merges
 * collinear curves into one by stretching the first curve and deleting the second. Most methods
 * find connector pairs by comparing every connector origin of one curve with every connector
 * origin of the other: the nearest pair for fittings, the farthest pair for merges. The tee and
 * cross builders split a host curve at the crossing point. They copy the curve, reshape the two
 * location curves to meet at that point, reconnect the fittings that sat on the old ends, and then
 * call the Document.Create fitting methods. ElowOrMerge chooses among merge, move-then-merge,
 * bridging pipe and elbow from the relation between the two curves, and it can call itself. Every
 * method changes the document, so callers must already have a transaction open.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using ObnoRex.RevitCommon.ExpansionModule;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    /// MEPCurveLinkUtils相关操作
    /// <summary>
    /// MEPCurveLinkUtils相关操作
    /// </summary>
    public static class MEPCurveLinkUtils
    {
        /// 在mEPCurve1和mEPCurve2之间创建联合件
        /// <summary>
        /// 在mEPCurve1和mEPCurve2之间创建联合件
        /// </summary>
        /// <param name="document"></param>
        /// <param name="mEPCurve1"></param>
        /// <param name="mEPCurve2"></param>
        /// <returns></returns>
        public static FamilyInstance NewUnionFitting(Document document,
            MEPCurve mEPCurve1, MEPCurve mEPCurve2)
        {
            // fit stays null, and is returned as null, when either curve is null or when no union
            // is created and no existing fitting is found at the chosen end.
            FamilyInstance fit = null;
            if (mEPCurve1 != null && mEPCurve2 != null)
            {
                // Every connector of mEPCurve1 is compared with every connector of mEPCurve2, and
                // the closest pair is kept. With strict less-than, the first pair found wins a
                // tie. For two straight pipes that is four comparisons, for example ends 0.5 and
                // 12 apart give the 0.5 pair.
                double mindis = double.MaxValue;
                Connector min1 = null;
                Connector min2 = null;
                foreach (Connector con1 in mEPCurve1.ConnectorManager.Connectors)
                {
                    foreach (Connector con2 in mEPCurve2.ConnectorManager.Connectors)
                    {
                        double dis = con1.Origin.DistanceTo(con2.Origin);
                        if (dis < mindis)
                        {
                            mindis = dis;
                            min1 = con1;
                            min2 = con2;
                        }
                    }
                }
                if (min1 != null && min2 != null)
                {
                    // A union needs the two facing ends; when Revit returns null here, the code
                    // looks for a fitting already attached at that end instead.
                    fit = document.Create.NewUnionFitting(min1, min2);
                    if (fit == null)
                    {
                        double mindis1 = double.MaxValue;
                        Connector min4 = null;

                        // This searches mEPCurve2's connectors for the one nearest min2's origin.
                        // min2 is itself one of them at distance zero, so the result is min2 or a
                        // connector at the same point.
                        foreach (Connector con2 in mEPCurve2.ConnectorManager.Connectors)
                        {
                            double dis = con2.Origin.DistanceTo(min2.Origin);
                            if (dis < mindis1)
                            {
                                mindis1 = dis;
                                min4 = con2;
                            }
                        }
                        // The first FamilyInstance owning a connector referenced by min4 is taken
                        // as the fitting. If no owner is a FamilyInstance, fit remains null.
                        foreach (Connector conr in min4.AllRefs)
                        {
                            fit = conr.Owner as FamilyInstance;
                            if (fit != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return fit;
        }

        /// <summary>
        /// This merges mEPCurve2 into mEPCurve1. mEPCurve1's location becomes one line between the
        /// two farthest-apart connectors, mEPCurve2 is deleted, and end fittings are reconnected.
        /// With tscl, fittings at the inner ends are deleted and rebuilt as elbows. If mEPCurve2 is
        /// null, nothing changes and mEPCurve1's id is still returned.
        /// </summary>
        public static ElementId ConnectToMEPCurve(Document doc,MEPCurve mEPCurve1, MEPCurve mEPCurve2,bool tscl=false) {

            if (mEPCurve1 != null && mEPCurve2 != null)
            {
                
                // The farthest pair gives the outer ends of the combined run. Example: curves
                // (0,0,0)-(5,0,0) and (6,0,0)-(10,0,0) give pair distances 6, 10, 1 and 5. The
                // maximum, 10, picks (0,0,0) and (10,0,0).
                double maxdis= double.MinValue;
                Connector max1 = null;
                Connector max2 = null;
                foreach (Connector con1 in mEPCurve1.ConnectorManager.Connectors)
                {
                    foreach (Connector con2 in mEPCurve2.ConnectorManager.Connectors)
                    {
                        double dis = con1.Origin.DistanceTo(con2.Origin);
                        if (dis > maxdis)
                        {
                            maxdis = dis;
                            max1 = con1;
                            max2 = con2;
                        }
                    }
                }

                if (max1 != null && max2 != null)
                {
                    // Elements to remove are collected so that one Delete call runs before
                    // mEPCurve1's location curve is replaced.
                    List<ElementId> needDelId = new List<ElementId>();

                    Connector newplumbConManager1 = null;
                    Connector newplumbConManager2 = null;

                    // Each expression picks the connector at the opposite end from max1 or max2,
                    // which is the inner end facing the other curve. A straight curve's end
                    // connectors have ids 0 and 1, so id 0 maps to 1 and any other id maps to 0.
                    if (tscl)
                    {
                        newplumbConManager1 = (max1.Id == 0 ? mEPCurve1.GetMepCurveConnector(1) : mEPCurve1.GetMepCurveConnector(0));
                        newplumbConManager2 = (max2.Id == 0 ? mEPCurve2.GetMepCurveConnector(1) : mEPCurve2.GetMepCurveConnector(0));
                        MEPCurve elowpipe = null;
                        XYZ newmepc_dir;
                        MEPCurve elowpipe2;
                        Connector con, con2;
                        XYZ newmepc3_origin, newmepc4_origin;
                        Line line;
                        // If mEPCurve1's inner end has a fitting leading to another curve, that
                        // fitting is queued for deletion. max1 moves to the inner end so the new
                        // line starts there, and elowpipe is kept so an elbow can be rebuilt after
                        // the merge.
                        if (newplumbConManager1.IsConnected)
                        {
                            foreach (Connector r in newplumbConManager1.AllRefs)
                            {
                                if (r.Owner != null && r.Owner is FamilyInstance)
                                {
                                    FamilyInstance fitting = r.Owner as FamilyInstance;
                                    elowpipe = PipeUtils.GetConMEPCurveByPipeFitting(doc, fitting, r, false);
                                    if (elowpipe != null)
                                    {
                                        max1 = newplumbConManager1;
                                        needDelId.Add(fitting.Id);
                                        break;
                                    }
                                }
                            }
                        }
                        // The direction is read before any deletion or reshaping so the merged
                        // line can be oriented like the original mEPCurve1.
                        newmepc_dir = JtElement.GetCurve(mEPCurve1).GetLine().Direction;
                        elowpipe2 = null;
                        // The same check runs at mEPCurve2's inner end. Here both mEPCurve2 and
                        // the fitting are queued, and max2 becomes that inner connector.
                        if (newplumbConManager2.IsConnected)
                        {
                            foreach (Connector r in newplumbConManager2.AllRefs)
                            {
                                if (r.Owner != null && r.Owner is FamilyInstance)
                                {
                                    FamilyInstance fitting = r.Owner as FamilyInstance;
                                    elowpipe2 = PipeUtils.GetConMEPCurveByPipeFitting(doc, fitting, r, false);
                                    if (elowpipe2 != null)
                                    {
                                        max2 = newplumbConManager2;
                                        needDelId.Add(mEPCurve2.Id);
                                        needDelId.Add(fitting.Id);
                                        break;
                                    }
                                }
                            }
                        }

                       con = null;
                        con2 = null;
                        // When an inner end was not connected, the fitting connector at the outer
                        // end is recorded, skipping references owned by the curve itself.
                        // Reconnecting to it restores that joint after the curve is reshaped.
                        if (!newplumbConManager1.IsConnected)
                        {
                            foreach (Connector r in max1.AllRefs)
                            {
                                if (r.Owner.Id == mEPCurve1.Id)
                                {
                                    continue;
                                }
                                if (r.Owner is FamilyInstance)
                                {
                                    con = r;

                                    break;
                                }
                            }
                        }
                        if (!newplumbConManager2.IsConnected)
                        {
                            foreach (Connector r in max2.AllRefs)
                            {
                                if (r.Owner.Id == mEPCurve2.Id)
                                {
                                    continue;
                                }
                                if (r.Owner is FamilyInstance)
                                {
                                    con2 = r;
                                    break;
                                }
                            }
                        }

                         newmepc3_origin = max1.Origin;
                        newmepc4_origin = max2.Origin;
                        // The reshaped curve runs between the chosen connector origins. It is
                        // reversed when XYZHelp.EqualsDirection, with tolerance 0.1, does not
                        // match the direction captured from mEPCurve1.
                        line = Line.CreateBound(max1.Origin, max2.Origin);
                        if (!XYZHelp.EqualsDirection(newmepc_dir, line.Direction, 0.1, false))
                        {
                            line = line.CreateReversed() as Line;
                        }

                        // mEPCurve2 is added on every pass of this branch, so the Delete below
                        // always runs. It runs before the location change, so mEPCurve2 is already
                        // gone when mEPCurve1 takes over the full span.
                        needDelId.Add(mEPCurve2.Id);
                        if (needDelId.Count > 0)
                        {
                            doc.Delete(needDelId);
                        }
                        (mEPCurve1.Location as LocationCurve).Curve = line;


                        // Each free connector of the reshaped mEPCurve1 is connected to a recorded
                        // fitting connector that is still free and lies within 0.001 internal
                        // units of it. This reattaches the outer-end fittings.
                        foreach (Connector r in mEPCurve1.ConnectorManager.Connectors)
                        {
                            if (!r.IsConnected)
                            {
                                if (con != null && !con.IsConnected && r.Origin.DistanceTo(con.Origin) <= 0.001)
                                {
                                    r.ConnectTo(con);
                                }
                                if (con2 != null && !con2.IsConnected && r.Origin.DistanceTo(con2.Origin) <= 0.001)
                                {
                                    r.ConnectTo(con2);
                                }
                            }
                        }


                        // The elbows are rebuilt between the stretched mEPCurve1 and the curves
                        // found beyond the deleted fittings. The extension NewElbowFitting joins
                        // each pair at its nearest connectors.
                        if (elowpipe != null)
                        {
                            NewElbowFitting(mEPCurve1, elowpipe);
                        }
                        if (elowpipe2 != null)
                        {
                            NewElbowFitting(mEPCurve1, elowpipe2);
                        }



                    }
                    else
                    {
                        

                        // Without tscl, the fittings on both outer ends are recorded regardless of
                        // what sits at the inner ends. Only mEPCurve2 is deleted.
                        Connector con = null;
                        Connector con2 = null;
                        foreach (Connector r in max1.AllRefs)
                        {
                            if (r.Owner.Id == mEPCurve1.Id)
                            {
                                continue;
                            }
                            if (r.Owner is FamilyInstance)
                            {
                                con = r;

                                break;
                            }
                        }
                        foreach (Connector r in max2.AllRefs)
                        {
                            if (r.Owner.Id == mEPCurve2.Id)
                            {
                                continue;
                            }
                            if (r.Owner is FamilyInstance)
                            {
                                con2 = r;


                                break;
                            }
                        }

                        XYZ newmepc3_origin = max1.Origin;
                        Line line = Line.CreateBound(max1.Origin, max2.Origin);

                        // Deletion happens first, and mEPCurve1's current line is read only
                        // afterwards for orientation.
                        doc.Delete(mEPCurve2.Id);

                        Curve oc_line = (mEPCurve1.Location as LocationCurve).Curve;
                        // The cast to Line holds only for a straight mEPCurve1. The new line is
                        // reversed when its direction disagrees, within tolerance 0.1, with the
                        // existing one.
                        if (!XYZHelp.EqualsDirection((oc_line as Line).Direction, line.Direction, 0.1, false))
                        {
                            line = line.CreateReversed() as Line;
                        }
                        (mEPCurve1.Location as LocationCurve).Curve = line;
                        
                        // Same reattachment step as the tscl branch: free ends within 0.001 of a
                        // free recorded fitting connector are connected.
                        foreach (Connector r in mEPCurve1.ConnectorManager.Connectors)
                        {
                            if (!r.IsConnected)
                            {
                                if (con != null && !con.IsConnected && r.Origin.DistanceTo(con.Origin) <= 0.001)
                                {
                                    r.ConnectTo(con);
                                }
                                if (con2 != null && !con2.IsConnected && r.Origin.DistanceTo(con2.Origin) <= 0.001)
                                {
                                    r.ConnectTo(con2);
                                }
                            }
                        }
                    }
                }

            }

            // Every path returns mEPCurve1's id, because mEPCurve1 is the element that survives
            // the merge.
            return mEPCurve1.Id;
        }

        /// <summary>
        /// Extension form that takes the document from mEPCurve1.
        /// </summary>
        public static ElementId ConnectToMEPCurve(this MEPCurve mEPCurve1, MEPCurve mEPCurve2, bool tscl = false) {
            return ConnectToMEPCurve(mEPCurve1.Document, mEPCurve1, mEPCurve2, tscl);
        }

        /// 在mEPCurve1和mEPCurve2之间创建三通
        /// <summary>
        /// 在mEPCurve1和mEPCurve2之间创建三通
        /// </summary>
        /// <param name="document"></param>
        /// <param name="mEPCurve1"></param>
        /// <param name="mEPCurve2"></param>
        /// <param name="mEPCurve3"></param>
        /// <returns></returns>
        [Obsolete("不用了")]
        public static FamilyInstance NewTeeFitting2(Document document,
            ref MEPCurve mEPCurve1, MEPCurve mEPCurve2, ref MEPCurve mEPCurve3)
        {
            // When mEPCurve3 is null, mEPCurve1 is split with PlumbingUtils.BreakCurve where
            // mEPCurve2's extended line meets it, and a tee is placed there. Any exception is
            // caught and discarded, so a failure returns null.
            FamilyInstance fit = null;
            try
            {
                if (mEPCurve3 == null)
                {
                    Curve crv2 = (mEPCurve2.Location as LocationCurve).Curve;
                    Curve crv2clone = crv2.Clone();

                    Curve crv4 = (mEPCurve1.Location as LocationCurve).Curve;

                    // Making the clone unbound extends mEPCurve2 into an infinite line, so a
                    // branch that stops short of the main still produces an intersection.
                    crv2clone.MakeUnbound();
                    IntersectionResultArray resultArray = new IntersectionResultArray();

                    SetComparisonResult c = crv4.Intersect(crv2clone, out resultArray);
                    XYZ center = null;
                    if (resultArray.Size > 0)
                    {
                        XYZ item = resultArray.get_Item(0).XYZPoint;
                        // The intersection point is projected onto mEPCurve1's own curve, so the
                        // split point lies on the main.
                        center = crv4.Project(item).XYZPoint;
                    }

                    // BreakCurve splits mEPCurve1 at center and returns the id of the new piece,
                    // which is handed back through the ref mEPCurve3. If there was no
                    // intersection, center is null here.
                    ElementId breakid = PlumbingUtils.BreakCurve(document, mEPCurve1.Id, center);
                    mEPCurve3 = document.GetElement(breakid) as MEPCurve;
                }
                Connector newPipeCon = null;
                Connector newPipeCon2 = null;
                Connector newPipeCon3 = null;

                // The nearest connector pair between the two halves is at the split point; these
                // become the tee's two run connectors.
                double max = double.MaxValue;

                foreach (Connector r in mEPCurve1.ConnectorManager.Connectors)
                {
                    foreach (Connector r2 in mEPCurve3.ConnectorManager.Connectors)
                    {
                        double dis = r.Origin.DistanceTo(r2.Origin);
                        if (dis < max)
                        {
                            max = dis;
                            newPipeCon = r;
                            newPipeCon2 = r2;
                        }
                    }
                }

                if (newPipeCon != null && newPipeCon2 != null)
                {
                    max = double.MaxValue;
                    // The branch connector is the end of mEPCurve2 nearest the main's split-end
                    // connector.
                    foreach (Connector r3 in mEPCurve2.ConnectorManager.Connectors)
                    {
                        double dis = r3.Origin.DistanceTo(newPipeCon.Origin);
                        if (dis < max)
                        {
                            max = dis;
                            newPipeCon3 = r3;
                        }
                    }
                    if (newPipeCon3 != null)
                    {
                        // NewTeeFitting takes the two run connectors first and the branch
                        // connector third.
                        fit = document.Create.NewTeeFitting(newPipeCon, newPipeCon2, newPipeCon3);
                    }
                }
                else
                {

                }
            }
            catch (Exception)
            {
            }
            return fit;
        }



        /// 在mEPCurve1和mEPCurve2之间创建三通
        /// <summary>
        /// 在mEPCurve1和mEPCurve2之间创建三通
        /// </summary>
        /// <param name="document"></param>
        /// <param name="mEPCurve1"></param>
        /// <param name="mEPCurve2"></param>
        /// <param name="mEPCurve3"></param>
        /// <returns></returns>
        public static FamilyInstance NewTeeFitting(Document document,
            ref MEPCurve mEPCurve1, MEPCurve mEPCurve2, ref MEPCurve mEPCurve3)
        {
            // This splits mEPCurve1 by copying it rather than breaking it, reconnects the old end
            // fittings, and straightens the halves if needed. It then places a tee with mEPCurve2
            // as the branch. Exceptions are rethrown, and the ref parameters can come back
            // swapped.
            FamilyInstance fit = null;
            try
            {
                if (mEPCurve3 == null)
                {
                    Curve pipe2_curve = (mEPCurve2.Location as LocationCurve).Curve;
                    Curve crv2clone = pipe2_curve.Clone();

                    Curve pipe1_curve = (mEPCurve1.Location as LocationCurve).Curve;

                    // As in the other tee builder, the branch curve is made unbound so a branch
                    // ending short of the main still meets it.
                    crv2clone.MakeUnbound();
                    IntersectionResultArray resultArray = new IntersectionResultArray();

                    SetComparisonResult c = pipe1_curve.Intersect(crv2clone, out resultArray);
                    XYZ center = null;
                    if (resultArray != null && resultArray.Size > 0)
                    {
                        XYZ item = resultArray.get_Item(0).XYZPoint;
                        center = pipe1_curve.Project(item).XYZPoint;
                    }
                    else
                    {
                        // This is the fallback when nothing intersects. If the main is vertical,
                        // within 0.1 of up or down, center is the projection of mEPCurve2's start
                        // point onto it. Otherwise center stays null, Line.CreateBound below
                        // throws, and the exception reaches the caller.
                        if ( pipe1_curve is Line) {
                            Line newLine = pipe1_curve as Line; 
                            if (newLine.Direction.IsAlmostEqualTo(XYZ.BasisZ,0.1) || newLine.Direction.IsAlmostEqualTo(-XYZ.BasisZ, 0.1))
                            {
                                center = newLine.Project(pipe2_curve.GetEndPoint(0)).XYZPoint;
                            }
                        }
                    }

                    // A copy at zero offset keeps mEPCurve1's type and parameters. It becomes the
                    // second half, from the split point to the old far end.
                    ElementId copyid = ElementTransformUtils.CopyElement(document, mEPCurve1.Id, XYZ.Zero).FirstOrDefault();
                    mEPCurve3 = document.GetElement(copyid) as MEPCurve;

                    // The old far end is captured before mEPCurve1's curve is shortened.
                    XYZ oldEnd = pipe1_curve.GetEndPoint(1);
                    FamilyInstance conline1pipefitting = null;
                    FamilyInstance conline2pipefitting = null;

                    Connector pipe1con1Allref = null;
                    Connector pipe1con2Allref = null;

                    // This records which fitting, and which of its connectors, was attached at
                    // each end. End 0 stays on mEPCurve1, and end 1 will belong to the copy.
                    foreach (Connector r in mEPCurve1.ConnectorManager.Connectors)
                    {
                        if (r.IsConnected)
                        {
                            foreach (Connector allR in r.AllRefs)
                            {
                                Element el = allR.Owner;
                                if (el.Id == mEPCurve1.Id)
                                {
                                    continue;
                                }
                                else if (el is FamilyInstance)
                                {

                                    // Connector id 0 is the start end and id 1 is the end end,
                                    // matching GetEndPoint(0) and GetEndPoint(1) used for the
                                    // reshaping below.
                                    if (r.Id == 0)
                                    {
                                        conline1pipefitting = el as FamilyInstance;
                                        pipe1con1Allref = allR;

                                    }
                                    else if (r.Id == 1)
                                    {
                                        conline2pipefitting = el as FamilyInstance;
                                        pipe1con2Allref = allR;

                                    }
                                }
                            }
                        }
                    }
                    (mEPCurve1.Location as LocationCurve).Curve = Line.CreateBound(pipe1_curve.GetEndPoint(0), center);
                    (mEPCurve3.Location as LocationCurve).Curve = Line.CreateBound(center, oldEnd);

                    // Example: a main from (0,0,0) to (10,0,0) split at (4,0,0) becomes mEPCurve1
                    // 0..4 and mEPCurve3 4..10. The start fitting is reattached to mEPCurve1's
                    // free end that sits within 0.001 of it.
                    if (conline1pipefitting != null)
                    {
                        foreach (Connector x in mEPCurve1.ConnectorManager.Connectors)
                        {
                            if (!x.IsConnected)
                            {
                                if (x.Origin.DistanceTo(pipe1con1Allref.Origin) <= 0.001)
                                {
                                    x.ConnectTo(pipe1con1Allref);
                                }
                            }
                        }
                    }
                    // The fitting from the old far end is reattached to the copy, whose free end
                    // now lies at the old end point.
                    if (conline2pipefitting != null)
                    {
                        foreach (Connector x in mEPCurve3.ConnectorManager.Connectors)
                        {
                            if (!x.IsConnected)
                            {
                                if (x.Origin.DistanceTo(pipe1con2Allref.Origin) <= 0.001)
                                {
                                    x.ConnectTo(pipe1con2Allref);
                                }
                            }
                        }
                    }
                }
                // The two halves meet at the split point, so their nearest connector pair gives
                // the tee's run connectors.
                Connector newPipeCon = null;
                Connector newPipeCon2 = null;
                Connector newPipeCon3 = null;

                double max1 = double.MaxValue;

                foreach (Connector r in mEPCurve1.ConnectorManager.Connectors)
                {
                    foreach (Connector r2 in mEPCurve3.ConnectorManager.Connectors)
                    {
                        double dis = r.Origin.DistanceTo(r2.Origin);
                        if (dis < max1)
                        {
                            max1 = dis;
                            newPipeCon = r;
                            newPipeCon2 = r2;
                        }
                    }
                }

                max1 = double.MaxValue;

                // The branch connector is the end of mEPCurve2 closest to the run connector on
                // mEPCurve1.
                foreach (Connector r3 in mEPCurve2.ConnectorManager.Connectors)
                {
                    double dis = r3.Origin.DistanceTo(newPipeCon.Origin);
                    if (dis < max1)
                    {
                        max1 = dis;
                        newPipeCon3 = r3;
                    }
                }


                //创建三通，若pipe1发生改变则把改变量赋给pipe2

                bool isJudgment = true;

                Curve newPipeLine1 = (mEPCurve1.Location as LocationCurve).Curve;
                Curve newPipeLine2 = (mEPCurve3.Location as LocationCurve).Curve;

                string flag = "";
                // This block runs only when the halves are not parallel, which can happen when
                // center came from the vertical fallback. It then realigns one half to the other's
                // direction by moving its split-end connector.
                if (!newPipeLine1.GetLine().IsParallel( newPipeLine2 as Line ))
                {
                    XYZ otherXYZ = null;
                    // The three far-end points are each curve's connector whose id differs from
                    // the connector used for the tee.
                    foreach (Connector r in mEPCurve1.ConnectorManager.Connectors)
                    {
                        if (r.Id != newPipeCon.Id)
                        {
                            otherXYZ = r.Origin;
                            break;
                        }
                    }
                    XYZ thisXYZ = null;

                    foreach (Connector r in mEPCurve3.ConnectorManager.Connectors)
                    {
                        if (r.Id != newPipeCon2.Id)
                        {
                            thisXYZ = r.Origin;
                            break;
                        }
                    }
                    XYZ xyz3 = null;
                    foreach (Connector r in mEPCurve2.ConnectorManager.Connectors)
                    {
                        if (r.Id != newPipeCon3.Id)
                        {
                            xyz3 = r.Origin;
                            break;
                        }
                    }
                    Line newCurve1_103 = Line.CreateBound(xyz3, newPipeCon3.Origin);
                    double anglexy = newCurve1_103.Direction.AngleTo(Line.CreateBound(otherXYZ, newPipeCon.Origin).Direction);
                    // The test passes when the branch-to-main angle rounds to 1.5708 at five
                    // decimals, which is true for a right angle (π/2 ≈ 1.570796). flag "1" then
                    // records that mEPCurve3 was the half adjusted.
                    if (Math.Round(anglexy, 5) == Math.Round(1.570797, 5))
                    {
                        // The split-end connector of mEPCurve3 is placed at thisXYZ plus
                        // mEPCurve3's length along mEPCurve1's direction. Example: otherXYZ
                        // (0,0,0), split end (4,0,0), thisXYZ (10,1,0) and length 6 give a new
                        // origin of (4,1,0).
                        XYZ vector = (otherXYZ - newPipeCon.Origin).Normalize() * (mEPCurve3.Location as LocationCurve).Curve.Length;
                        
                        newPipeCon2.Origin = thisXYZ + vector;

                        newPipeLine2 = (mEPCurve3.Location as LocationCurve).Curve;
                        flag = "1";
                    }
                    else
                    {
                        // Otherwise mEPCurve1's split end is moved instead: otherXYZ plus
                        // mEPCurve1's length along mEPCurve3's direction, measured from its far
                        // end toward its split end.
                        XYZ vector = (thisXYZ - newPipeCon2.Origin).Normalize() * (mEPCurve1.Location as LocationCurve).Curve.Length;

                        newPipeCon.Origin = otherXYZ + vector;

                        newPipeLine1 = (mEPCurve1.Location as LocationCurve).Curve;
                    }
                }
                // If the halves are still not collinear within the given tolerance, one half is
                // translated onto the other's infinite line.
                if (!newPipeLine1.GetLine().IsCollinear(newPipeLine2 as Line, 0.0022965879265091863))
                {
                    // After a swap, the adjusted half becomes the reference line and the other
                    // half is moved. The swap reaches the caller through the ref parameters.
                    if (flag.Equals("1"))
                    {
                        MEPCurve tempmepcurve = mEPCurve1;
                        mEPCurve1 = mEPCurve3;
                        mEPCurve3 = tempmepcurve;
                    }

                    //三通移动线的位置部分
                    var newcurve = (mEPCurve1.Location as LocationCurve).Curve.Clone();
                    // The reference line is made unbound so the projection can land beyond its
                    // current ends.
                    newcurve.MakeUnbound();
                    Connector newplumbCon = null;
                    foreach (Connector r in mEPCurve3.ConnectorManager.Connectors)
                    {
                        if (!r.IsConnected)
                        {
                            newplumbCon = r;
                            break;
                        }
                    }
                    // The free end of the half to be moved is projected onto the reference line,
                    // and the whole element is translated by the difference. The translation keeps
                    // its length and direction.
                    XYZ oldpoint = newplumbCon.Origin;
                    XYZ newpoint = newcurve.Project(oldpoint).XYZPoint;
                    XYZ turnValue = newpoint.Subtract(oldpoint);
                    ElementTransformUtils.MoveElement(document, (mEPCurve3.Id), turnValue);
                    document.Regenerate();
                }

                // Regeneration updates connector origins after the edits, before the branch
                // connector is picked again.
                document.Regenerate();
                if (newPipeCon != null && newPipeCon2 != null)
                {
                    max1 = double.MaxValue;
                    // The branch connector is chosen again because the run connector may have
                    // moved since the first search.
                    foreach (Connector r3 in mEPCurve2.ConnectorManager.Connectors)
                    {
                        double dis = r3.Origin.DistanceTo(newPipeCon.Origin);
                        if (dis < max1)
                        {
                            max1 = dis;
                            newPipeCon3 = r3;
                        }
                    }
                    if (newPipeCon3 != null)
                    {
                        fit = document.Create.NewTeeFitting(newPipeCon, newPipeCon2, newPipeCon3);
                    }
                }
                else
                {
                }
            }
            catch (Exception)
            {
                // Rethrowing keeps the original exception and stack, so unlike the obsolete
                // variant, failures reach the caller.
                throw;
            }
            return fit;
        }




        /// <summary>
        /// This picks which curve is split as the main from two MepCurveRelationship.IsVertical
        /// checks in both argument orders. index is 2 when mepCurve2 is split and 1 when mepCurve
        /// is split. When both checks fail, index is 1 and null is returned.
        /// </summary>
        public static FamilyInstance NewTeeFittingAuto(Document document, ref MEPCurve mepCurve,
           ref MEPCurve mepCurve2, out MEPCurve mepcurve3, out int index)
        {
            mepcurve3 = null;
            index = 0;
            bool flag = MepCurveRelationship.IsVertical(mepCurve, mepCurve2);
            if (flag)
            {
                index = 2;

                // mepCurve2 is passed by ref as the main, so the caller's variable can be replaced
                // if NewTeeFitting swaps halves. mepcurve3 receives the copy made by the split.
                return NewTeeFitting(document, ref mepCurve2, mepCurve, ref mepcurve3);
            }
            else
            {
                // index is set before the second check, so it stays 1 even when that check fails
                // and null is returned.
                index = 1;
                flag = MepCurveRelationship.IsVertical(mepCurve2, mepCurve);
                if (flag)
                {
                    return NewTeeFitting(document, ref mepCurve, mepCurve2, ref mepcurve3);
                }


                else
                {
                    mepcurve3 = null;
                    return null;
                }
            }

        }

        /// <summary>
        /// The out values are discarded. mepCurve and mepCurve2 are local parameters here, so any
        /// swap inside does not reach the caller.
        /// </summary>
        public static FamilyInstance NewTeeFittingAuto(this MEPCurve mepCurve, MEPCurve mepCurve2)
        {
            MEPCurve _mepcurve3 = null;
            int index = 0;

            return NewTeeFittingAuto(mepCurve.Document, ref mepCurve, ref mepCurve2, out _mepcurve3, out index);
        }


        /// 在mEPCurve1和mEPCurve2之间创建四通
        /// <summary>
        /// 在mEPCurve1和mEPCurve2之间创建四通
        /// </summary>
        /// <param name="document"></param>
        /// <param name="mEPCurve1"></param>
        /// <param name="mEPCurve2"></param>
        /// <param name="mEPCurve3"></param>
        /// <param name="mEPCurve4"></param>
        /// <returns></returns>
        public static FamilyInstance NewCrossFitting(Document document,
            ref MEPCurve mEPCurve1, MEPCurve mEPCurve2, MEPCurve mEPCurve3, ref MEPCurve mEPCurve4)
        {
            // This builds a cross with mEPCurve1 split into mEPCurve1 and mEPCurve4, and mEPCurve2
            // and mEPCurve3 as the branches. Every exception is caught and discarded, so a failure
            // returns null even if the split already changed the document.
            FamilyInstance fit = null;
            try
            {
                if (mEPCurve4 == null)
                {
                    Curve crv2 = (mEPCurve2.Location as LocationCurve).Curve;
                    Curve crv2clone = crv2.Clone();
                    XYZ endxyz = crv2clone.GetEndPoint(0);
                    XYZ endxyz2 = crv2clone.GetEndPoint(1);
                    // Both curves are flattened to Z = 0 so they cross in plan even at different
                    // elevations. Only mEPCurve2's line is made unbound, so the point must fall
                    // within mEPCurve1's extent.
                    crv2clone = Line.CreateBound(new XYZ(endxyz.X, endxyz.Y, 0), new XYZ(endxyz2.X, endxyz2.Y, 0));
                    crv2clone.MakeUnbound();
                    Curve crv4 = (mEPCurve1.Location as LocationCurve).Curve;
                    Curve crv4clone = crv4.Clone();
                    XYZ endxyz3 = crv4clone.GetEndPoint(0);
                    XYZ endxyz4 = crv4clone.GetEndPoint(1);
                    crv4clone = Line.CreateBound(new XYZ(endxyz3.X, endxyz3.Y, 0), new XYZ(endxyz4.X, endxyz4.Y, 0));
                    IntersectionResultArray resultArray = null;

                    SetComparisonResult c = crv4clone.Intersect(crv2clone, out resultArray);
                    XYZ center = null;
                    if (resultArray != null && resultArray.Size > 0)
                    {
                        XYZ item = resultArray.get_Item(0).XYZPoint;
                        // The plan point is projected onto the real 3D mEPCurve1, keeping its
                        // elevation. Example: main (0,0,3)-(10,0,3) and branch (5,-5,2)-(5,-1,2)
                        // meet in plan at (5,0,0), which projects to (5,0,3).
                        center = crv4.Project(item).XYZPoint;
                    }



                    // With no plan intersection, the method returns before anything in the
                    // document is changed.
                    if (center == null)
                    {
                        return fit;
                    }
                    // Copy-and-reshape split as in NewTeeFitting: mEPCurve1 keeps start-to-center,
                    // and the copy takes center-to-old-end.
                    ElementId copyid = ElementTransformUtils.CopyElement(document, mEPCurve1.Id, XYZ.Zero).FirstOrDefault();
                    mEPCurve4 = document.GetElement(copyid) as MEPCurve;

                    XYZ oldEnd = crv4.GetEndPoint(1);
                    FamilyInstance conline1 = null;
                    FamilyInstance conline2 = null;

                    // Only the fittings at each end are recorded here, not their connectors.
                    // Reconnection below searches the fitting's connectors.
                    foreach (Connector r in mEPCurve1.ConnectorManager.Connectors)
                    {
                        if (r.IsConnected)
                        {
                            foreach (Connector allR in r.AllRefs)
                            {
                                Element el = allR.Owner;
                                if (el.Id == mEPCurve1.Id)
                                {
                                    continue;
                                }
                                else if (el is FamilyInstance)
                                {

                                    if (r.Id == 0)
                                    {
                                        conline1 = el as FamilyInstance;
                                    }
                                    else if (r.Id == 1)
                                    {
                                        conline2 = el as FamilyInstance;
                                    }
                                }
                            }
                        }
                    }
                    (mEPCurve1.Location as LocationCurve).Curve = Line.CreateBound(crv4.GetEndPoint(0), center);
                    (mEPCurve4.Location as LocationCurve).Curve = Line.CreateBound(center, oldEnd);

                    // For the start fitting, the closest pair between mEPCurve1's free connectors
                    // and the fitting's connectors is found. It is joined only within a tolerance
                    // much tighter than the 0.001 used elsewhere.
                    if (conline1 != null)
                    {
                        double max = double.MaxValue;
                        Connector con1 = null;
                        Connector con2 = null;
                        foreach (Connector x in mEPCurve1.ConnectorManager.Connectors)
                        {
                            if (!x.IsConnected)
                            {
                                foreach (Connector r in conline1.MEPModel.ConnectorManager.Connectors)
                                {
                                    double dis = x.Origin.DistanceTo(r.Origin);
                                    if (dis < max)
                                    {
                                        max = dis;
                                        con1 = x;
                                        con2 = r;
                                    }



                                }
                            }

                        }
                        if (con1 != null && con2 != null)
                        {
                            if (con1.Origin.DistanceTo(con2.Origin) <= 3.280839895013123e-05)
                            {
                                con1.ConnectTo(con2);
                            }
                        }

                    }
                    // Same reattachment for the far-end fitting, using the copy mEPCurve4's free
                    // connectors.
                    if (conline2 != null)
                    {
                        double max = double.MaxValue;
                        Connector con1 = null;
                        Connector con2 = null;
                        foreach (Connector x in mEPCurve4.ConnectorManager.Connectors)
                        {
                            if (!x.IsConnected)
                            {
                                foreach (Connector r in conline2.MEPModel.ConnectorManager.Connectors)
                                {
                                    double dis = x.Origin.DistanceTo(r.Origin);
                                    if (dis < max)
                                    {
                                        max = dis;
                                        con1 = x;
                                        con2 = r;
                                    }

                                }
                            }

                        }
                        if (con1 != null && con2 != null)
                        {
                            if (con1.Origin.DistanceTo(con2.Origin) <= 3.280839895013123e-05)
                            {
                                con1.ConnectTo(con2);
                            }
                        }             
                    }
                }

                // Regeneration updates connector positions after the location changes, before the
                // distance searches.
                document.Regenerate();

                Connector newPipeCon = null;
                Connector newPipeCon2 = null;
                Connector newPipeCon3 = null;
                Connector newPipeCon4 = null;

                double max1 = double.MaxValue;
                // If mEPCurve4 was supplied, no split happens and the given curves are used as
                // they are. The first pair is mEPCurve1 and mEPCurve4 at their nearest ends.
                if (mEPCurve1 != null && mEPCurve4 != null)
                {

                    foreach (Connector r in mEPCurve1.ConnectorManager.Connectors)
                    {
                        foreach (Connector r2 in mEPCurve4.ConnectorManager.Connectors)
                        {
                            double dis = r.Origin.DistanceTo(r2.Origin);
                            if (dis < max1)
                            {
                                max1 = dis;
                                newPipeCon = r;
                                newPipeCon2 = r2;
                            }
                        }
                    }
                }
                // The second pair is the two branches at their nearest ends. All four connectors
                // must be found for a cross to be attempted.
                if (mEPCurve2 != null && mEPCurve3 != null)
                {
                    max1 = double.MaxValue;

                    foreach (Connector r3 in mEPCurve2.ConnectorManager.Connectors)
                    {
                        foreach (Connector r4 in mEPCurve3.ConnectorManager.Connectors)
                        {
                            double dis = r3.Origin.DistanceTo(r4.Origin);
                            if (dis < max1)
                            {
                                max1 = dis;
                                newPipeCon3 = r3;
                                newPipeCon4 = r4;
                            }

                        }
                    }
                }
                if (newPipeCon != null && newPipeCon2 != null && newPipeCon3 != null && newPipeCon4 != null)
                {
                    try
                    {

                        // The first attempt passes the main pair first. If Revit throws, the retry
                        // passes the branch pair first. A second failure is caught by the outer
                        // handler.
                        fit = document.Create.NewCrossFitting(newPipeCon, newPipeCon2, newPipeCon3, newPipeCon4);

                    }
                    catch (Exception)
                    {
                        fit = document.Create.NewCrossFitting(newPipeCon3, newPipeCon4, newPipeCon, newPipeCon2);
                    }


                }
                else
                {
                }
            }
            catch (Exception)
            {
            }
            return fit;
        }


        public static FamilyInstance NewCrossFitting(Document document,
            MEPCurve mEPCurve, MEPCurve mEPCurve2)
        {
            // This splits both curves at their 3D intersection and joins the four pieces with a
            // cross. It returns null for parallel lines or when the bounded curves do not meet.
            FamilyInstance fit = null;
            if (mEPCurve != null && mEPCurve2 != null)
            {
                Curve crv = (mEPCurve.Location as LocationCurve).Curve;
                Curve crv2 = (mEPCurve2.Location as LocationCurve).Curve;
                // GetLine and the cast to Line assume straight curves. Parallel curves cannot
                // cross, so nothing is changed.
                if (crv.GetLine().IsParallel(crv2 as Line))
                {
                    return null;
                }
                IntersectionResultArray resultArray = null;
                // The intersection is bounded, so both curves must actually cross within their
                // extents; there is no extension or flattening here.
                crv.Intersect(crv2, out resultArray);
                if (resultArray == null)
                {
                    return null;
                }
                if (resultArray.Size < 1)
                {
                    return null;
                }
                XYZ item = resultArray.get_Item(0).XYZPoint;
                MEPCurve mEPCurve3 = null;
                MEPCurve mEPCurve4;
                bool flag = true;
                // mEPCurve is split at the point: it keeps start-to-point, and the copy mEPCurve3
                // takes point-to-old-end. Its end fittings and their connectors are recorded
                // first.
                ElementId copyid = ElementTransformUtils.CopyElement(document, mEPCurve.Id, XYZ.Zero).FirstOrDefault();
                mEPCurve3 = document.GetElement(copyid) as MEPCurve;
                XYZ oldEnd = crv.GetEndPoint(1);
                FamilyInstance conline1 = null;
                FamilyInstance conline2 = null;
                Connector oldendcon1 = null;
                Connector oldendcon2 = null;
                foreach (Connector r in mEPCurve.ConnectorManager.Connectors)
                {
                    if (r.IsConnected)
                    {
                        foreach (Connector allR in r.AllRefs)
                        {
                            Element el = allR.Owner;
                            if (el.Id == mEPCurve.Id)
                            {
                                continue;
                            }
                            else if (el is FamilyInstance)
                            {

                                if (r.Id == 0)
                                {
                                    conline1 = el as FamilyInstance;
                                    oldendcon1 = allR;

                                }
                                else if (r.Id == 1)
                                {
                                    conline2 = el as FamilyInstance;
                                    oldendcon2 = allR;

                                }
                            }
                        }
                    }
                }
                (mEPCurve.Location as LocationCurve).Curve = Line.CreateBound(crv.GetEndPoint(0), item);
                (mEPCurve3.Location as LocationCurve).Curve = Line.CreateBound(item, oldEnd);

                if (conline1 != null)
                {
                    foreach (Connector x in mEPCurve.ConnectorManager.Connectors)
                    {
                        if (!x.IsConnected)
                        {
                            // A free end within 0.001 of the recorded start fitting connector is
                            // reconnected to it.
                            if (x.Origin.DistanceTo(oldendcon1.Origin) <= 0.001)
                            {
                                x.ConnectTo(oldendcon1);
                            }
                        }
                    }

                }
                if (conline2 != null)
                {
                    foreach (Connector x in mEPCurve3.ConnectorManager.Connectors)
                    {
                        if (!x.IsConnected)
                        {
                            if (x.Origin.DistanceTo(oldendcon2.Origin) <= 0.001)
                            {
                                x.ConnectTo(oldendcon2);
                            }
                        }
                    }
                }
                mEPCurve4 = null;
                MEPCurve mEPCurve5;
                bool flag2 = true;
                // The same split is applied to mEPCurve2, with the copy mEPCurve5 taking
                // point-to-old-end.
                copyid = ElementTransformUtils.CopyElement(document, mEPCurve2.Id, XYZ.Zero).FirstOrDefault();
                mEPCurve5 = document.GetElement(copyid) as MEPCurve;
                XYZ oldEnd2 = crv2.GetEndPoint(1);
                FamilyInstance conline3 = null;
                FamilyInstance conline4 = null;
                Connector oldendcon3 = null;
                Connector oldendcon4 = null;
                foreach (Connector r in mEPCurve2.ConnectorManager.Connectors)
                {
                    if (r.IsConnected)
                    {
                        foreach (Connector allR in r.AllRefs)
                        {
                            Element el = allR.Owner;
                            if (el.Id == mEPCurve2.Id)
                            {
                                continue;
                            }
                            else if (el is FamilyInstance)
                            {

                                if (r.Id == 0)
                                {
                                    conline3 = el as FamilyInstance;
                                    oldendcon3 = allR;

                                }
                                else if (r.Id == 1)
                                {
                                    conline4 = el as FamilyInstance;
                                    oldendcon4 = allR;

                                }
                            }
                        }
                    }
                }
                (mEPCurve2.Location as LocationCurve).Curve = Line.CreateBound(crv2.GetEndPoint(0), item);
                (mEPCurve5.Location as LocationCurve).Curve = Line.CreateBound(item, oldEnd2);

                if (conline3 != null)
                {
                    foreach (Connector x in mEPCurve2.ConnectorManager.Connectors)
                    {
                        if (!x.IsConnected)
                        {
                            if (x.Origin.DistanceTo(oldendcon3.Origin) <= 0.001)
                            {
                                x.ConnectTo(oldendcon3);
                            }
                        }
                    }

                }
                if (conline4 != null)
                {
                    foreach (Connector x in mEPCurve5.ConnectorManager.Connectors)
                    {
                        if (!x.IsConnected)
                        {
                            if (x.Origin.DistanceTo(oldendcon4.Origin) <= 0.001)
                            {
                                x.ConnectTo(oldendcon4);
                            }
                        }
                    }
                }
                if (mEPCurve != null && mEPCurve2 != null && mEPCurve3 != null && mEPCurve5 != null)
                {
                    // After regeneration, all four pieces have an end at the intersection point.
                    document.Regenerate();
                    Connector newPipeCon = null;
                    Connector newPipeCon2 = null;
                    Connector newPipeCon3 = null;
                    Connector newPipeCon4 = null;
                    double num = double.MaxValue;
                    // mEPCurve and mEPCurve2 both end at the point, so their nearest pair is at
                    // distance zero. The copies mEPCurve3 and mEPCurve5 both start there and form
                    // the second pair.
                    foreach (Connector r in mEPCurve.ConnectorManager.Connectors)
                    {
                        foreach (Connector r2 in mEPCurve2.ConnectorManager.Connectors)
                        {
                            double num2 = r.Origin.DistanceTo(r2.Origin);
                            if (num2 < num)
                            {
                                num = num2;
                                newPipeCon = r;
                                newPipeCon2 = r2;
                            }
                        }
                    }
                    num = double.MaxValue;
                    foreach (Connector r3 in mEPCurve3.ConnectorManager.Connectors)
                    {
                        foreach (Connector r4 in mEPCurve5.ConnectorManager.Connectors)
                        {
                            double num2 = r3.Origin.DistanceTo(r4.Origin);
                            if (num2 < num)
                            {
                                num = num2;
                                newPipeCon3 = r3;
                                newPipeCon4 = r4;
                            }
                        }
                    }
                    if (newPipeCon != null && newPipeCon2 != null && newPipeCon3 != null && newPipeCon4 != null)
                    {
                        try
                        {
                            // The order is both halves of the first curve, then both halves of the
                            // second. This method has no outer handler, so if the swapped retry
                            // also throws, that exception reaches the caller.
                            fit = document.Create.NewCrossFitting(newPipeCon, newPipeCon3, newPipeCon2, newPipeCon4);
                        }
                        catch (Exception)
                        {
                            fit = document.Create.NewCrossFitting(newPipeCon2, newPipeCon4, newPipeCon, newPipeCon3);
                        }
                    }
                }
            }
            return fit;
        }

        /// 创建弯头连接
        /// <summary>
        /// 创建弯头连接
        /// </summary>
        /// <param name="document"></param>
        /// <param name="mEPCurve1"></param>
        /// <param name="mEPCurve2"></param>
        /// <returns></returns>
        public static FamilyInstance NewElbowFitting(Document document,MEPCurve mEPCurve1, MEPCurve mEPCurve2)
        {

            // Creates an elbow at the nearest pair of ends. It returns null when either curve is
            // null. Example: ends 0.2 apart beat ends 8 apart.
            FamilyInstance fit = null;

            if (mEPCurve1 != null && mEPCurve2 != null)
            {

                Connector newPipeCon = null;
                Connector newPipeCon2 = null;
                double max = double.MaxValue;

                foreach (Connector r in mEPCurve1.ConnectorManager.Connectors)
                {
                    foreach (Connector r2 in mEPCurve2.ConnectorManager.Connectors)
                    {
                        double dis = r.Origin.DistanceTo(r2.Origin);
                        if (dis < max)
                        {
                            max = dis;
                            newPipeCon = r;
                            newPipeCon2 = r2;
                        }
                    }
                }
                if (newPipeCon != null && newPipeCon2 != null)
                {
                    fit = document.Create.NewElbowFitting(newPipeCon, newPipeCon2);
                }
                else
                {
                }
            }
            else
            {
            }
            return fit;
        }

        /// <summary>
        /// 创建弯头连接
        /// </summary>
        /// <param name="mEPCurve1"></param>
        /// <param name="mEPCurve2"></param>
        /// <returns></returns>
        public static FamilyInstance NewElbowFitting(this MEPCurve mEPCurve1, MEPCurve mEPCurve2){
            // Extension form that takes the document from mEPCurve1.
            return NewElbowFitting(mEPCurve1.Document, mEPCurve1, mEPCurve2);
        }
        /// <summary>
        /// Skips the connector search and uses the two given connectors directly.
        /// </summary>
        public static FamilyInstance NewElbowFitting(this Connector con1, Connector con2, Autodesk.Revit.DB.Document doc) {
            return doc.Create.NewElbowFitting(con1, con2);
        }

        /// <summary>
        /// 获取连接器
        /// </summary>
        /// <param name="id"></param>
        /// <param name="mEPCurve"></param>
        /// <returns></returns>
        public static Connector GetMepCurveConnector(int id, MEPCurve mEPCurve)
        {
            // Any nonzero id is treated as 1, so 5 or -1 both select connector 1. Only ids 0 and 1
            // can match.
            if (id != 0)
            {
                id = 1;
            }
            Connector connector = null;
            // The loop does not stop early, so the last matching connector is kept. The result is
            // null if none matches.
            foreach (Connector r in mEPCurve.ConnectorManager.Connectors)
            {
                if (r.Id == id)
                {
                    connector = r;
                }
            }
            return connector;
        }

        /// 获取指定ID的Connector
        /// <summary>
        /// 获取指定ID的Connector
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Connector GetMepCurveConnector(this MEPCurve mEPCurve,int id) {
            // Extension form with the arguments in the opposite order from the static overload.
            return GetMepCurveConnector(id, mEPCurve);

        }
        /// <summary>
        /// 判断两个MEPCurve是否相关于管道的连接
        /// </summary>
        /// <param name="mEPCurve1"></param>
        /// <param name="mEPCurve2"></param>
        /// <returns></returns>
        public static bool IsConnect(MEPCurve mEPCurve1, MEPCurve mEPCurve2)
        {
            // This walks outward from each connected end of mEPCurve1 through fittings, for a
            // bounded number of steps. It returns true only if mEPCurve2 is among the curves where
            // those walks stop.
            if (mEPCurve1 != null && mEPCurve2 != null)
            {
                // list gathers the curves that walks reach. list2 is the visited set, seeded with
                // mEPCurve1 so the walk never returns to it.
                List<ElementId> list = new List<ElementId>();

                List<ElementId> list2 = new List<ElementId>();
                list2.Add((mEPCurve1 as MEPCurve).Id);

                foreach (Connector r in (mEPCurve1 as MEPCurve).ConnectorManager.Connectors)
                {
                    if (r.IsConnected)
                    {
                        foreach (Connector allR in r.AllRefs)
                        {
                            if (list2.Contains(allR.Owner.Id))
                            {
                                continue;
                            }
                            int num = 0;
                            Element element = allR.Owner;
                            // The counter runs from 0 to 10, so each walk takes at most 11 steps
                            // before giving up.
                            while (num <= 10)
                            {
                                ConnectorSet connectorSet = null;
                                list2.Add(element.Id);
                                // A fitting supplies its connectors for the next step, while
                                // reaching a curve records it and ends this walk.
                                if (element is FamilyInstance)
                                {
                                    connectorSet = (element as FamilyInstance).MEPModel.ConnectorManager.Connectors;
                                }
                                else
                                    if (element is MEPCurve)
                                    {
                                        list.Add(element.Id);
                                        break;
                                    }
                                    // The else binds only to the curve test, so this check applies
                                    // to any element that is not a curve. For a fitting whose
                                    // family name contains "三通", each connected side is explored
                                    // with its own inner walk.
                                    if (element is FamilyInstance && (element as FamilyInstance).Symbol.FamilyName.Contains("三通"))
                                    {
                                        foreach (Connector r2 in (element as FamilyInstance).MEPModel.ConnectorManager.Connectors)
                                        {
                                            if (!r2.IsConnected)
                                            {
                                                continue;
                                            }
                                            foreach (Connector allR2 in r2.AllRefs)
                                            {
                                                if (list2.Contains(allR2.Owner.Id))
                                                {
                                                    continue;
                                                }
                                                int num2 = 0;
                                                Element element2 = allR2.Owner;
                                                while (num2 <= 10)
                                                {
                                                    ConnectorSet connectorSet2 = null;
                                                    list2.Add(element2.Id);
                                                    if (element2 is FamilyInstance)
                                                    {
                                                        connectorSet2 = (element2 as FamilyInstance).MEPModel.ConnectorManager.Connectors;
                                                    }
                                                    else
                                                        if (element2 is MEPCurve)
                                                        {
                                                            list.Add(element2.Id);
                                                            break;
                                                        }
                                                        if (connectorSet2 == null)
                                                        {
                                                            break;
                                                        }
                                                        foreach (Connector r3 in connectorSet2)
                                                        {
                                                            if (!r3.IsConnected)
                                                            {
                                                                continue;
                                                            }
                                                            foreach (Connector allR3 in r3.AllRefs)
                                                            {
                                                                // The next element is the owner of an unvisited
                                                                // reference; if several qualify, the last one seen
                                                                // wins. If none is unvisited, the element stays the
                                                                // same until the counter runs out.
                                                                if (!list2.Contains(allR3.Owner.Id))
                                                                {
                                                                    element2 = allR3.Owner;
                                                                }
                                                            }
                                                        }
                                                        num2++;
                                                }
                                            }
                                        }
                                        // After a matching fitting has been explored on every
                                        // side, the outer walk from this starting connector ends.
                                        break;
                                    }
                                    if (connectorSet == null)
                                    {
                                        break;
                                    }
                                    foreach (Connector r4 in connectorSet)
                                    {
                                        if (!r4.IsConnected)
                                        {
                                            continue;
                                        }
                                        foreach (Connector allR4 in r4.AllRefs)
                                        {
                                            if (!list2.Contains(allR4.Owner.Id))
                                            {
                                                element = allR4.Owner;
                                            }
                                        }
                                    }
                                    num++;
                            }
                        }
                    }
                }
                // Only curves recorded at the end of a walk count, including a curve joined
                // directly to mEPCurve1.
                if (list.Contains((mEPCurve2 as MEPCurve).Id))
                {
                    return true;
                }
            }
            return false;
        }

        /// elow或merge
        /// <summary>
        /// elow或merge
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <param name="mEPCurve2"></param>
        /// <param name="moveMepcurve1"></param>
        /// <param name="moveMepcurve12"></param>
        /// <returns></returns>
        public static Element ElowOrMerge(this MEPCurve mEPCurve, MEPCurve mEPCurve2, bool moveMepcurve1 = false, bool moveMepcurve12 = false, Connector con1 = null, Connector con2 = null, List<Pipe> pipes = null, bool elowTscl = false)
        {
            // Joins two curves in a way chosen from their geometry. Collinear parallel curves are
            // merged, offset parallel curves are moved then merged or bridged, and non-parallel
            // curves get an elbow. The returned element is the merged curve, the elbow, or null.
            Autodesk.Revit.DB.Document document = mEPCurve.Document;
            if (MepCurveRelationship.IsParallel(mEPCurve, mEPCurve2, true))
            {
                // Collinear curves are merged in tscl mode, so inner-end fittings are replaced.
                // The result is the surviving mEPCurve.
                if (MepCurveRelationship.CollinearJudgment(mEPCurve, mEPCurve2))
                {
                    Autodesk.Revit.DB.Document document2 = mEPCurve2.Document;
                    ElementId id = ConnectToMEPCurve(document2, mEPCurve, mEPCurve2, true);

                    return document2.GetElement(id);
                }
                // val is the curve to be moved and val2 is the curve it is moved onto;
                // moveMepcurve1 takes priority over moveMepcurve12.
                MEPCurve val = null;
                MEPCurve val2 = null;
                if (moveMepcurve1)
                {
                    val = mEPCurve;
                    val2 = mEPCurve2;
                }
                else
                {
                    if (moveMepcurve12)
                    {
                        val = mEPCurve2;
                        val2 = mEPCurve;
                    }
                    else
                    {
                        // Missing connectors come from ConnectorUtil.GetMinCon and are used only
                        // when it returns exactly two.
                        if (con1 == null || con2 == null)
                        {
                            List<Connector> list = ConnectorUtil.GetMinCon(mEPCurve, mEPCurve2);
                            if (list.Count == 2)
                            {
                                con1 = list[0];
                                con2 = list[1];
                            }
                        }
                        if (con1 != null && con2 != null)
                        {
                            double outdis;
                            XYZ directionByParallelDoublePipe = PipeUtils.GetDirectionByParallelDoublePipe(mEPCurve, mEPCurve2, out outdis);
                            // A bridging pipe is created only when the offset reported by
                            // GetDirectionByParallelDoublePipe is larger than mEPCurve's diameter.
                            // Otherwise nothing is changed and null is returned.
                            if (outdis > PipeUtils.GetPipeDiameter(mEPCurve))
                            {
                                Document document3 = mEPCurve.Document;
                                // The bridge starts at con1 and runs outdis along the returned
                                // direction, with the same type and level as mEPCurve.
                                XYZ point = con1.Origin + directionByParallelDoublePipe * outdis;
                                Pipe val3 = Pipe.Create(mEPCurve.Document, mEPCurve.GetTypeId(), mEPCurve.ReferenceLevel.Id, con1, point);
                                // Each call goes through this method again with the bridge as the
                                // first curve. The bridge pipe is not returned; this path ends
                                // with null.
                                val3.ElowOrMerge(mEPCurve);
                                val3.ElowOrMerge(mEPCurve2);

                                // The caller's list receives the bridge only if
                                // ElementExpand.IsInvalid reports it as not invalid after both
                                // joins.
                                if (pipes != null) {
                                    if (!ElementExpand.IsInvalid(val3, document3)) {
                                        pipes.Add(val3);
                                    }
                                }
                            }
                        }
                    }
                }
                if (val != null && val2 != null)
                {
                    // val is translated so that its connector 0 lands on the point
                    // PipeUtils.GetProjectXYZ gives on val2. The two are then merged, and the
                    // merged val is returned.
                    XYZ connectorEnd0 = GetMepCurveConnector(0, val).Origin;
                    XYZ projectXYZ = PipeUtils.GetProjectXYZ(val2, connectorEnd0, true, true);
                    Document val5 = val.Document;
                    ElementExpand.MoveElement(val, val5, projectXYZ.Subtract(connectorEnd0));
                    ElementId val6 = ConnectToMEPCurve(val5, val, val2, true);

                    return val5.GetElement(val6);
                }
            }
            else {
                // With elowTscl, when PipeUtils.IsElowConnect is false and names an outer curve
                // and connector, the chain from that connector is collapsed.
                if (elowTscl) {
                    MEPCurve outercurve;
                    Connector outercon;
                    bool iselowconnect= PipeUtils.IsElowConnect(mEPCurve, mEPCurve2, out outercurve, out outercon,true);
                    if (!iselowconnect) {
                        if (outercurve != null && outercon != null) {
                            List<ElementId> cons = PipeUtils.GetConIdsByOnePipe(outercurve,outercon);
                            if (cons.Count > 0) {
                                ElementId lastid = cons.Last();
                                MEPCurve lastcurve = document.GetElement(lastid) as MEPCurve;
                                if (lastcurve != null) {
                                    // A chain of at least two ids is needed. All ids but the last
                                    // are deleted, along with outercurve, and the last curve is
                                    // then joined to whichever input was not outercurve.
                                    if (cons.Count>1) {

                                        for (int i = 0; i < cons.Count-1; i++)
                                        {
                                            document.Delete(cons[i]);
                                        }
                                        MEPCurve othercurve = null;

                                        if (outercurve.Id.IntegerValue == mEPCurve.Id.IntegerValue)
                                        {
                                            othercurve = mEPCurve2;
                                        }
                                        else {
                                            othercurve = mEPCurve;
                                        }

                                        document.Delete(outercurve.Id);

                                        bool elowmoveinside = false;
                                        // IsScopInside with 100 decides whether the recursive call
                                        // moves the last curve. The recursion leaves elowTscl
                                        // false, so it does not collapse chains again.
                                        if (PipeUtils.IsScopInside(lastcurve, othercurve, 100)) {
                                            elowmoveinside = true;
                                        }
                                       return lastcurve.ElowOrMerge(othercurve,elowmoveinside);
                                    }
                                }
                            }
                        }
                        
                    }
                }


                // Given connectors bypass the nearest-end search. Otherwise the elbow is placed at
                // the closest pair of ends.
                if (con1 != null && con2 != null)
                {
                    return con1.NewElbowFitting( con2, document);
                }
                return NewElbowFitting(mEPCurve2.Document, mEPCurve, mEPCurve2);
            }
            // Reached only from the parallel, non-collinear branch when neither a move nor a merge
            // took place.
            return null;
        }

        public static ElementId PipeToLine(this MEPCurve mEPCurve,Line line) {



            // This uses the curve's unconnected end. The curve is either stretched to meet the
            // line, or a new pipe is run to the line and joined with an elbow. The returned id is
            // that of the curve that reaches the line.
            Connector con = PipeUtils.GetNoConnectedCon(mEPCurve);
            // The connector is projected onto the line, and the result is passed through UniteZ
            // with the connector's own Z.
            XYZ projectxyz = line.Project(con.Origin).XYZPoint.UniteZ(con.Origin.Z);
            XYZ lxyz1 = XYZHelp.ToXyzDirection(projectxyz, con.Origin, true);
            var ldir = JtElement.GetCurve(mEPCurve).GetLine().Direction;
            // If the way from the connector to the target matches the curve's direction within
            // 0.1, the existing curve is changed to reach the point and keeps its id.
            if (XYZHelp.EqualsDirection( lxyz1, ldir, 0.1, true))
            {
                PipeUtils.ChangeMEPCurve(mEPCurve, projectxyz);
                return mEPCurve.Id;
            }
            else {
                // Otherwise a pipe of the same type and level runs from the free connector to the
                // target, and an elbow joins it to the original at their nearest ends.
                Pipe newpipe = Pipe.Create(mEPCurve.Document, mEPCurve.GetTypeId(), mEPCurve.ReferenceLevel.Id, con, projectxyz);
                MEPCurveLinkUtils.NewElbowFitting(mEPCurve.Document, newpipe, mEPCurve);
                return newpipe.Id;
            }



        }



    }






}

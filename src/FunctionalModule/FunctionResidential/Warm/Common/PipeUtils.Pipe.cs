/*
 * Pipe-editing helpers for Revit MEP curves. They split pipes, insert valves or sensors, move and
 * resize pipes, create pipes from a reference, and walk connector networks. The valve-insertion
 * methods copy a pipe in place and reshape the original and the copy around the valve's two piping
 * connectors. They also swap the valve's type when the family name contains "传感器". The network
 * walks share two static lists, so each public walk entry point replaces those lists before it
 * starts. Most methods change the document (creating, copying, deleting or reshaping elements), so
 * they only run inside an open Revit transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Entity;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    /// <summary>
    /// Static extension methods on MEPCurve, Pipe and connector sets. The only shared state is the
    /// pair of lists used by the recursive connector walks.
    /// </summary>
    public static class PipeUtils
    {
        /// <summary>
        /// Result list of the connector walks: every pipe and family instance id reached, in visit
        /// order. Reassigned, not cleared, by each public walk entry point, so a list already
        /// returned to a caller is left untouched.
        /// </summary>
        static List<ElementId> pipeIdAndFjIds = new List<ElementId>();
        /// <summary>
        /// Visited set for the connector walks; an owner id already here is skipped, which stops
        /// the recursion from bouncing between neighbours.
        /// </summary>
        static List<ElementId> ids2 = new List<ElementId>();

        /// <summary>
        /// Sums, over the given rule group types, the centre-to-end size of the first
        /// routing-preference part for a pipe type at a given diameter. diameter is divided by
        /// 304.8 before being written and the sum is multiplied by 304.8, so both input and output
        /// are in millimetres while Revit works in feet. Returns 0 for a null pipeType.
        /// </summary>
        public static double MinPipeLen(Document doc, PipeType pipeType, double diameter, List<RoutingPreferenceRuleGroupType> fittings)
        {
            var result = 0.0;

            if (null != pipeType)
            {
                var routingPreferenceManager = pipeType.RoutingPreferenceManager;
                foreach (var fitting in fittings)
                {
                    // Undefined groups and groups with no rules add nothing to the sum.
                    if (fitting != RoutingPreferenceRuleGroupType.Undefined)
                    {
                        var numberOfRules = routingPreferenceManager.GetNumberOfRules(fitting);
                        if (numberOfRules > 0)
                        {

                            // Only rule index 0 is measured; later rules in the same group are
                            // ignored.
                            var rrPara = routingPreferenceManager.GetRule(fitting, 0);

                            var elem = doc.GetElement(rrPara.MEPPartId);
                            if (elem is FamilySymbol)
                            {
                                // A temporary instance is placed at the origin on the first level
                                // JtLevel returns, so a real, regenerated geometry can be
                                // measured; it is deleted again below.
                                var level = JtLevel.GetLevels(doc).FirstOrDefault();
                                var newFi = doc.Create.NewFamilyInstance(XYZ.Zero, elem as FamilySymbol, level as Level, StructuralType.NonStructural);
                                if (null != newFi)
                                {
                                    // The "角度" parameter is forced to the fixed value only when it
                                    // exists and is writable; families without it keep their own
                                    // value.
                                    var uaPara = newFi.LookupParameter("角度");
                                    if (null != uaPara && !uaPara.IsReadOnly)
                                    {
                                        uaPara.Set(1.570797);
                                    }
                                    // Every writable parameter whose name contains "直径" receives
                                    // the diameter in feet, so families with several diameter-like
                                    // parameters get all of them set.
                                    foreach (Parameter para in newFi.Parameters)
                                    {
                                        if (para.Definition.Name.Contains("直径") && !para.IsReadOnly)
                                        {
                                            para.Set(diameter / 304.8);
                                        }
                                    }
                                    // Regenerate makes the dependent parameters and connector
                                    // positions reflect the values just written before anything is
                                    // read.
                                    doc.Regenerate();
                                    // The size is taken from the first source found: "中心到端点", then
                                    // "中心半径", then a geometric fallback. Example: two groups each
                                    // giving 0.25 ft add up to 0.5 ft, which is returned as 152.4
                                    // mm.
                                    var hePara = newFi.LookupParameter("中心到端点");
                                    if (null != hePara)
                                    {
                                        result += hePara.AsDouble();

                                    }
                                    else if (null != newFi.LookupParameter("中心半径"))
                                    {
                                        var diaPara = newFi.LookupParameter("公称直径");

                                        result += newFi.LookupParameter("中心半径").AsDouble();
                                    }
                                    else
                                    {
                                        // Fallback: the distance from the bounding-box centre in
                                        // the active view to the first connector in enumeration
                                        // order.
                                        Connector pinsertCon = null;
                                        foreach (Connector pinsertCon1 in newFi.MEPModel.ConnectorManager.Connectors)
                                        {
                                            pinsertCon = pinsertCon1;
                                            break;
                                        }
                                        var boundingBoxXYZ = newFi.get_BoundingBox(doc.ActiveView);
                                        var centerPoint = (boundingBoxXYZ.Max + boundingBoxXYZ.Min) / 2;
                                        result += centerPoint.DistanceTo(pinsertCon.Origin);
                                    }

                                    // The temporary instance is removed, so the only lasting
                                    // effect is on the document's undo history within the open
                                    // transaction.
                                    doc.Delete(newFi.Id);
                                }
                            }
                        }

                    }
                }
            }
            return result * 304.8;
        }

        /// <summary>
        /// 垂直线段插入阀门
        /// </summary>
        /// <param name="gVMep"></param>
        /// <param name="doc"></param>
        /// <param name="valveParts"></param>
        /// <returns></returns>
        public static MEPCurve InsertVPipeValve(this MEPCurve gVMep, Document doc, FamilyInstance valveParts)
        {
            // Splits a vertical pipe at a valve already placed on it. The original keeps its start
            // point, and a copy takes the remainder beyond the valve. Connectors are then relinked
            // so the run reads original, valve, copy, old neighbour. The copy is returned.
            // Example: a pipe from Z=10 to Z=0 with valve connectors at Z=4 and Z=5 becomes
            // original 10→5 and copy 4→0.
            var gVMepCurve = gVMep.GetCurve();
            var gVMepZ = gVMepCurve.GetEndPoint(0);
            var diameter = gVMep.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
            Connector myconnector1 = null;
            Connector myconnector2 = null;
            int n = 0;
            // Builds the type name from the diameter rounded to whole millimetres, e.g. 0.0820 ft
            // × 304.8 ≈ 25 gives "DN25".
            var validvalue = Math.Round(diameter * 304.8);
            var val = "DN" + validvalue;
            // Only families whose name contains "传感器" get a matching sized type. An existing type
            // with that name is reused; otherwise the family's first type is duplicated under that
            // name.
            if (valveParts.Symbol.FamilyName.Contains("传感器"))
            {
                var familyIds = valveParts.Symbol.Family.GetFamilySymbolIds();
                FamilySymbol tFsymbol = null;
                foreach (ElementId id in familyIds)
                {
                    FamilySymbol fsymbol = doc.GetElement(id) as FamilySymbol;
                    if (fsymbol.Name.Equals(val))
                    {
                        tFsymbol = fsymbol;
                        break;
                    }
                }

                if (null != tFsymbol)
                {
                    // Compared at 5 decimals, so the type's "公称直径" is only rewritten when it
                    // really differs from the pipe diameter.
                    if (Math.Round(tFsymbol.LookupParameter("公称直径").AsDouble(), 5) != Math.Round(diameter, 5))
                    {
                        tFsymbol.LookupParameter("公称直径").Set(diameter);
                    }
                    valveParts.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).Set(tFsymbol.Id);
                }
                else
                {
                    var fSymbol1 = doc.GetElement(familyIds.FirstOrDefault()) as FamilySymbol;


                    var fySymbol2 = fSymbol1.Duplicate(val) as FamilySymbol;

                    fySymbol2.LookupParameter("公称直径").Set(diameter);

                    valveParts.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).Set(fySymbol2.Id);



                }
            }
            // Collects the piping-domain connectors: the first becomes myconnector1, and each
            // later one overwrites myconnector2, so with more than two the last in enumeration
            // order is used.
            foreach (Connector con in valveParts.MEPModel.ConnectorManager.Connectors)
            {
                if (con.Domain != Domain.DomainPiping)
                {
                    continue;
                }
                // The radius is matched to the pipe; any exception is swallowed and the connector
                // keeps its size.
                try
                {
                    con.Radius = diameter / 2;
                }
                catch (Exception)
                {

                }
                if (n == 0)
                {
                    myconnector1 = con;
                }
                else
                {
                    myconnector2 = con;
                }
                n++;
            }

            // The copy is made with a zero offset, so it starts as an exact duplicate that is
            // reshaped below.
            var copyId = ElementTransformUtils.CopyElement(doc, gVMep.Id, XYZ.Zero).FirstOrDefault();

            var mepNew = doc.GetElement(copyId) as MEPCurve;

            // ssConn is the lower valve connector and eeConn the higher one, whatever their
            // enumeration order.
            var ssConn = myconnector1.Origin.Z > myconnector2.Origin.Z ? myconnector2 : myconnector1;
            var eeConn = myconnector1.Origin.Z > myconnector2.Origin.Z ? myconnector1 : myconnector2;
            var endPt = gVMepCurve.GetEndPoint(1);
            // Pipe runs downward (start above end): the copy spans from the lower valve connector
            // to the old end, and the original is cut back to the upper connector.
            if (gVMepZ.Z > endPt.Z)
            {
                mepNew.Location.As<LocationCurve>().Curve = Line.CreateBound(ssConn.Origin, endPt);

                var conEnd1 = MEPCurveLinkUtils.GetMepCurveConnector(1, gVMep);


                // Finds the neighbour's End connector attached at the original's end 1, skipping
                // connectors owned by the pipe itself. This is read before the original is
                // shortened, while end 1 still sits at the old end point.
                Connector conEnd3 = null;
                foreach (Connector connector in gVMep.ConnectorManager.Connectors)
                {
                    if (connector.Id == 1)
                    {
                        foreach (Connector connector1 in connector.AllRefs)
                        {
                            if (connector1.Owner.Id == gVMep.Id)
                            {
                                continue;
                            }
                            if (connector1.ConnectorType == ConnectorType.End)
                            {
                                conEnd3 = connector1;
                                break;
                            }
                        }

                        break;
                    }
                }

                // The original keeps its start and now ends at the upper valve connector.
                gVMep.Location.As<LocationCurve>().Curve = Line.CreateBound(gVMepZ, eeConn.Origin);


                // Upper valve connector to the original's end 1, lower connector to the copy's
                // start, and the old neighbour (if any) to the copy's end 1.
                eeConn.ConnectTo(conEnd1);

                ssConn.ConnectTo(MEPCurveLinkUtils.GetMepCurveConnector(0, mepNew));
                if (null != conEnd3)
                {
                    conEnd3.ConnectTo(MEPCurveLinkUtils.GetMepCurveConnector(1, mepNew));
                }

            }
            else
            {
                // Pipe runs upward or is level: the copy spans from the upper valve connector to
                // the old end, and the original ends at the lower connector.
                mepNew.Location.As<LocationCurve>().Curve = Line.CreateBound(eeConn.Origin, endPt);

                Connector conDel2 = null;
                foreach (Connector connector in gVMep.ConnectorManager.Connectors)
                {
                    if (connector.Id == 1)
                    {
                        foreach (Connector connector1 in connector.AllRefs)
                        {
                            if (connector1.Owner.Id == gVMep.Id)
                            {
                                continue;
                            }
                            if (connector1.ConnectorType == ConnectorType.End)
                            {
                                conDel2 = connector1;
                                break;
                            }
                        }
                        break;
                    }
                }

                gVMep.Location.As<LocationCurve>().Curve = Line.CreateBound(gVMepZ, ssConn.Origin);



                // Upper valve connector to the copy's start, lower connector to the original's end
                // 1, and the old neighbour (if any) to the copy's end 1.
                eeConn.ConnectTo(MEPCurveLinkUtils.GetMepCurveConnector(0, mepNew));

                ssConn.ConnectTo(MEPCurveLinkUtils.GetMepCurveConnector(1, gVMep));

                if (null != conDel2)
                {
                    conDel2.ConnectTo(MEPCurveLinkUtils.GetMepCurveConnector(1, mepNew));
                }

            }

            return mepNew;
        }

        /// <summary>
        /// 水平线段插入阀门
        /// </summary>
        /// <param name="gMep"></param>
        /// <param name="doc"></param>
        /// <param name="valveParts"></param>
        /// <param name="sizeAdjustment"></param>
        /// <returns></returns>
        public static MEPCurve InsertHPipeValve(this MEPCurve gMep, Document doc, FamilyInstance valveParts, bool sizeAdjustment = true)
        {
            // Horizontal counterpart of the vertical insert. Which valve connector is "start"
            // depends on the pipe's axis: X, Y, or distance from the start point for any other
            // direction. When sizeAdjustment is false the valve connectors keep their radius.
            // Returns the copy that carries the part beyond the valve.
            var curve = gMep.GetCurve();
            var point = curve.GetEndPoint(0);
            var diameter = gMep.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
            Connector myconnector1 = null;
            Connector myconnector2 = null;
            int n = 0;
            // Same sensor type selection as the vertical insert: a "DN" plus rounded-millimetre
            // type name, reused if present, otherwise duplicated from the family's first type.
            var validvalue = Math.Round(diameter * 304.8);
            var val = "DN" + validvalue;
            if (valveParts.Symbol.FamilyName.Contains("传感器"))
            {
                var familyIds = valveParts.Symbol.Family.GetFamilySymbolIds();
                FamilySymbol tFsymbol = null;
                foreach (ElementId id in familyIds)
                {
                    FamilySymbol fsymbol = doc.GetElement(id) as FamilySymbol;
                    if (fsymbol.Name.Equals(val))
                    {
                        tFsymbol = fsymbol;
                        break;
                    }
                }

                if (null != tFsymbol)
                {
                    if (Math.Round(tFsymbol.LookupParameter("公称直径").AsDouble(), 5) != Math.Round(diameter, 5))
                    {
                        tFsymbol.LookupParameter("公称直径").Set(diameter);
                    }
                    valveParts.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).Set(tFsymbol.Id);
                }
                else
                {
                    var fSymbol1 = doc.GetElement(familyIds.FirstOrDefault()) as FamilySymbol;


                    var fySymbol2 = fSymbol1.Duplicate(val) as FamilySymbol;

                    fySymbol2.LookupParameter("公称直径").Set(diameter);

                    valveParts.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).Set(fySymbol2.Id);



                }
            }

            // Only piping-domain connectors are used; myconnector2 ends up as the last one
            // enumerated after the first.
            foreach (Connector con in valveParts.MEPModel.ConnectorManager.Connectors)
            {
                if (con.Domain == Domain.DomainPiping)
                {
                    if (sizeAdjustment)
                    {
                        try
                        {
                            con.Radius = diameter / 2;
                        }
                        catch (Exception)
                        {
                        }
                    }
                    if (n == 0)
                    {
                        myconnector1 = con;
                    }
                    else
                    {
                        myconnector2 = con;
                    }
                    n++;
                }
            }


            var copyId = ElementTransformUtils.CopyElement(doc, gMep.Id, XYZ.Zero).FirstOrDefault();

            var mepNew = doc.GetElement(copyId) as MEPCurve;
            // The cast expects a straight pipe; the line's direction feeds the axis tests below.
            var line = curve as Line;
            var direction = line.Direction;
            var ssConn = myconnector1.Origin.Z > myconnector2.Origin.Z ? myconnector2 : myconnector1;
            var eeConn = myconnector1.Origin.Z > myconnector2.Origin.Z ? myconnector1 : myconnector2;
            var str = "ISZ";
            // Along ±X, ssConn is the connector with the smaller X; along ±Y, the smaller Y.
            // Otherwise it is the connector nearer the start point, labelled "ISD".
            if (CurveRelationUtil.IsXOrNegateX(line))
            {
                str = "ISX";
                ssConn = myconnector1.Origin.X > myconnector2.Origin.X ? myconnector2 : myconnector1;
                eeConn = myconnector1.Origin.X > myconnector2.Origin.X ? myconnector1 : myconnector2;
            }
            else if (CurveRelationUtil.IsYOrNegateY(line))
            {
                str = "ISY";
                ssConn = myconnector1.Origin.Y > myconnector2.Origin.Y ? myconnector2 : myconnector1;
                eeConn = myconnector1.Origin.Y > myconnector2.Origin.Y ? myconnector1 : myconnector2;
            }
            else
            {
                str = "ISD";
                ssConn = myconnector1.Origin.DistanceTo(point) > myconnector2.Origin.DistanceTo(point) ? myconnector2 : myconnector1;
                eeConn = myconnector1.Origin.DistanceTo(point) > myconnector2.Origin.DistanceTo(point) ? myconnector1 : myconnector2;
            }


            var endPt = curve.GetEndPoint(1);
            // The first branch runs when the pipe points toward decreasing X or Y (or downward in
            // Z). There ssConn lies nearer the end point, so the copy spans ssConn→end and the
            // original start→eeConn. Example: a pipe from X=10 to X=0 with connectors at X=4 and
            // X=6 gives copy 4→0 and original 10→6.
            if (str.Equals("ISZ") && point.Z > endPt.Z ||
                str.Equals("ISX") && endPt.X < point.X ||
                str.Equals("ISY") && endPt.Y < point.Y)
            {
                mepNew.Location.As<LocationCurve>().Curve = Line.CreateBound(ssConn.Origin, endPt);

                var conEnd1 = MEPCurveLinkUtils.GetMepCurveConnector(1, gMep);


                // Captures the neighbour at the original's end 1 before the original is reshaped.
                Connector conEnd3 = null;
                foreach (Connector connector in gMep.ConnectorManager.Connectors)
                {
                    if (connector.Id == 1)
                    {
                        foreach (Connector connector1 in connector.AllRefs)
                        {
                            if (connector1.Owner.Id == gMep.Id)
                            {
                                continue;
                            }
                            if (connector1.ConnectorType == ConnectorType.End)
                            {
                                conEnd3 = connector1;
                                break;
                            }
                        }

                        break;
                    }
                }

                gMep.Location.As<LocationCurve>().Curve = Line.CreateBound(point, eeConn.Origin);


                // Far valve connector to the original's end 1, near one to the copy's start, and
                // the old neighbour to the copy's end 1.
                eeConn.ConnectTo(conEnd1);

                ssConn.ConnectTo(MEPCurveLinkUtils.GetMepCurveConnector(0, mepNew));
                if (null != conEnd3)
                {
                    conEnd3.ConnectTo(MEPCurveLinkUtils.GetMepCurveConnector(1, mepNew));
                }

            }
            else
            {
                // Pipe points toward increasing X or Y, or is diagonal: the copy spans eeConn→end
                // and the original start→ssConn.
                mepNew.Location.As<LocationCurve>().Curve = Line.CreateBound(eeConn.Origin, endPt);

                Connector conDel2 = null;
                foreach (Connector connector in gMep.ConnectorManager.Connectors)
                {
                    if (connector.Id == 1)
                    {
                        foreach (Connector connector1 in connector.AllRefs)
                        {
                            if (connector1.Owner.Id == gMep.Id)
                            {
                                continue;
                            }
                            if (connector1.ConnectorType == ConnectorType.End)
                            {
                                conDel2 = connector1;
                                break;
                            }
                        }

                        break;
                    }
                }

                gMep.Location.As<LocationCurve>().Curve = Line.CreateBound(point, ssConn.Origin);



                // eeConn to the copy's start, ssConn to the original's end 1, and the old
                // neighbour to the copy's end 1.
                eeConn.ConnectTo(MEPCurveLinkUtils.GetMepCurveConnector(0, mepNew));

                ssConn.ConnectTo(MEPCurveLinkUtils.GetMepCurveConnector(1, gMep));

                if (null != conDel2)
                {
                    conDel2.ConnectTo(MEPCurveLinkUtils.GetMepCurveConnector(1, mepNew));
                }

            }

            return mepNew;
        }

        /// <summary>
        /// Splits a pipe into the original (start to the nearer break point) and a copy (farther
        /// break point to the old end). With one break point the two halves meet there; with two
        /// there is a gap between them. Returns null without changes when ptBreak is within minLen
        /// (100 mm expressed in feet by default) of either end. ptBreak2 is not checked against
        /// minLen.
        /// </summary>
        public static MEPCurve MepCurveInterrupt(MEPCurve mEPCurve1, XYZ ptBreak, XYZ ptBreak2 = null, double minLen = 100 / 304.8)
        {
            var doc = mEPCurve1.Document;
            MEPCurve mEPCurve2 = null;
            var ducLinCurve = (mEPCurve1.Location as LocationCurve).Curve;
            if (ducLinCurve.GetEndPoint(0).DistanceTo(ptBreak) < minLen || ducLinCurve.GetEndPoint(1).DistanceTo(ptBreak) < minLen)
            {
                return mEPCurve2;
            }
            // The copy keeps all parameters of the original; only its location is changed below.
            var copyId = ElementTransformUtils.CopyElement(doc, mEPCurve1.Id, XYZ.Zero).FirstOrDefault();
            mEPCurve2 = doc.GetElement(copyId) as MEPCurve;
            // The old end point is read before the original is reshaped.
            var pt1 = ducLinCurve.GetEndPoint(1);

            FamilyInstance fi1 = null;
            FamilyInstance fi2 = null;
            Connector fi1Connector = null;
            Connector fi2Connector = null;
            // Records the family instances attached at end 0 (fi1) and end 1 (fi2) together with
            // their connectors. When several are attached, the last one enumerated is kept.
            foreach (Connector conn in mEPCurve1.ConnectorManager.Connectors)
            {
                if (conn.IsConnected)
                {
                    foreach (Connector connC in conn.AllRefs)
                    {
                        var owner = connC.Owner;
                        if (owner.Id == (mEPCurve1.Id))
                        {
                            continue;
                        }
                        else if (owner is FamilyInstance)
                        {
                            if (conn.Id == 0)
                            {
                                fi1 = owner as FamilyInstance;
                                fi1Connector = connC;
                            }
                            else if (conn.Id == 1)
                            {
                                fi2 = owner as FamilyInstance;
                                fi2Connector = connC;
                            }
                        }
                    }
                }
            }
            var newpt = ptBreak;
            var newpt_yuan = ptBreak;
            // Orders the two break points by distance from the start. Example: start at 0 with
            // breaks at 3 and 1 gives original 0→1 and copy 3→end.
            if (null != ptBreak2)
            {
                newpt = ptBreak;
                newpt_yuan = ptBreak2;
                if (ptBreak.DistanceTo(ducLinCurve.GetEndPoint(0)) > ptBreak2.DistanceTo(ducLinCurve.GetEndPoint(0)))
                {
                    newpt = ptBreak2;
                    newpt_yuan = ptBreak;
                }
            }
            mEPCurve1.Location.As<LocationCurve>().Curve = Line.CreateBound(ducLinCurve.GetEndPoint(0), newpt);

            (mEPCurve2.Location as LocationCurve).Curve = Line.CreateBound(newpt_yuan, pt1);

            // Fittings are reconnected only to a free connector lying within 0.001 ft of the
            // fitting connector: fi1 to the original's start, and fi2 to the copy, which now owns
            // the old end.
            if (null != fi1)
            {
                foreach (Connector con in mEPCurve1.ConnectorManager.Connectors)
                {
                    if (!con.IsConnected)
                    {
                        if (con.Origin.DistanceTo(fi1Connector.Origin) <= 0.001)
                        {
                            con.ConnectTo(fi1Connector);
                        }
                    }
                }
            }
            if (null != fi2)
            {
                foreach (Connector con in mEPCurve2.ConnectorManager.Connectors)
                {
                    if (!con.IsConnected)
                    {
                        if (con.Origin.DistanceTo(fi2Connector.Origin) <= 0.001)
                        {
                            con.ConnectTo(fi2Connector);
                        }
                    }
                }
            }

            return mEPCurve2;
        }

        /// <summary>
        /// 打断管道
        /// </summary>
        /// <param name="mEPCurve1"></param>
        /// <param name="ptBreak"></param>
        /// <param name="ptBreak2"></param>
        /// <returns></returns>
        public static MEPCurve BreakMEPCurve(this MEPCurve mEPCurve1, XYZ ptBreak, XYZ ptBreak2 = null, double minLen = 100 / 304.8)
        {
            // Extension-method form of MepCurveInterrupt with the same arguments and results.
            return MepCurveInterrupt(mEPCurve1, ptBreak, ptBreak2, minLen);
        }

        /// <summary>
        /// 根据阀件获取所有连接的管道
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="familyInstance"></param>
        /// <param name="removeCon"></param>
        /// <param name="mEPCurves"></param>
        public static void GetConMEPCurvesByPipeFitting(Document doc, FamilyInstance familyInstance, Connector removeCon, List<MEPCurve> mEPCurves)
        {
            // Collects into mEPCurves every pipe reached from a fitting through its connectors
            // other than removeCon. It passes through chains of connected fittings and stops at
            // each pipe it meets. Each nested call passes the connector it arrived through as
            // removeCon, so it does not walk back the way it came.
            foreach (Connector conn in familyInstance.MEPModel.ConnectorManager.Connectors)
            {
                if (conn.Id == removeCon.Id)
                {
                    continue;
                }
                if (conn.IsConnected)
                {
                    foreach (Connector connCon in conn.AllRefs)
                    {
                        if (connCon.Owner.Id == familyInstance.Id)
                        {
                            continue;
                        }
                        // A reached pipe is added and not explored further; a reached family
                        // instance with a connector manager is searched recursively.
                        var conMep = connCon.Owner as MEPCurve;
                        if (null != conMep)
                        {
                            mEPCurves.Add(conMep);
                        }
                        else if (connCon.Owner is FamilyInstance)
                        {
                            var conFi = connCon.Owner as FamilyInstance;
                            if (null != conFi && conFi.MEPModel.ConnectorManager != null)
                            {
                                GetConMEPCurvesByPipeFitting(doc, conFi, connCon, mEPCurves);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Projects sourceXyz onto the pipe's curve. The curve is made unbound by default, so
        /// points beyond the ends still project onto the infinite line. With unityZ the result
        /// takes sourceXyz's Z. Returns null for a null pipe.
        /// </summary>
        public static XYZ GetProjectXYZ(this MEPCurve mEPCurve, XYZ sourceXyz, bool unityZ = true, bool makeUnbound = true)
        {
            XYZ result = null;
            if (null != mEPCurve)
            {
                var curve = mEPCurve.GetCurve();
                var cloneCurve = curve.Clone();
                if (makeUnbound)
                {
                    cloneCurve.MakeUnbound();
                }
                result = cloneCurve.Project(sourceXyz).XYZPoint;
                if (unityZ)
                {
                    result = new XYZ(result.X, result.Y, sourceXyz.Z);
                }
            }
            return result;
        }

        /// <summary>
        /// Vector from the projection of xyz onto the pipe's line to xyz. The projection takes
        /// xyz's Z, so the vector has zero Z and measures the plan offset of xyz from the pipe.
        /// </summary>
        public static XYZ GetMoveDirecionByXyz(this MEPCurve mEPCurve, XYZ xyz)
        {
            var projectXyz = mEPCurve.GetProjectXYZ(xyz, true, true);
            return xyz.Subtract(projectXyz);
        }

        /// <summary>
        /// Returns the first unconnected connector in enumeration order, or null when every
        /// connector is connected.
        /// </summary>
        public static Connector GetNoConnectedCon(this MEPCurve mEPCurve)
        {
            Connector result = null;
            foreach (Connector con in mEPCurve.ConnectorManager.Connectors)
            {
                if (!con.IsConnected)
                {
                    result = con;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Treats pipe ends as connector ids 0 and 1: id 0 maps to end 1, and any other id maps to
        /// end 0.
        /// </summary>
        public static Connector GetOtherCon(this MEPCurve mEPCurve, Connector haveCon)
        {
            if (haveCon.Id == 0)
            {
                return mEPCurve.GetMepCurveConnector(1);
            }
            return mEPCurve.GetMepCurveConnector(0);
        }

        /// <summary>
        /// Moves the pipe's free end to changePoint1 and keeps the other end. If end 1 is free, the
        /// start stays; otherwise the start moves. Returns false without changes when no end is
        /// free.
        /// </summary>
        public static bool ChangeMEPCurve(this MEPCurve mEPCurve, XYZ changePoint1)
        {
            var noConnectedCon = mEPCurve.GetNoConnectedCon();
            if (null == noConnectedCon)
            {
                return false;
            }
            if (noConnectedCon.Id == 1)
            {
                mEPCurve.Location.As<LocationCurve>().Curve = Line.CreateBound(mEPCurve.GetCurve().GetEndPoint(0), changePoint1);
            }
            else
            {
                mEPCurve.Location.As<LocationCurve>().Curve = Line.CreateBound(changePoint1, mEPCurve.GetCurve().GetEndPoint(1));
            }
            return true;
        }

        /// <summary>
        /// Slides the start or end along the pipe's own line: xyz is first projected onto the
        /// unbound line. The change is applied only if the direction stays the same within 0.1, per
        /// XYZHelp.EqualsDirection. Example: for a pipe (0,0,0)→(10,0,0), xyz (−2,5,0) projects to
        /// (−2,0,0). As a new end this would reverse the pipe, so it returns false and nothing
        /// changes.
        /// </summary>
        public static bool ModifyMEP(this MEPCurve mEPCurve, XYZ xyz, bool modifyEnd = true)
        {
            var curve = mEPCurve.GetCurve();
            var startPt = curve.GetEndPoint(0);
            var endPt = curve.GetEndPoint(1);
            var oldDirection = XYZHelp.ToXyzDirection(startPt, endPt, true);
            var unboundCurve = curve.Clone();
            unboundCurve.MakeUnbound();
            xyz = unboundCurve.Project(xyz).XYZPoint;
            if (modifyEnd)
            {
                endPt = xyz;
            }
            else
            {
                startPt = xyz;
            }
            var newDirection = XYZHelp.ToXyzDirection(startPt, endPt, true);
            if (XYZHelp.EqualsDirection(oldDirection, newDirection, 0.1, false))
            {
                mEPCurve.Location.As<LocationCurve>().Curve = Line.CreateBound(startPt, endPt);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets new end points, keeping an end's current point when its argument is null. Each end
        /// that moves is disconnected first. Both arguments null returns true with no change. Any
        /// exception, including an invalid line, returns false.
        /// </summary>
        public static bool SetLine(this MEPCurve mEPCurve, XYZ xyz1 = null, XYZ xyz2 = null)
        {
            try
            {
                if (null == xyz1 && null == xyz2)
                {
                    return true;
                }
                if (null == xyz1)
                {
                    xyz1 = mEPCurve.GetCurve().GetEndPoint(0);
                }
                else
                {
                    var startCon = MEPCurveLinkUtils.GetMepCurveConnector(0, mEPCurve);
                    // The start is disconnected only when it is connected.
                    if (startCon.IsConnected)
                    {
                        var startConnected = ConnectorUtil.GetConnecredCon(startCon);
                        startCon.DisconnectFrom(startConnected);
                    }
                }
                if (null == xyz2)
                {
                    xyz2 = mEPCurve.GetCurve().GetEndPoint(1);
                }
                else
                {
                    var endCon = MEPCurveLinkUtils.GetMepCurveConnector(1, mEPCurve);
                    var endConnected = ConnectorUtil.GetConnecredCon(endCon);
                    endCon.DisconnectFrom(endConnected);
                }
                mEPCurve.Location.As<LocationCurve>().Curve = Line.CreateBound(xyz1, xyz2);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The input is a millimetre value passed through UnitConversion.ToFoot. This is why
        /// callers holding feet convert with FootToMm first.
        /// </summary>
        public static void SetPipeDiameter(this MEPCurve mEPCurve, double diameter)
        {
            mEPCurve.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(UnitConversion.ToFoot(diameter));
        }

        /// <summary>
        /// Returns Revit's internal diameter value, not millimetres, unlike the value
        /// SetPipeDiameter(double) accepts.
        /// </summary>
        public static double GetPipeDiameter(this MEPCurve mEPCurve)
        {
            return mEPCurve.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
        }

        /// <summary>
        /// Copies the reference pipe's internal diameter value directly, with no unit conversion.
        /// </summary>
        public static void SetPipeDiameter(this MEPCurve mEPCurve, MEPCurve refMep)
        {
            mEPCurve.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(refMep.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble());
        }

        /// <summary>
        /// First pipe type the collector yields, or null when the document has none.
        /// </summary>
        public static PipeType GetDefaultPipeType(Document doc)
        {
            var fec = new FilteredElementCollector(doc);
            return fec.OfClass(typeof(PipeType)).FirstOrDefault() as PipeType;
        }

        public static ElementId GetPipingSystemType(this MEPCurve mEPCurve)
        {
            return mEPCurve.get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM).AsElementId();
        }

        public static void SetPipingSystemType(this MEPCurve mEPCurve, ElementId systemTypeId)
        {
            mEPCurve.get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM).Set(systemTypeId);
        }

        public static void SetOffset(this MEPCurve mEPCurve, double offset)
        {
            mEPCurve.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).Set(offset);
        }

        public static double GetOffset(this MEPCurve mEPCurve)
        {
            return mEPCurve.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble();
        }

        /// <summary>
        /// A zero Diameter or Offset means "leave unchanged". The diameter goes through the
        /// millimetre-based SetPipeDiameter, while the offset is written as the raw internal value.
        /// </summary>
        public static void SetPipeAttribute(this MEPCurve mEPCurve, PipeEntity pipeEntity)
        {
            if (pipeEntity.Diameter != 0)
            {
                mEPCurve.SetPipeDiameter(pipeEntity.Diameter);
            }
            if (pipeEntity.Offset != 0)
            {
                mEPCurve.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).Set(pipeEntity.Offset);
            }
        }

        /// <summary>
        /// Removes in place, and returns, the entries that are null, have an invalid id, or no
        /// longer resolve in the document. Any exception while checking an entry also removes it.
        /// The index is stepped back after each removal so the entry that moved into that slot is
        /// checked too.
        /// </summary>
        public static List<T> ClearInvalidPipe<T>(this List<T> mepcurves, Document document) where T : MEPCurve
        {
            for (int i = 0; i < mepcurves.Count; i++)
            {
                try
                {
                    var mepCurve = mepcurves[i];
                    if (null == mepCurve || ElementId.InvalidElementId == mepCurve.Id || null == document.GetElement(mepCurve.Id))
                    {
                        mepcurves.Remove(mepcurves[i]);
                        i--;
                    }
                }
                catch (Exception)
                {
                    mepcurves.Remove(mepcurves[i]);
                    i--;
                }
            }
            return mepcurves;
        }

        /// <summary>
        /// Same in-place filtering for element ids: null, invalid, or ids that resolve to no
        /// element are removed.
        /// </summary>
        public static List<T> ClearInvalidId<T>(this List<T> mepcurves, Document document) where T : ElementId
        {
            for (int i = 0; i < mepcurves.Count; i++)
            {
                try
                {
                    ElementId id = mepcurves[i];
                    if (id == null || ElementId.InvalidElementId == id || null == document.GetElement(id))
                    {
                        mepcurves.Remove(mepcurves[i]);
                        i--;
                    }
                }
                catch (Exception)
                {
                    mepcurves.Remove(mepcurves[i]);
                    i--;
                }
            }
            return mepcurves;
        }

        /// <summary>
        /// Returns true when nothing that bounding-box-intersects a pipe of pipes1 (in view, or the
        /// active view by default) is in pipes2. True therefore means no collision. pipes1 must
        /// have at least one entry, since its first item supplies the document. Null entries are
        /// skipped, and ids are compared by integer value.
        /// </summary>
        public static bool PipesPathCollisionCheck<T>(this List<T> pipes1, List<T> pipes2, View view = null) where T : Element
        {
            var doc = pipes1[0].Document;
            if (null == view)
            {
                view = doc.ActiveView;
            }
            var intersectIds = new List<int>();
            var pipe2Ids = pipes2.ConvertAll(x => x.Id.IntegerValue);
            foreach (var pipe in pipes1)
            {
                if (null != pipe)
                {
                    var elements = BoundingBoxHelp.GetBoundingBoxIntersects(pipe, doc, BuiltInCategory.INVALID, true, null, null, view);
                    foreach (var element in elements)
                    {
                        intersectIds.Add(element.Id.IntegerValue);
                    }
                }
            }
            var sameIds = intersectIds.Intersect(pipe2Ids);
            if (null == sameIds || sameIds.Count() < 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Depth-first walk over everything connected to a connector set. New pipes and family
        /// instances are recorded in both shared lists and then explored through their own
        /// connectors. The starting owner is not pre-marked, so it can be recorded when the walk
        /// comes back to it.
        /// </summary>
        static void GetConIds(ConnectorSet connectorSet)
        {
            foreach (Connector connector in connectorSet)
            {
                if (connector.IsConnected)
                {
                    foreach (Connector connCon in connector.AllRefs)
                    {
                        if (ids2.Contains(connCon.Owner.Id))
                        {
                            continue;
                        }
                        else if (connCon.Owner is MEPCurve)
                        {
                            pipeIdAndFjIds.Add(connCon.Owner.Id);
                            ids2.Add(connCon.Owner.Id);
                            GetConIds(connCon.ConnectorManager.Connectors);
                        }
                        else if (connCon.Owner is FamilyInstance)
                        {
                            ids2.Add(connCon.Owner.Id);
                            pipeIdAndFjIds.Add(connCon.Owner.Id);
                            GetConIds((connCon.Owner as FamilyInstance).MEPModel.ConnectorManager.Connectors);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 根据链接获取所有连接
        /// </summary>
        /// <param name="connectorSet"></param>
        /// <returns></returns>
        public static List<ElementId> GetConnectorIds(ConnectorSet connectorSet)
        {
            // Resets both shared lists, then walks the whole network. If nothing connected is
            // found, the result holds only the owner of the first connector with an owner, so a
            // lone element still returns itself.
            pipeIdAndFjIds = new List<ElementId>();
            ids2 = new List<ElementId>();
            GetConIds(connectorSet);
            if (pipeIdAndFjIds.Count < 1)
            {
                foreach (Connector conn in connectorSet)
                {
                    if (null != conn.Owner)
                    {
                        pipeIdAndFjIds.Add(conn.Owner.Id);
                        break;
                    }
                }
            }
            return pipeIdAndFjIds;
        }

        public static List<T> SetDiameter<T>(this List<T> mEPCurves, double diameter) where T : MEPCurve
        {
            foreach (var mEPCurve in mEPCurves)
            {
                mEPCurve.SetPipeDiameter(diameter);
            }
            return mEPCurves;
        }

        /// <summary>
        /// Measures the offset between two parallel pipes. mEPCurve2's start point is projected
        /// onto a clone of mEPCurve1's curve, and the projection takes that start's Z. distance is
        /// the offset and the return value points from the projection toward mEPCurve2. Example:
        /// pipes along X at Y=0 and Y=3 give distance 3 and a direction toward +Y.
        /// </summary>
        public static XYZ GetDirectionByParallelDoublePipe(this MEPCurve mEPCurve1, MEPCurve mEPCurve2, out double distance)
        {
            var curve = mEPCurve1.GetClone(true);
            var startPt = mEPCurve2.GetClone(false).GetEndPoint(0);
            var projectPt = XYZHelp.Unite_Z(curve.Project(startPt).XYZPoint, startPt.Z);
            distance = projectPt.DistanceTo(startPt);
            return XYZHelp.ToXyzDirection(projectPt, startPt, true);
        }

        /// <summary>
        /// 根据管道获取所有相连的链接
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <param name="conId"></param>
        /// <returns></returns>
        public static List<ElementId> GetConnectorIds(this MEPCurve mEPCurve, int conId)
        {
            // Walks outward from one end of the pipe only; a conId other than 0 or 1 returns null.
            // The pipe is seeded into both lists, so it heads the result and is never re-entered.
            // Its other end's neighbours appear only if the network loops back.
            if (conId != 0 && conId != 1)
            {
                return null;
            }
            pipeIdAndFjIds = new List<ElementId> { mEPCurve.Id };
            ids2 = new List<ElementId> { mEPCurve.Id };

            Connector connector = mEPCurve.GetMepCurveConnector(conId);
            GetConIds(connector);
            return pipeIdAndFjIds;
        }

        /// <summary>
        /// Walks from one connector's references. With getOne the walk stops at the first pipe
        /// reached. A pipe branch returns right after recording it, and each fitting branch returns
        /// as soon as the result holds any pipe, so the stop propagates up through every level.
        /// </summary>
        private static void GetConIds(Connector con, bool getOne = false)
        {
            foreach (Connector connCon in con.AllRefs)
            {
                if (ids2.Contains(connCon.Owner.Id))
                {
                    continue;
                }
                else if (connCon.Owner is MEPCurve)
                {
                    pipeIdAndFjIds.Add(connCon.Owner.Id);
                    ids2.Add(connCon.Owner.Id);
                    if (getOne)
                    {
                        return;
                    }
                    var conns = connCon.ConnectorManager.Connectors;
                    foreach (Connector curCoon in conns)
                    {
                        if (curCoon.IsConnected)
                        {
                            GetConIds(curCoon, getOne);
                        }
                    }
                }
                else if (connCon.Owner is FamilyInstance)
                {
                    ids2.Add(connCon.Owner.Id);
                    pipeIdAndFjIds.Add(connCon.Owner.Id);
                    var conns = (connCon.Owner as FamilyInstance).MEPModel.ConnectorManager.Connectors;
                    foreach (Connector curCoon in conns)
                    {
                        if (curCoon.IsConnected)
                        {
                            GetConIds(curCoon, getOne);
                            if (getOne && pipeIdAndFjIds.Any(id => connCon.Owner.Document.GetElement(id) is MEPCurve))
                            {
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 只获取一根管
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <param name="connector"></param>
        /// <returns></returns>
        public static List<ElementId> GetConIdsByOnePipe(this MEPCurve mEPCurve, Connector connector)
        {

            // Only the visited set is seeded with the starting pipe, so it is skipped but not
            // returned. Example: pipe A → elbow E → pipe B gives [E, B].
            ids2 = new List<ElementId>();
            pipeIdAndFjIds = new List<ElementId>();
            ids2.Add(mEPCurve.Id);

            GetConIds(connector, true);
            return pipeIdAndFjIds;
        }

        /// <summary>
        /// 根据阀件获取连接的管道
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="familyInstance"></param>
        /// <param name="removeCon"></param>
        /// <param name="tscl"></param>
        /// <returns></returns>
        public static MEPCurve GetConMEPCurveByPipeFitting(Document doc, FamilyInstance familyInstance, Connector removeCon, bool tscl = false)
        {
            // Returns the first pipe found by a depth-first search through this fitting's
            // connectors other than removeCon and onward through chained fittings. Returns null
            // when none is found.
            MEPCurve pipe = null;
            foreach (Connector conn in familyInstance.MEPModel.ConnectorManager.Connectors)
            {
                if (conn.Id == removeCon.Id)
                {
                    continue;
                }
                if (conn.IsConnected)
                {
                    foreach (Connector connCon in conn.AllRefs)
                    {
                        if (connCon.Owner.Id == familyInstance.Id)
                        {
                            continue;
                        }
                        var conFi = connCon.Owner as MEPCurve;
                        if (null != conFi)
                        {
                            pipe = conFi;
                            return pipe;

                        }
                        else if (connCon.Owner is FamilyInstance)
                        {
                            var conFi1 = connCon.Owner as FamilyInstance;
                            if (null != conFi1 && conFi1.MEPModel.ConnectorManager != null)
                            {
                                // Nested searches pass the arriving connector as removeCon and
                                // always use the default tscl of false.
                                var conPipe = GetConMEPCurveByPipeFitting(doc, conFi1, connCon);
                                if (null != conPipe)
                                {
                                    return conPipe;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With tscl, a free connector triggers a fallback search. It checks pipe
                    // fittings whose bounding box intersects this instance's bounding box in the
                    // active view. It returns the first pipe connected to any of them.
                    if (tscl)
                    {
                        var bbx = familyInstance.get_BoundingBox(doc.ActiveView);
                        var boundstLocatedFilter = new BoundingBoxIntersectsFilter(new Outline(bbx.Min, bbx.Max));

                        var fec = new FilteredElementCollector(doc);
                        foreach (Element ele in fec.WherePasses(boundstLocatedFilter))
                        {
                            if (ele is FamilyInstance && ele.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeFitting)
                            {
                                var fiEle = (ele as FamilyInstance);
                                foreach (Connector connector in fiEle.MEPModel.ConnectorManager.Connectors)
                                {
                                    if (connector.IsConnected)
                                    {
                                        foreach (Connector connector2 in connector.AllRefs)
                                        {
                                            if (connector2.Owner is MEPCurve)
                                            {
                                                return connector2.Owner as MEPCurve;
                                            }
                                        }
                                    }
                                }
                            }
                        }






                    }
                }
            }
            return pipe;
        }

        #region 对齐

        /// <summary>
        /// 对齐两个控件
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <param name="mepcurve2"></param>
        /// <returns></returns>
        public static bool MoveParallelPipeAlign(this MEPCurve mEPCurve, MEPCurve mepcurve2)
        {
            // When the pipes are parallel, moves mEPCurve by the measured offset toward mepcurve2
            // so their lines coincide in plan, and returns true. Returns false for non-parallel
            // pipes, which are left unmoved.
            if (mEPCurve.IsParallel(mepcurve2))
            {
                double distance;
                var xyzDirection = mEPCurve.GetDirectionByParallelDoublePipe(mepcurve2, out distance);
                ElementTransformUtils.MoveElement(mEPCurve.Document, mEPCurve.Id, xyzDirection * distance);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 控件移向XYZ位置
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public static bool MovePipeAlignXYZ(this MEPCurve mEPCurve, XYZ xyz)
        {

            // Moves the pipe by the offset from its projected point to xyz, with the projection
            // taking xyz's Z. The line then passes through xyz in plan and the Z is unchanged.
            // Always returns true.
            var curve = mEPCurve.GetClone(true);
            var xyzP = XYZHelp.Unite_Z(curve.Project(xyz).XYZPoint, xyz.Z);
            var xyzDirection = xyz.Subtract(xyzP);
            ElementTransformUtils.MoveElement(mEPCurve.Document, mEPCurve.Id, xyzDirection);
            return true;
        }

        /// <summary>
        /// 根据参考管道创建新管道
        /// </summary>
        /// <param name="refPipe"></param>
        /// <param name="xyz1"></param>
        /// <param name="xyz2"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static Pipe CreatePipeByRef(Pipe refPipe, XYZ xyz1, XYZ xyz2, double offset = 0, double diameter = 0)
        {
            // New pipe with the reference's system type, pipe type and level. A zero offset or
            // diameter copies the reference's value. The diameter argument is in feet and
            // converted with FootToMm, because SetPipeDiameter takes millimetres.
            var pipe = Pipe.Create(refPipe.Document, refPipe.MEPSystem.GetTypeId(), refPipe.GetTypeId(), refPipe.ReferenceLevel.Id, xyz1, xyz2);
            if (offset == 0)
            {
                var offset1 = refPipe.GetOffset();
                pipe.SetOffset(offset1);
            }
            else
            {
                pipe.SetOffset(offset);
            }

            if (diameter == 0)
            {
                var diameter1 = refPipe.GetPipeDiameter();
                pipe.SetPipeDiameter(diameter1.FootToMm());
            }
            else
            {
                pipe.SetPipeDiameter(diameter.FootToMm());
            }

            return pipe;
        }

        #endregion

        public static bool IsInsideRange(this MEPCurve mEPCurve, List<Curve> curves, bool unitZ = true)
        {
            // True only when both end points, flattened to the Z of the first polygon curve's
            // start, are inside the polygon formed by curves. curves must have at least one entry.
            var curve = mEPCurve.GetCurve();
            var z = curves[0].GetEndPoint(0).Z;
            var isInPoly = JtXYZ.IsInPolygon(XYZHelp.Unite_Z(curve.GetEndPoint(0), z), curves, false);

            var isInPoly2 = JtXYZ.IsInPolygon(XYZHelp.Unite_Z(curve.GetEndPoint(1), z), curves, false);
            if (isInPoly && isInPoly2)
            {
                return true;

            }
            return false;
        }

        /// <summary>
        /// diameter is in feet and converted with FootToMm for the millimetre setter. offset is
        /// written as the raw value. Zero for either keeps the value that Pipe.Create gives the new
        /// pipe.
        /// </summary>
        public static Pipe CreatePipe(Document document, ElementId systemTypeId, ElementId pipeTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint, double diameter = 0, double offset = 0)
        {
            var pipe = Pipe.Create(document, systemTypeId, pipeTypeId, levelId, startPoint, endPoint);
            if (diameter != 0)
            {
                pipe.SetPipeDiameter(diameter.FootToMm());
            }
            if (offset != 0)
            {
                pipe.SetOffset(offset);
            }
            return pipe;
        }

        /// <summary>
        /// Takes the system type, pipe type and level from refPipe. Unlike CreatePipeByRef, zero
        /// diameter or offset keeps the new pipe's own values instead of copying the reference's.
        /// </summary>
        public static Pipe CreatePipe(Pipe refPipe, XYZ startPoint, XYZ endPoint, double diameter = 0, double offset = 0)
        {
            return CreatePipe(refPipe.Document, refPipe.MEPSystem.GetTypeId(), refPipe.GetTypeId(), refPipe.ReferenceLevel.Id,
                startPoint, endPoint, diameter, offset);
        }

        /// <summary>
        /// True only for parallel pipes whose plan offset is at most minLen millimetres. The
        /// default 100 mm becomes about 0.328 ft after MmToFoot. Non-parallel pipes return false.
        /// </summary>
        public static bool IsScopInside(this MEPCurve pipe1, MEPCurve pipe2, double minLen = 100)
        {

            if (pipe1.IsParallel(pipe2))
            {
                double distance;
                pipe1.GetDirectionByParallelDoublePipe(pipe2, out distance);
                minLen = minLen.MmToFoot();
                if (distance <= minLen)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the two nearest connectors are both free, i.e. the pipes could be
        /// joined, for example by an elbow. If either is already connected, its pipe and connector
        /// go to the outs and the result is false. Parallel pipes return false unless isNoParallel
        /// is set.
        /// </summary>
        public static bool IsElowConnect(this MEPCurve mEPCurve, MEPCurve mEPCurve2, out MEPCurve connectedMep, out Connector nearCon, bool isNoParallel = false)
        {
            connectedMep = null;
            nearCon = null;

            if (!isNoParallel)
            {
                if (mEPCurve.IsParallel(mEPCurve2))
                {
                    return false;
                }
            }

            // The code treats cons[0] as mEPCurve's connector and cons[1] as mEPCurve2's. Any
            // count other than two returns false.
            var cons = mEPCurve.GetMinCon(mEPCurve2);
            if (cons.Count == 2)
            {
                if (cons[0].IsConnected)
                {
                    connectedMep = mEPCurve;
                    nearCon = cons[0];
                    return false;
                }
                else if (cons[1].IsConnected)
                {
                    connectedMep = mEPCurve2;
                    nearCon = cons[1];
                    return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}

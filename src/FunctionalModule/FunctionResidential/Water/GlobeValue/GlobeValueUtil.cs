/*
 * Chooses where to place a valve near a room's kitchen sink by building candidate points and
 * keeping the one with the shortest routed path from the door. GlobeValuePlaceXyz checks the room,
 * finds the wall nearest the sink's supply connector and the sink outline edge nearest that wall,
 * builds one grid map, and runs GetPlacePoint and GetPlacePoint2 for each end of that edge. Each
 * of those adds a GlobeValueEntity to a shared list on success or writes exception text to its own
 * message on failure. GetWallByPoint is the nearest-curve search; GetInstanceEdgs collects
 * non-vertical straight edges of an instance's solid.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.GlobeValue
{
    public class GlobeValueUtil
    {
        public GlobeValueEntity GlobeValuePlaceXyz(Document Doc, Autodesk.Revit.DB.Architecture.Room room, List<Curve> roomCurves,
           XYZ doorPoint, int girdSpaacindDis, out StringBuilder cathMessage, out StringBuilder userMessage)
        {
            // cathMessage gathers exception text and userMessage short user-facing notes; both are
            // created before the try, so neither is null on return.
            cathMessage = new StringBuilder();
            userMessage = new StringBuilder();
            // Starts as an empty entity, so when no candidate succeeds the method returns an
            // object with null PlaceXyz and RouteLines rather than null; only the two early checks
            // below return null.
            GlobeValueEntity result = new GlobeValueEntity();
            try
            {
                Level level = room.Level;
                // Both collectors below are scoped to this view, so only elements visible in it
                // are seen; a null view throws on its Id and ends in the catch block.
                ViewPlan viewPlan = JtElement.GetViewPlan(level, Doc, null, "给排水建模平面");
                //寻找构建
                List<FamilyInstance> zhiZhuFaAll = new FilteredElementCollector(Doc, viewPlan.Id)
                    .OfCategory(BuiltInCategory.OST_PipeAccessory).Cast<FamilyInstance>().Where(x => x.Room != null && x.Room.Id == room.Id && x.Symbol.FamilyName.Contains("截止阀"))
                    .ToList();
                // A room that already holds a matching valve family is rejected with a user note
                // and no diagnostic text.
                if (zhiZhuFaAll.Count != 0)
                {
                    JtString.AddLine(userMessage, "此户型含有截止阀!");
                    return null;
                }
                //厨房水槽
                FamilyInstance kitchenSink = new FilteredElementCollector(Doc, viewPlan.Id)
                    .OfCategory(BuiltInCategory.OST_PlumbingFixtures).Cast<FamilyInstance>().Where(x => x.Room != null && x.Room.Id == room.Id && x.Symbol.FamilyName.Contains("厨房"))
                    .FirstOrDefault();
                // FirstOrDefault takes the first matching sink in collector order; with none the
                // method returns null after a user note.
                if (kitchenSink == null)
                {
                    JtString.AddLine(userMessage, "此户型是否存在厨房水槽!");
                    return null;
                }
                Connector kitchenSinkSupplyConnector = WaterFamilyInstance.GetInstanceConnector(kitchenSink, 1);
                Connector kitchenSinkDrainConnector = WaterFamilyInstance.GetInstanceConnector(kitchenSink, 2);

                // coldPoint is the cold-water supply connector (index 1); the drain connector
                // (index 2) only sets the far end of conLine.
                XYZ coldPoint = kitchenSinkSupplyConnector.Origin;
                // CreateBound throws if the supply and drain origins lie within Revit's
                // short-curve tolerance of each other, which lands in the catch block.
                Line conLine = Line.CreateBound(coldPoint, kitchenSinkDrainConnector.Origin);

                //冷水打断线
                var outWallsCurves = JtRoom.GetWallAndCurve(room, Doc);
                Wall pipeClose = null;
                Curve pipeCloseCurve = null;
                // Finds the wall whose curve lies nearest the supply connector; with no walls the
                // refs stay null and the code below fails into the catch block.
                GetWallByPoint(kitchenSinkSupplyConnector.Origin, outWallsCurves, ref pipeClose, ref pipeCloseCurve);
                double pipeCloseCurveZ = JtCurve.GetEvaluate(pipeCloseCurve).Z;
                //厨房水槽外框线
                List<Line> kitchenSinkWalls = JtFamilyInstance.GetBoxLines(kitchenSink, Doc);
                // Picks the sink outline edge nearest that wall: each edge's evaluated point is
                // first moved to the wall curve's Z, so the height gap between sink and wall does
                // not decide the pick; the strict comparison keeps the first edge on ties.
                Line lastLine = null;
                double lastLength = double.MaxValue;
                foreach (var item in kitchenSinkWalls)
                {
                    double tempDis = pipeCloseCurve.Distance(JtXYZ.UniteZ(JtCurve.GetEvaluate(item), pipeCloseCurveZ));
                    if (tempDis < lastLength)
                    {
                        lastLength = tempDis;
                        lastLine = item;
                    }
                }
                double levelZ = level.Elevation;
                // The grid map is built once from roomCurves and shared by all four path searches,
                // each of which passes the same spacing, girdSpaacindDis - 2.
                MapDataInfo mapData = SafePath.GetMapData(Doc, viewPlan, roomCurves, girdSpaacindDis - 2);

                // Candidates come in a fixed order: GetPlacePoint for each end of the chosen edge,
                // then GetPlacePoint2 for each end; a failed one adds no entity, only its
                // exception text.
                List<GlobeValueEntity> indoorValueClasses = new List<GlobeValueEntity>();
                GetPlacePoint(Doc, lastLine.GetEndPoint(0), conLine, coldPoint, viewPlan,
                         doorPoint, mapData, indoorValueClasses, levelZ, girdSpaacindDis, out StringBuilder messageGetPlacePoint);
                if (messageGetPlacePoint.Length > 0)
                {
                    JtString.AddLine(cathMessage, messageGetPlacePoint);
                }
                GetPlacePoint(Doc, lastLine.GetEndPoint(1), conLine, coldPoint, viewPlan,
                            doorPoint, mapData, indoorValueClasses, levelZ, girdSpaacindDis, out StringBuilder messageGetPlacePoint2);
                if (messageGetPlacePoint2.Length > 0)
                {
                    JtString.AddLine(cathMessage, messageGetPlacePoint2);
                }
                GetPlacePoint2(Doc, lastLine.GetEndPoint(0), coldPoint, pipeCloseCurve, viewPlan,
                            doorPoint, mapData, indoorValueClasses, levelZ, girdSpaacindDis, out StringBuilder messageGetPlacePoint3);
                if (messageGetPlacePoint3.Length > 0)
                {
                    JtString.AddLine(cathMessage, messageGetPlacePoint3);
                }
                GetPlacePoint2(Doc, lastLine.GetEndPoint(1), coldPoint, pipeCloseCurve, viewPlan,
                            doorPoint, mapData, indoorValueClasses, levelZ, girdSpaacindDis, out StringBuilder messageGetPlacePoint4);
                if (messageGetPlacePoint4.Length > 0)
                {
                    JtString.AddLine(cathMessage, messageGetPlacePoint4);
                }

                // Keeps the candidate with the smallest LinesLength; e.g. lengths 12.5, 9.0, 9.0
                // and 15.0 return the first 9.0 one, because the comparison is strict.
                double distance = double.MaxValue;
                foreach (var item in indoorValueClasses)
                {
                    double tempLength = item.LinesLength;
                    if (tempLength < distance)
                    {
                        distance = tempLength;
                        result = item;
                    }
                }
                // A failed candidate adds a user note even when another succeeded and result is
                // filled.
                if (cathMessage.Length > 0)
                {
                    JtString.AddLine(userMessage, "截止阀创建失败 ");
                }
            }
            catch (Exception ex)
            {
                JtString.AddLine(cathMessage, JtException.ExceptionMessage(ex));
                JtString.AddLine(userMessage, "截止阀创建失败 ");
            }
            return result;
        }
        /// <summary>
        /// Reads the instance geometry at fine detail with non-visible objects included and
        /// collects straight edges in model coordinates through GetInstanceGeometry; only solids
        /// nested in a GeometryInstance are examined.
        /// </summary>
        public List<Line> GetInstanceEdgs(FamilyInstance familyInstance)
        {
            List<Line> result = new List<Line>();
            Options opt = new Options();
            opt.ComputeReferences = true;
            opt.DetailLevel = ViewDetailLevel.Fine;
            opt.IncludeNonVisibleObjects = true;
            GeometryElement geom = familyInstance.get_Geometry(opt);
            bool hasSolid = false;
            foreach (GeometryObject obj in geom)
            {
                if (obj is GeometryInstance)
                {
                    GeometryElement vGeomElem = (obj as GeometryInstance).GetInstanceGeometry();
                    foreach (GeometryObject geomObj in vGeomElem)
                    {
                        if (geomObj is Solid)
                        {
                            if ((geomObj as Solid).Edges.Size > 0)
                            {
                                foreach (Edge edge in (geomObj as Solid).Edges)
                                {
                                    if (edge.AsCurve() is Arc)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        // The first non-arc edge marks this solid as the source;
                                        // both loops break once it is done, so edges of later
                                        // solids are ignored, while a solid with only arc edges
                                        // lets the search continue.
                                        hasSolid = true;
                                        Line line = edge.AsCurve().GetLine();
                                        if (line != null)
                                        {
                                            // Drops edges within about 8 degrees of vertical,
                                            // where the Z component of the unit direction is at
                                            // least 0.99.
                                            if (Math.Abs(line.Direction.Z) <= 1 && Math.Abs(line.Direction.Z) >= 0.99)
                                            {
                                                continue;
                                            }
                                            result.Add(line);
                                        }
                                    }
                                }
                            }
                        }
                        if (hasSolid)
                        {
                            break;
                        }
                    }

                }
                if (hasSolid)
                {
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Builds a candidate on the supply-to-drain line: point goes through JtXYZ.GetProject with
        /// conLine, then shifts 20 mm along JtXYZ.GetNormal of the cold-point-to-projection
        /// direction; the path search runs to the shifted point with both ends set to levelZ.
        /// </summary>
        public void GetPlacePoint(Document Doc, XYZ point, Line conLine, XYZ coldPoint, ViewPlan viewPlan,
           XYZ doorPoint, MapDataInfo pointGroups, List<GlobeValueEntity> indoorValueClasses, double levelZ, int girdSpaacindDis
           , out StringBuilder cathMessage)
        {
            cathMessage = new StringBuilder();
            try
            {
                XYZ placeXYZ = point;
                placeXYZ = JtXYZ.GetProject(placeXYZ, conLine);
                // CreateBound throws when the projected point coincides with coldPoint, so that
                // edge end yields only a message and no candidate.
                Line jiZhuangXian = Line.CreateBound(coldPoint, placeXYZ);
                // MmToFoot turns the 20 mm offset into feet, the unit Revit geometry uses
                // internally.
                placeXYZ = JtXYZ.GetExtendPoint(placeXYZ, JtXYZ.GetNormal(jiZhuangXian.Direction), JtUnitConversion.MmToFoot(20));

                XYZ point3MinusMaxFt2 = JtXYZ.UniteZ(placeXYZ, levelZ);

                XYZ doorPointFt3 = JtXYZ.UniteZ(doorPoint, levelZ);

                double tLength = 0;
                List<Line> pointLines = new List<Line>();
                List<AstirsLine> paths = SafePath.GetPath(Doc, doorPointFt3, point3MinusMaxFt2, pointGroups, girdSpaacindDis - 2);
                foreach (var ii in paths)
                {
                    Line line1 = Line.CreateBound(ii.Start, ii.End);
                    pointLines.Add(line1);
                }

                // Last() throws on an empty path, so an unreachable point becomes a caught
                // failure; the length is summed after SetLinesByLast has had the list and
                // placeXYZ, so it counts the lines as that call leaves them.
                WaterLine.SetLinesByLast(pointLines.Last(), pointLines, placeXYZ);
                foreach (Line pl in pointLines)
                {
                    tLength += pl.Length;
                }

                XYZ basisX = XYZ.BasisX;
                double rotationAngle = JtXYZ.GetAngle(basisX, JtXYZ.GetNormal(jiZhuangXian.Direction), false);
                // A -1 from JtXYZ.GetAngle is stored as 0.
                if (rotationAngle == -1)
                {
                    rotationAngle = 0;
                }

                GlobeValueEntity GlobeValueEntity = new GlobeValueEntity();
                GlobeValueEntity.PlaceXyz = placeXYZ;
                GlobeValueEntity.RouteLines = pointLines;
                GlobeValueEntity.LinesLength = tLength;
                GlobeValueEntity.RotationAngle = rotationAngle;
                indoorValueClasses.Add(GlobeValueEntity);
            }
            catch (Exception ex)
            {
                JtString.AddLine(cathMessage, JtException.ExceptionMessage(ex));
            }
        }
        /// <summary>
        /// Builds a candidate off the wall: coldPoint goes through JtXYZ.GetProject with the line
        /// from wallCurve and is set to point's height, then point shifts 120 mm along
        /// JtXYZ.GetNormal of the wall-to-cold-point direction; routing then follows GetPlacePoint.
        /// </summary>
        public void GetPlacePoint2(Document Doc, XYZ point, XYZ coldPoint, Curve wallCurve, ViewPlan viewPlan,
          XYZ doorPoint, MapDataInfo pointGroups, List<GlobeValueEntity> indoorValueClasses, double levelZ, int girdSpaacindDis
          , out StringBuilder cathMessage)
        {
            cathMessage = new StringBuilder();
            try
            {
                XYZ placeXYZ = point;
                XYZ placePoint = JtXYZ.UniteZ(JtXYZ.GetProject(coldPoint, JtCurve.GetLine(wallCurve)), placeXYZ.Z);
                // CreateBound throws if coldPoint coincides with its wall projection at point's
                // height, which drops this candidate with a message.
                Line mL = Line.CreateBound(placePoint, coldPoint);
                placeXYZ = JtXYZ.GetExtendPoint(placeXYZ, JtXYZ.GetNormal(mL.Direction), JtUnitConversion.MmToFoot(120));
                XYZ basisX = XYZ.BasisX;
                // The stored angle comes from the wall-to-cold-point direction, not from the
                // route.
                double rotationAngle = JtXYZ.GetAngle(basisX, JtXYZ.GetNormal(mL.Direction), false);
                if (rotationAngle == -1)
                {
                    rotationAngle = 0;
                }
                XYZ point3MinusMaxFt2 = JtXYZ.UniteZ(placeXYZ, levelZ);

                XYZ doorPointFt3 = JtXYZ.UniteZ(doorPoint, levelZ);

                double tLength = 0;
                List<Line> pointLines = new List<Line>();
                List<AstirsLine> paths = SafePath.GetPath(Doc, doorPointFt3, point3MinusMaxFt2, pointGroups, girdSpaacindDis - 2);
                foreach (var ii in paths)
                {
                    Line line1 = Line.CreateBound(ii.Start, ii.End);
                    pointLines.Add(line1);
                }

                WaterLine.SetLinesByLast(pointLines.Last(), pointLines, placeXYZ);
                foreach (Line pl in pointLines)
                {
                    tLength += pl.Length;
                }
                GlobeValueEntity GlobeValueEntity = new GlobeValueEntity();
                GlobeValueEntity.PlaceXyz = placeXYZ;
                GlobeValueEntity.RouteLines = pointLines;
                GlobeValueEntity.LinesLength = tLength;
                GlobeValueEntity.RotationAngle = rotationAngle;
                indoorValueClasses.Add(GlobeValueEntity);
            }
            catch (Exception ex)
            {
                JtString.AddLine(cathMessage, JtException.ExceptionMessage(ex));
            }
        }
        /// <summary>
        /// Scans every curve in every dictionary and returns the nearest wall and curve through the
        /// refs; the strict comparison keeps the first on ties, and with no curves the refs keep
        /// whatever the caller passed.
        /// </summary>
        public static void GetWallByPoint(XYZ point, List<Dictionary<Wall, Curve>> outWallsCurves, ref Wall returnWall, ref Curve returnCurve)
        {
            double distance = double.MaxValue;
            foreach (var item1 in outWallsCurves)
            {
                foreach (var item2 in item1)
                {
                    double tempDis = item2.Value.Distance(point);
                    if (tempDis < distance)
                    {
                        distance = tempDis;
                        returnWall = item2.Key;
                        returnCurve = item2.Value;
                    }
                }
            }
        }

    }
}

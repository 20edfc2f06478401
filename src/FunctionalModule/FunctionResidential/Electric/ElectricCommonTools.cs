/*
 * Helpers for electrical placement in a Revit model: one filters a point-to-instance map by
 * quadrant around a reference point, and two find the face overhead a room. Both face lookups
 * follow the same path. They take the level above the room's level and pick the first floor or
 * footprint roof on it whose outline contains the room's point in plan. They then return the first
 * downward-facing face of that element's first solid, and they return null on any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric
{
    public static class ElectricCommonTools
    {
        /// <summary>
        /// 获取象限
        /// </summary>
        /// <param name="familyPoints"></param>
        /// <param name="weaklocationpoint"></param>
        /// <param name="num"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static Dictionary<XYZ, FamilyInstance> GetDictionary(Dictionary<XYZ, FamilyInstance> familyPoints, XYZ weaklocationpoint, int num, Document doc)
        {
            // Keys come from the input dictionary, so they are distinct and Add cannot throw; the
            // input is left unchanged, and an empty result is returned when nothing matches.
            Dictionary<XYZ, FamilyInstance> dictionary = new Dictionary<XYZ, FamilyInstance>();
            foreach (var v in familyPoints.Keys)
            {
                // Any num outside 1–4 skips every point, so the result is empty.
                if (num == 1)
                {
                    // Quadrants 1 and 3 use strict comparisons while 2 and 4 include equality, so
                    // points on the dividing lines land only in 2 or 4. With a reference of (0,0):
                    // (0,5) and (-5,0) go to 2, (5,0) and (0,-5) go to 4, and (0,0) itself is
                    // returned for both num 2 and num 4.
                    if (v.X > weaklocationpoint.X && v.Y > weaklocationpoint.Y)
                    {
                        dictionary.Add(v, familyPoints[v]);
                    }
                }
                else if (num == 2)
                {
                    if (v.X <= weaklocationpoint.X && v.Y >= weaklocationpoint.Y)
                    {
                        dictionary.Add(v, familyPoints[v]);
                    }
                }
                else if (num == 3)
                {
                    if (v.X < weaklocationpoint.X && v.Y < weaklocationpoint.Y)
                    {
                        dictionary.Add(v, familyPoints[v]);
                    }
                }
                else if (num == 4)
                {
                    if (v.X >= weaklocationpoint.X && v.Y <= weaklocationpoint.Y)
                    {
                        dictionary.Add(v, familyPoints[v]);
                    }
                }
                else
                {
                    continue;
                }
            }
            return dictionary;
        }



        /// <summary>
        /// 获取房间的顶面面
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="roomLevel"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static Face GetRoomFloorFace(Document doc, Level roomLevel, Room room)
        {
            // Stays null unless both a containing floor and a downward face are found; any
            // exception on the way, such as a room whose Location is not a LocationPoint, also
            // yields null.
            Face rd = null;
            try
            {
                var floorLevel = roomLevel;
                var nextFloor = roomLevel.GetTopLevel(doc);
                // A level above whose name contains this text is passed over once, taking the next
                // level up instead; only one such skip is made.
                if (nextFloor.Name.Contains("室外地坪"))
                {
                    nextFloor = nextFloor.GetTopLevel(doc);
                }
                // Only floors whose LevelId is that upper level are candidates.
                var floors = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Floors).OfClass(typeof(Floor)).Cast<Floor>().Where(x => x.LevelId == nextFloor.Id).ToList();
                XYZ point = (room.Location as LocationPoint).Point;
                // The room point is lifted to the upper level's elevation so it lies in the same
                // plane as the boundary lines, which are set to that elevation below.
                var point1 = new XYZ(point.X, point.Y, nextFloor.Elevation);
                Floor pFloor = null;
                foreach (Floor floor in floors)
                {
                    var planarFace = default(PlanarFace);
                    // Only a floor with exactly one bottom face is examined; otherwise planarFace
                    // stays null and the floor is skipped.
                    var listReference = HostObjectUtils.GetBottomFaces(floor);
                    if (listReference.Count == 1)
                    {
                        var reference = listReference[0];
                        var geometryObjectFromReference = floor.GetGeometryObjectFromReference(reference);
                        planarFace = geometryObjectFromReference as PlanarFace;
                    }
                    if (planarFace == null)
                    {
                        continue;
                    }

                    // Edges from every loop of the bottom face, outer and inner alike, go into one
                    // list before the containment test.
                    List<Curve> list2 = new List<Curve>();
                    foreach (EdgeArray item3 in planarFace.EdgeLoops)
                    {
                        foreach (Edge item4 in item3)
                        {
                            list2.Add(item4.AsCurve().GetLine().UniteZ(nextFloor.Elevation));
                        }
                    }
                    var flag = point1.IsInPolygon(list2, false);

                    // The first floor whose outline contains the point wins; later overlapping
                    // floors are not examined.
                    if (flag)
                    {
                        pFloor = floor;
                        break;
                    }
                }
                if (pFloor != null)
                {
                    var options = new Options();
                    options.ComputeReferences = true;
                    var geometryElement = pFloor.get_Geometry(options);
                    foreach (var geometryObject in geometryElement)
                    {
                        var solid = geometryObject as Solid;
                        if (null != solid)
                        {

                            foreach (Face face in solid.Faces)
                            {
                                var boundingBoxUv = face.GetBoundingBox();
                                // The normal is sampled only at the center of the face's UV
                                // bounding box.
                                var uv = (boundingBoxUv.Max + boundingBoxUv.Min) / 2;
                                var normal = face.ComputeNormal(uv);
                                normal = new XYZ(normal.X.SubDouble(4), normal.Y.SubDouble(4), normal.Z.SubDouble(4));
                                var changeNormal = Math.Round(normal.GetNormal().Z, 0);
                                // Z rounding to -1 means the adjusted normal points mostly
                                // downward, so this selects the underside of the floor above the
                                // room.
                                if (changeNormal == -1)
                                {
                                    rd = face;
                                    break;
                                }
                            }
                            // Only the first solid is searched; if it has no downward face the
                            // result stays null even when a later solid has one.
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return rd;
        }

        /// <summary>
        /// 获取房间的屋顶面
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="roomLevel"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static Face GetRoomRoofFace(Document doc, Level roomLevel, Room room)
        {
            Face rd = null;
            try
            {
                var floorLevel = roomLevel;
                // Unlike the floor lookup, the level above is used without skipping any level by
                // name.
                var nextFloor = roomLevel.GetTopLevel(doc);

                var roofs = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Roofs).OfClass(typeof(FootPrintRoof)).Cast<FootPrintRoof>().Where(x => x.LevelId == nextFloor.Id).ToList();
                FootPrintRoof roofInRoom = null;
                if (roofs.Count > 0)
                {
                    foreach (var roof in roofs)
                    {
                        var curvesModels = roof.GetProfiles();
                        List<Curve> profiles = new List<Curve>();
                        foreach (ModelCurveArray profile in curvesModels)
                        {
                            foreach (ModelCurve model in profile)
                            {
                                // Profile lines and the room point are both flattened to Z = 0, so
                                // containment is tested purely in plan regardless of roof height.
                                var curveBim = (model.Location as LocationCurve).Curve.GetLine().UniteZ(0);
                                profiles.Add(curveBim);
                            }
                        }

                        var d3 = room.GetPoint().UniteZ(0);
                        // The first roof whose footprint contains the room point is taken.
                        var flag = d3.IsInPolygon(profiles, false);
                        if (flag)
                        {
                            roofInRoom = roof;
                            break;
                        }
                    }
                }
                if (roofInRoom != null)
                {
                    var options = new Options();
                    options.ComputeReferences = true;
                    var geometryElement = roofInRoom.get_Geometry(options);
                    foreach (var geometryObject in geometryElement)
                    {
                        var solid = geometryObject as Solid;
                        // The same downward-normal test as the floor lookup is applied, returning
                        // the roof's underside from its first solid only.
                        if (null != solid)
                        {
                            foreach (Face face in solid.Faces)
                            {
                                var boundingBoxUv = face.GetBoundingBox();
                                var uv = (boundingBoxUv.Max + boundingBoxUv.Min) / 2;
                                var normal = face.ComputeNormal(uv);
                                normal = new XYZ(normal.X.SubDouble(4), normal.Y.SubDouble(4), normal.Z.SubDouble(4));
                                var changeNormal = Math.Round(normal.GetNormal().Z, 0);
                                if (changeNormal == -1)
                                {
                                    rd = face;
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return rd;
        }
    }
}

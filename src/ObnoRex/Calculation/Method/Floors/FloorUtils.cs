/*
 * Measures a floor's openings. Each inner loop from GetFloorCurveLoop is extruded into a thin
 * solid, and the area of its upward-facing planar face is taken. The result holds at most one
 * value per opening, in square feet or, with isConvert, square meters.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System;
using ObnoRex.Calculation.Method.Elements;

namespace ObnoRex.Calculation.Method.Floors
{
    public static class FloorUtils 
    {
        public static List<double> GetFloorOpenArea(Document doc, Floor floor,bool isConvert=false)
        {
            List<double> areas = new List<double>();
            List<CurveLoop> inArrays = new List<CurveLoop>();
            List<CurveLoop> outArrays = new List<CurveLoop>();
            ElementUtils.GetFloorCurveLoop(floor,out inArrays, out outArrays);
            if (inArrays.Count > 0)
			{
                foreach (var item in inArrays)
                {
                    // Extruding 0.1 foot along +Z turns the loop into a solid whose +Z face has
                    // the loop's area.
                    var geoSolid =GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>() { item }, XYZ.BasisZ, 0.1);
                    foreach (Face face in geoSolid.Faces)
                    {
                        PlanarFace geometryFace = face as PlanarFace;
                        if (geometryFace != null && geometryFace.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ))
                        {
                            // A face whose area equals the floor's computed area to 5 decimals is
                            // skipped, and the search moves on to the next face of the same solid.
                            if (Math.Round(geometryFace.Area, 5) == Math.Round(floor.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble(), 5))
                            {
                                continue;
                            }
                            else
                            {
                                if (isConvert)
                                {
                                    // 10.7639104167 square feet make one square meter, e.g.
                                    // 21.5278 becomes about 2.0. The break stops after the first
                                    // face accepted for this opening.
                                    areas.Add(geometryFace.Area / 10.7639104167);
                                    break;
                                }
                                else
                                {
                                    areas.Add(geometryFace.Area);
                                    break;

                                }
                            }
                            
                           
                        }
                    }
                }
			}
            return areas;
        }
    }
}

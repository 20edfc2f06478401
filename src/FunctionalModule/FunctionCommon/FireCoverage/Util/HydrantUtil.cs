/*
 * Static helpers for fire-hydrant coverage in a Revit model. They test whether lines, walls, room
 * boundaries and circles cross, and they collect the points through which a room can be reached.
 * GetRoomAllSunAngle joins two sources. GetFireDoors takes the room's doors that have rooms on
 * both sides and no electric room, plus one point per boundary model curve tagged with the room
 * across it. GetSunAngles takes points from the room's split-rectangle outline. The two IsInster
 * overloads underlie IsDirect and IsContainsInvalidRound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Core;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.GetWaterRoomRectangle.cmd;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SplitRectangle;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.FireHydrant.Util;
using Architecture = Autodesk.Revit.DB.Architecture;


namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Util
{
    public static class HydrantUtil
    {
        public static Document debugDoc;
        public static UIDocument debugUIDoc;
        /// <summary>
        /// 两直线是否有交点
        /// </summary>
        public static bool IsInster(Curve c1,Curve c2)
        {
            IntersectionResultArray rs;
            // Only a single crossing counts: Revit must report Overlap with exactly one result, so
            // curves meeting twice, or running along each other, give false.
            SetComparisonResult re = c1.Intersect(c2, out rs);
            if(re!=SetComparisonResult.Overlap)
            {
                return false;
            }
            if(rs==null||rs.Size!=1)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 线墙是否有交点
        /// </summary>
        public static bool IsInster(Line line, Wall wall)
        {
            Line wallLine = wall.GetCurve().GetLine();
            XYZ point = JtLine.GetInterPoint(line, wallLine);
            if (point != null)
            {
                // GetInterPoint gives the crossing at Z = 0, so the ends are compared in plan.
                XYZ firstPoint = line.GetEndPoint(0).UniteZ(point.Z);
                XYZ lastPoint = line.GetEndPoint(1).UniteZ(point.Z);

                // A crossing at either end of the line is not counted, so a segment that starts or
                // stops on the wall is not blocked by it.
                if (JtXYZ.IsEqual(point, firstPoint) || JtXYZ.IsEqual(point, lastPoint))
                {
                    return false;
                }

                return true;
            }
            return false;
        }
        /// <summary>
        /// True when the room on either side of the door passes IsRoomType.IsElectricRooms; a
        /// missing side room is skipped.
        /// </summary>
        public static bool IsContainsRoom(this FamilyInstance door)
        {
            Architecture.Room tRoom = door.ToRoom;
            Architecture.Room fRoom = door.FromRoom;
            if (tRoom != null)
            {
                if (IsRoomType.IsElectricRooms(tRoom))
                {
                    return true;
                }
            }
            if (fRoom != null)
            {
                if (IsRoomType.IsElectricRooms(fRoom))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// A door counts as outdoor whenever it has a room on at most one side, e.g. ToRoom set and
        /// FromRoom null gives true.
        /// </summary>
        public static bool IsOutDoor(this FamilyInstance door)
        {
            Architecture.Room tRoom = door.ToRoom;
            Architecture.Room fRoom = door.FromRoom;
            if (tRoom != null && fRoom != null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when the segment p1–p2 crosses none of the walls away from its own ends; the loop
        /// stops at the first wall crossed. Line.CreateBound throws if p1 and p2 are closer than
        /// Revit's short-curve tolerance.
        /// </summary>
        public static bool IsDirect(XYZ p1, XYZ p2, List<Wall> roomWalls)
        {
            Line line = Line.CreateBound(p1, p2);
            bool flag = false;
            foreach (Wall wall in roomWalls)
            {
                bool isInster = IsInster(line, wall);
                if (isInster)
                {
                    flag = true;
                    break;
                }
            }
            if (flag)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the room across the door from baseRoom, trying ToRoom before FromRoom; e.g.
        /// ToRoom = baseRoom and FromRoom = a corridor returns the corridor. Null comes back when
        /// both sides are missing or equal baseRoom, and baseRoom.Id is read only when a side room
        /// exists.
        /// </summary>
        public static Architecture.Room GetDoorRoom(FamilyInstance door, Architecture.Room baseRoom)
        {
            Architecture.Room tRoom = door.ToRoom;
            Architecture.Room fRoom = door.FromRoom;
            if (tRoom != null)
            {
                if (tRoom.Id.IsEquals(baseRoom.Id))
                {

                }
                else
                {
                    return tRoom;
                }
            }
            if (fRoom != null)
            {
                if (fRoom.Id.IsEquals(baseRoom.Id))
                {

                }
                else
                {
                    return fRoom;
                }
            }

            return null;
        }
        public static bool IsContainsInvalidRound(Architecture.Room room, Arc round)
        {
            // True as soon as any merged boundary curve meets the arc at exactly one point, by the
            // curve overload of IsInster.
            List<Curve> curves = room.GetCurve().MergeCollection();
            foreach (Curve curve in curves)
            {
                if (IsInster(curve, round))
                {
                    return true;
                }
            }

            return false;
        }
        public static bool IsContainsInvalidRound(Architecture.Room room, XYZ point, double useDistance)
        {
            // The search radius is FireHydrantLayout.RANGVALUUE minus the distance already used; a
            // larger useDistance shrinks the circle, e.g. 20.0 used gives a radius of about 68.58.
            double dis = FireHydrantLayout.RANGVALUUE - useDistance;
            Arc arc = JtArc.CreateRound(point, dis);
            // Same boundary test as the Arc overload, with the circle built here around point.
            List<Curve> curves = room.GetCurve().MergeCollection();
            foreach (Curve curve in curves)
            {
                if (IsInster(curve, arc))
                {
                    return true;
                }
            }

            return false;
        }
        public static List<SunAngleDoor> GetSunAngles(Architecture.Room room)
        {
            List<SunAngleDoor> sunAngleDoors = new List<SunAngleDoor>();

            // Only the points of the GetDegreeLines dictionary are used; its curve-list keys are
            // dropped, and each point gets the room itself with no door.
            Dictionary<List<Curve>, XYZ> outward = SplitRectangle.SplitRectangle.GetDegreeLines(room);
            foreach (var keyValuePair in outward)
            {
                sunAngleDoors.Add(new SunAngleDoor(keyValuePair.Value, room));
            }
            return sunAngleDoors;
        }

        public static List<SunAngleDoor> GetFireDoors(Document Doc, Architecture.Room room, Autodesk.Revit.DB.FamilyInstance baseDoor)
        {
            List<SunAngleDoor> sunAngleDoors = new List<SunAngleDoor>();
            List<FamilyInstance> doors = room.GetDoors(Doc);
            if (doors.Count > 0)
            {
                // Keeps doors with rooms on both sides and no electric room on either; baseDoor,
                // when given, is then removed by id.
                doors = doors.Where(x => !IsOutDoor(x) && !IsContainsRoom(x)).ToList();
                if (baseDoor != null)
                {
                    doors = doors.Where(x => !x.Id.IsEquals(baseDoor.Id)).ToList();
                }
                foreach (var door in doors)
                {
                    sunAngleDoors.Add(new SunAngleDoor(door.GetPoint(), room, door));
                }
            }

            // Each boundary model curve adds an entry at the point GetEvaluate gives, paired with
            // the room across it, which is null when no other room lists that curve among its
            // bounds.
            List<Autodesk.Revit.DB.ModelCurve> modelCurves = room.GetModelCurve(Doc).MergeCollection();
            foreach (var modelCurve in modelCurves)
            {
                XYZ point = modelCurve.GetCurve().GetEvaluate();
                // The neighbour is looked up among all rooms of the document, whichever command runs.
                Architecture.Room neightEorror = GetAdjacentRoomByModelCurve(room, modelCurve, Doc.GetRooms());
                sunAngleDoors.Add(new SunAngleDoor(point, neightEorror));
            }

            return sunAngleDoors;
        }
        /// <summary>
        /// Door and model-curve entries come first, then the outline points; instance is passed on
        /// as baseDoor and so left out of the doors.
        /// </summary>
        public static List<SunAngleDoor> GetRoomAllSunAngle(Document Doc, Architecture.Room room, FamilyInstance instance = null)
        {
            List<SunAngleDoor> sunAngleDoors = new List<SunAngleDoor>();
            List<SunAngleDoor> doorCors = GetFireDoors(Doc, room, instance);
            List<SunAngleDoor> roomCors = GetSunAngles(room);
            sunAngleDoors.AddRange(doorCors);
            sunAngleDoors.AddRange(roomCors);
            return sunAngleDoors;
        }
        /// <summary>
        /// Projects the instance point onto the line of its host wall's inside face toward room and
        /// returns JtXYZ.GetVector of the point and that projection. The projection's Z is reset to
        /// the instance's so the vector stays horizontal.
        /// </summary>
        public static XYZ GetFaceDirectionByRoom(ExternalCommandData commandData, FamilyInstance instance, Architecture.Room room)
        {
            XYZ core = instance.GetPoint();
            Wall baseWall = instance.Host as Wall;
            Face baseFace = baseWall.GetInOutFace(commandData, room, InOutType.Inside);
            Line line = baseFace.GetCurve().GetLine();
            XYZ evaluate = core.GetProject(line);
            evaluate = evaluate.UniteZ(core.Z);
            XYZ vector = JtXYZ.GetVector(core, evaluate);
            return vector;
        }
        /// <summary>
        /// Returns the first room other than baseRoom whose boundary element ids include the model
        /// curve's id; ids from all its boundary loops are flattened for the check. Null when no
        /// room matches.
        /// </summary>
        public static Architecture.Room GetAdjacentRoomByModelCurve(Architecture.Room baseRoom, Autodesk.Revit.DB.ModelCurve modelCurve, List<Architecture.Room> rooms)
        {
            Architecture.Room neightbor = null;
            foreach (Architecture.Room tRoom in rooms)
            {
                if (baseRoom.Id.Equals(tRoom.Id))
                {
                    continue;
                }

                List<Autodesk.Revit.DB.ElementId> roomIds = new List<Autodesk.Revit.DB.ElementId>();
                tRoom.GetBoundsId().ForEach(x => roomIds.AddRange(x));

                if (JtElementId.IsContains(roomIds, modelCurve.Id))
                {
                    neightbor = tRoom;
                    break;
                }
            }
            return neightbor;
        }
    }
}

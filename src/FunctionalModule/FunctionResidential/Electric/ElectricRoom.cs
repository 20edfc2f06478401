/*
 * Works out, for a set of rooms forming one dwelling, which rooms lie along its outer outline and
 * in what order. It also returns the dwelling's outline offset inwards, and finds the staircase
 * room on the level above. ProcessingLoop and GetRoomsInnerBoundary share one pipeline: take the
 * rooms' outer bounds, rebuild each curve as a flat line with its coordinates passed through
 * JtMath.SubDouble(…, 3), sort the lines into a chain, merge them and offset them 200 mm inwards.
 * ProcessingLoop also matches wall face lines against that chain to collect room ids, then rotates
 * the list to start at a room picked through a matching generic model instance. GetTopRoom stands
 * apart and filters rooms by level, staircase flag and the 单元信息 parameter.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water;
using Newtonsoft.Json;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric
{
    /// <summary>
    /// Holds only static methods and no state, so its methods can be called in any order.
    /// </summary>
    public static class ElectricRoom
    {
        /// <summary>
        /// Returns room ids in the order their walls are first met along the sorted outline. It
        /// returns null when sorting or the deviation audit fails, and houseTypeCurves then stays
        /// empty. On an exception it returns whatever ids were gathered so far, and the messages
        /// carry the reason.
        /// </summary>
        public static List<ElementId> ProcessingLoop(Document Doc, ExternalCommandData commandData, List<Room> roomLists, out List<Curve> houseTypeCurves, out StringBuilder outErrorMessage, out StringBuilder userMessage)
        {
            userMessage = new StringBuilder();
            houseTypeCurves = new List<Curve>();
            outErrorMessage = new StringBuilder();
            List<ElementId> spaces = new List<ElementId>();
            try
            {
                List<Curve> curves = new List<Curve>();
                foreach (var curve in roomLists.GetMaxBounds(Doc, Doc.ActiveView as ViewPlan))
                {
                    // Every outer bound is flattened to Z = 0 so that later overlap tests compare
                    // plan geometry only.
                    curves.Add(curve.GetLine().UniteZ(0.0) as Curve);
                }
                for (int i = 0; i < curves.Count; i++)
                {
                    var endPoint = curves[i].GetEndPoint(0);
                    var endPoint1 = curves[i].GetEndPoint(1);

                    // The wall lines further down get the same SubDouble step on X and Y with Z
                    // set to 0, so both sets of lines are compared on equal terms.
                    var xyz = new XYZ(JtMath.SubDouble(endPoint.X, 3), JtMath.SubDouble(endPoint.Y, 3), 0);
                    var xyz1 = new XYZ(JtMath.SubDouble(endPoint1.X, 3), JtMath.SubDouble(endPoint1.Y, 3), 0);
                    curves[i] = Line.CreateBound(xyz, xyz1) as Curve;
                }
                // LineGroupSorting reports through its return value whether it could order the
                // lines, and a false result ends the method with null and a user message.
                var flag = curves.LineGroupSorting();
                if (!flag)
                {
                    JtString.AddLine(userMessage, "线排序失败，请联系开发人员。");
                    return null;
                }
                var tipMessage = new StringBuilder();
                // The audit runs with its flag set to true, and its tip text is copied to the user
                // when it fails.
                var isOk = ElectricLine.AuditLineIfDeviation(curves, true, out tipMessage);
                if (!isOk)
                {
                    JtString.AddLine(userMessage, tipMessage);
                    return null;
                }
                // Maps each wall's outer face line, flattened the same way, to the room it bounds;
                // a wall bounding two listed rooms is visited once per room.
                var roomLineIdInfo = new Dictionary<Line, Room>();
                foreach (var roomItem in roomLists)
                {
                    // Only the first boundary loop of each room is read, and non-wall elements and
                    // walls whose outer curve comes back null are skipped.
                    List<ElementId> roomids = roomItem.GetBoundsId().FirstOrDefault();
                    foreach (var roomId in roomids)
                    {
                        Element roomElement = Doc.GetElement(roomId);
                        if (roomElement is Wall)
                        {
                            Wall wall = roomElement as Wall;
                            var partitionCurve = wall.GetInOutCurve(commandData, Doc, roomItem, InOutType.Outer);
                            if (partitionCurve == null)
                                continue;
                            var partitionCurveLoc0XYZ = partitionCurve.GetEndPoint(0);
                            var partitionCurveLoc1XYZ = partitionCurve.GetEndPoint(1);
                            var p0 = new XYZ(JtMath.SubDouble(partitionCurveLoc0XYZ.X, 3), JtMath.SubDouble(partitionCurveLoc0XYZ.Y, 3), 0);
                            var p1 = new XYZ(JtMath.SubDouble(partitionCurveLoc1XYZ.X, 3), JtMath.SubDouble(partitionCurveLoc1XYZ.Y, 3), 0);
                            var tempCurve = Line.CreateBound(p0, p1);
                            roomLineIdInfo.Add(tempCurve, roomItem);
                        }
                    }
                }
                // For each outline segment, the first room in dictionary order whose wall line
                // overlaps it and is not yet listed gets appended. A match on a room already
                // listed does not stop the search, so a later room can still be added. At most one
                // room is added per segment, and each id appears once.
                foreach (Curve curveItem in curves)
                {
                    foreach (var item in roomLineIdInfo)
                    {
                        var roomLineId = item.Key;
                        var room = item.Value;
                        var overlappline = curveItem.GetLine().GetOverlappingLine(roomLineId);
                        if (overlappline != null)
                        {
                            if (!spaces.Contains(room.Id))
                            {
                                spaces.Add(room.Id);
                                break;
                            }
                        }
                    }
                }

                // Sorted again with the result ignored, then merged before the 200 mm inward
                // offset that produces houseTypeCurves.
                curves.LineGroupSorting();
                var houseTypeLines = curves.GetLinesByCurves();
                JtLine.Merge(ref houseTypeLines);
                curves = new List<Curve>();
                curves = houseTypeLines.GetCurvesByLines();
                houseTypeCurves = curves.OffsetCurves(JtUnitConversion.MmToFoot(200), InOutType.Inside);
                // The dwelling name and id are read from the first room only, so they are taken as
                // shared by all rooms in the list.
                string hxName = roomLists.FirstOrDefault().LookupParameter("户型信息").AsString();
                string hxID = roomLists.FirstOrDefault().LookupParameter("户型ID").AsString();
                // Picks the first generic model instance whose 所属户型 and 所属户型ID parameters equal
                // those values; its rooms decide where the returned list starts.
                var flagObj = new FilteredElementCollector(Doc).OfCategory(BuiltInCategory.OST_GenericModel).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(x => x.LookupParameter("所属户型") != null && x.LookupParameter("所属户型").HasValue && x.LookupParameter("所属户型").AsString().Equals(hxName) && x.LookupParameter("所属户型ID") != null && x.LookupParameter("所属户型ID").HasValue && x.LookupParameter("所属户型ID").AsString().Equals(hxID)).FirstOrDefault();
                if (flagObj != null)
                {
                    // Of FromRoom, Room and ToRoom, when two are the same room the remaining one
                    // becomes flagRoom. If no pair matches, flagRoom stays null and spaces keeps
                    // its order.
                    Room flagRoom = null;
                    if (flagObj.FromRoom != null && flagObj.Room != null && flagObj.FromRoom.Id == flagObj.Room.Id)
                        flagRoom = flagObj.ToRoom;
                    else if (flagObj.FromRoom != null && flagObj.ToRoom != null && flagObj.FromRoom.Id == flagObj.ToRoom.Id)
                        flagRoom = flagObj.Room;
                    else if (flagObj.Room != null && flagObj.ToRoom != null && flagObj.Room.Id == flagObj.ToRoom.Id)
                        flagRoom = flagObj.FromRoom;
                    List<ElementId> flagRoomIdsNew = new List<ElementId>();
                    if (flagRoom != null && spaces.Contains(flagRoom.Id))
                    {
                        // Rotates spaces to begin at flagRoom. Setting i to -1 at the last index
                        // wraps the loop to the start, and meeting flagRoom a second time ends it.
                        // Example: [A, B, C, D] with flagRoom C collects C and D, wraps to A and
                        // B, then stops at C, giving [C, D, A, B].
                        for (int i = 0; i < spaces.Count; i++)
                        {
                            if (spaces[i] == flagRoom.Id && flagRoomIdsNew.Count > 0)
                            {
                                break;
                            }
                            else if (spaces[i] == flagRoom.Id && flagRoomIdsNew.Count == 0)
                            {
                                flagRoomIdsNew.Add(spaces[i]);
                            }
                            else if (flagRoomIdsNew.Count > 0)
                            {
                                flagRoomIdsNew.Add(spaces[i]);
                            }
                            if (i == spaces.Count - 1)
                            {
                                i = -1;
                            }
                        }
                    }
                    // The list is replaced only when a rotation happened, so a null or unlisted
                    // flagRoom leaves the order unchanged.
                    if (flagRoomIdsNew.Count > 0)
                    {
                        spaces = new List<ElementId>();
                        spaces.AddRange(flagRoomIdsNew);
                    }
                    List<ElementId> roomIds = new List<ElementId>();
                    roomLists.ForEach(x => roomIds.Add(x.Id));
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and reported but not rethrown, so the caller gets the
                // partial list rather than null.
                JtString.AddLine(outErrorMessage, JtException.ExceptionMessage(ex));
                JtString.AddLine(userMessage, "户型线处理失败，请联系开发人员。");
            }
            return spaces;
        }
        /// <summary>
        /// 获取户型内部边线
        /// </summary>
        /// <param name="roomLists"></param>
        /// <param name="Doc"></param>
        /// <param name="viewPlan"></param>
        /// <returns></returns>
        public static List<Curve> GetRoomsInnerBoundary(this List<Room> roomLists, Document Doc,ViewPlan viewPlan)
        {
            List<Curve> houseTypeCurves = new List<Curve>();
            List<Curve> curves = roomLists.GetMaxBounds(Doc, viewPlan);
            // This is the same flattening and SubDouble step as in ProcessingLoop, so both methods
            // build the same outline from the same rooms.
            for (int i = 0; i < curves.Count; i++)
            {
                var endPoint = curves[i].GetEndPoint(0);
                var endPoint1 = curves[i].GetEndPoint(1);

                XYZ xyz = new XYZ(JtMath.SubDouble(endPoint.X, 3), JtMath.SubDouble(endPoint.Y, 3), 0);
                XYZ xyz1 = new XYZ(JtMath.SubDouble(endPoint1.X, 3), JtMath.SubDouble(endPoint1.Y, 3), 0);
                curves[i] = Line.CreateBound(xyz, xyz1) as Curve;
            }
            // Unlike ProcessingLoop, a failed sort is not acted on and no deviation audit runs;
            // the lines are merged regardless.
            var flag = curves.LineGroupSorting();
            var houseTypeLines = curves.GetLinesByCurves();
            JtLine.Merge(ref houseTypeLines);
            curves = houseTypeLines.GetCurvesByLines();
            if (curves.Count > 0) //若有户型线
            {
                houseTypeCurves = curves.OffsetCurves(JtUnitConversion.MmToFoot(200), InOutType.Inside); //获取户型内部边线
            }
            // The result stays an empty list when merging leaves no curves.
            return houseTypeCurves;
        }
        /// <summary>
        /// 获取上层同单元且包含该房间位置的楼梯间房间
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="level"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static Room GetTopRoom(Document Doc,Level level, Room room)
        {
            Room topRoomItem = null;
            // If the name of the level above contains 室外地坪, that level is passed over once and the
            // level above it is used instead.
            Level topLevel = level.GetTopLevel(Doc);
            if(topLevel.Name.Contains("室外地坪"))
            {
                topLevel = topLevel.GetTopLevel(Doc);
            }
            // Candidates are staircase rooms on that level whose non-empty 单元信息 value equals the
            // given room's value.
            var roomsLists = new FilteredElementCollector(Doc)
                .OfCategory(BuiltInCategory.OST_Rooms)
                .Cast<Room>().Where(x => x.Level.Id == topLevel.Id 
                && x.IsStaircase() && !string.IsNullOrEmpty(x.LookupParameter("单元信息").AsString()) 
                && x.LookupParameter("单元信息").AsString().Equals(room.LookupParameter("单元信息").AsString())).ToList();
            foreach (var item in roomsLists)
            {
                // Only the first curve loop of each candidate is tested, flattened to Z = 0 like
                // the room's point, so containment is checked in plan. The first candidate that
                // contains the point wins, and null is returned when none does.
                var rebars = item.GetCurve().FirstOrDefault();
                rebars.SetCurvesZ(0);
                if (room.GetPoint().UniteZ(0).IsInPolygon(rebars, false))
                {
                    topRoomItem = item;
                    break;
                }
            }
            return topRoomItem;
        }
    }
}

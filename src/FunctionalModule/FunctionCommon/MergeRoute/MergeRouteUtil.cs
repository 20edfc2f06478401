/*
 * Produces merged route lines for the rooms shown in a plan view. GetMergeRouteLines picks a mode
 * from the view level's elevation and collects the view's rooms and doors. For levels at or above
 * zero, it groups rooms by their "单元信息" parameter and runs GetLines once per group with that
 * group's doors. For levels below zero, it runs GetLines once over everything. GetLines drives a
 * fixed chain of MergeRouteTools steps and turns failures into messages, which the caller gathers
 * in its two StringBuilders.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.MergeRoute.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.MergeRoute
{
    public class MergeRouteUtil
    {
        public static List<Line> GetMergeRouteLines(ExternalCommandData commandData, Document Doc, ViewPlan viewPlan, out StringBuilder cathMessage,out StringBuilder userMessage)
        {
            // Static state on MergeRouteTools, set before any of its methods run in this pass.
            MergeRouteTools.DebugDoc = Doc;
            List<Line> allRoute = new List<Line>();
            cathMessage = new StringBuilder();
            userMessage = new StringBuilder();
            double levelElevation = viewPlan.GenLevel.Elevation;
            int model;
            // Mode example: an elevation of -3.0 gives -1, exactly 0 gives 0 and 12.5 gives 1;
            // only -1 skips the grouping below.
            if (levelElevation < 0)
                model = -1;
            else if (levelElevation == 0)
                model = 0;
            else
                model = 1;
            // Both queries are scoped to the view's id, so only elements visible in this plan take
            // part.
            var allRooms1 = JtFilter.GetElementsByClassAndCategory<SpatialElement>(Doc, BuiltInCategory.OST_Rooms, viewPlan.Id);
            var allRooms = allRooms1.Cast<Room>().ToList();
            var allDoors = JtFilter.GetElementsByClassAndCategory<FamilyInstance>(Doc, BuiltInCategory.OST_Doors, viewPlan.Id);
            if (model != -1)
            {
                List<List<Room>> roomClusters = new List<List<Room>>();
                // Records parameter values already grouped, so each distinct value yields one
                // cluster; e.g. rooms A and B with "1" and C with "2" give clusters [A,B] and [C].
                List<string> lO = new List<string>();
                foreach (var item1 in allRooms)
                {
                    var p = JtElement.GetParameter(item1, "单元信息").AsString();
                    if (JtString.IsContains(lO,p))
                    {
                        continue;
                    }
                    else
                    {
                        lO.Add(p);
                        List<Room> rooms = new List<Room>();
                        foreach (var item2 in allRooms)
                        {
                            string str = JtElement.GetParameter(item2, "单元信息").AsString();
                            // A room whose "单元信息" value is null only matches other rooms whose
                            // value is also null.
                            if (string.Equals(str, p))
                            {
                                rooms.Add(item2);
                            }
                        }
                        roomClusters.Add(rooms);
                    }
                }
                foreach (var rooms in roomClusters)
                {
                    List<FamilyInstance> doors = new List<FamilyInstance>();
                    foreach (var door in allDoors)
                    {
                        // ToRoom is checked first, so a door is added at most once per cluster,
                        // but it can join two clusters when its two sides fall into different
                        // groups.
                        if (door.ToRoom != null && JtRoom.IsContains(rooms, door.ToRoom))
                        {
                            doors.Add(door);
                        }
                        else if (door.FromRoom != null && JtRoom.IsContains(rooms, door.FromRoom))
                        {
                            doors.Add(door);
                        }
                    }
                    List<Line> roomRouteLines = GetLines(commandData, rooms, doors, model, levelElevation, Doc, out StringBuilder catchMessage, out StringBuilder uMessage);
                    // A cluster's messages are kept only when it produced no lines; messages from
                    // clusters that did return lines are dropped.
                    if (roomRouteLines.Count > 0)
                        allRoute.AddRange(roomRouteLines);
                    else
                    {
                        JtString.AddLine(cathMessage, catchMessage);
                        JtString.AddLine(userMessage, uMessage);
                    }
                }
            }
            else
            {
                // In below-ground mode, messages are appended whether or not any lines came back.
                allRoute = GetLines(commandData, allRooms, allDoors, model, levelElevation, Doc, out StringBuilder catchMessage, out StringBuilder uMessage);
                JtString.AddLine(cathMessage, catchMessage);
                JtString.AddLine(userMessage, uMessage);
            }
            return allRoute;
        }

        /// <summary>
        /// Runs the route pipeline for one set of rooms and doors, returning an empty list after a
        /// boundary error and possibly partial results after an exception.
        /// </summary>
        private static List<Line> GetLines(ExternalCommandData commandData, List<Room> allRooms, List<FamilyInstance> allDoors, int model, double baseElevation, Document Doc, out StringBuilder cathMessage, out StringBuilder userMessage)
        {
            List<Line> allRoute = new List<Line>();
            cathMessage = new StringBuilder();
            userMessage = new StringBuilder();
            try
            {
                var rooms = MergeRouteTools.GetNeedRooms(allRooms);
                var lines = MergeRouteTools.GetInvalidLines(commandData, Doc, rooms);
                // The start and end door searches get the unfiltered allRooms, while the boundary
                // and door-line steps use the filtered rooms.
                var endDoor = MergeRouteTools.GetEndSafeDoors(commandData, allRooms, allDoors, model);
                var startDoor = MergeRouteTools.GetStartSafeDoors(commandData, allRooms, allDoors, model);
                List<Curve> roomLines = MergeRouteTools.GetBoundLines(Doc, rooms, baseElevation, out StringBuilder error).Cast<Curve>().ToList();
                // Any boundary-line error aborts this set with an empty list and a generic user
                // message.
                if (error.Length > 0)
                {
                    JtString.AddLine(cathMessage, error);
                    JtString.AddLine(userMessage, "房间存在问题，请检查！");
                    return allRoute;
                }
                List<Line> roomLines1 = roomLines.Select(x => x as Line).ToList();
                List<Line> doorLines = MergeRouteTools.GetDoorLines(rooms, allDoors, roomLines);
                List<Curve> roomLines2 = new List<Curve>();
                // Drops each boundary line that is parallel to an invalid line and passes
                // JtCurve.IsEqual with 0.99; the parallel check runs first and gates the
                // comparison.
                foreach (var roomLine in roomLines1)
                {
                    bool re = false;
                    foreach (var line in lines)
                    {
                        if (JtLine.IsParallel(JtCurve.GetLine(roomLine), JtCurve.GetLine(line)))
                        {
                            if (JtCurve.IsEqual(roomLine, line, 0.99))
                            {
                                re = true;
                                break;
                            }
                        }
                    }
                    if (!re)
                    {
                        roomLines2.Add(roomLine);
                    }
                }
                // The steps from here on pass groupDatas and allRoute by ref, each changing the
                // state the next step reads, so their order matters. The full roomLines1, not the
                // filtered roomLines2, goes to the later steps.
                List<GroupData> groupDatas = MergeRouteTools.RepairOffectLines(roomLines2);
                Dictionary<Line, Line> dicDoor = MergeRouteTools.RepairDoorGroupData(ref groupDatas, doorLines);
                allRoute = MergeRouteTools.RepairGroupData(ref groupDatas, baseElevation, roomLines1, doorLines, dicDoor);
                MergeRouteTools.RepairResultLins(Doc, ref allRoute, startDoor, endDoor, roomLines1, rooms, model, baseElevation);
                MergeRouteTools.DealWithLines(ref allRoute, roomLines1, baseElevation);
            }
            catch (Exception ex)
            {
                // allRoute may already hold the lines assigned by RepairGroupData when a later
                // step throws, and it is returned as is.
                JtException.ShowExceptionMessage(ex, null);
                JtString.AddLine(cathMessage, JtException.ExceptionMessage(ex, null));
                JtString.AddLine(userMessage, "获取路线失败!");
            }
            return allRoute;
        }
    }
}

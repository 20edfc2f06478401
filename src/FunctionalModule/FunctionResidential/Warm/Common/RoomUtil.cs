/*
 * Static helpers over Revit rooms that read room boundary segments, resolve each segment's element
 * through the document, and keep walls, model curves or their curves according to different
 * filters. GetMaxBoundingBoxByRooms merges the rooms' view bounding boxes into one rectangular
 * loop of four lines at a chosen height. GetAdjacentRooms builds a neighbour set for two rooms by
 * calling GetAdjacentRoom for each; two rooms count as neighbours when GetIntersectionIds finds an
 * id shared by both rooms' GetBoundsId results. A group of name tests classifies rooms by whether
 * their names contain given characters, and GetWallsByCt picks the two outermost boundary walls or
 * model curves along one axis. The class holds no state, so the methods can be called in any
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    /// <summary>
    /// Every member is static and most are extension methods on Room or List&lt;Room&gt;. Each call
    /// works only from its arguments and the Revit document reached through them.
    /// </summary>
    public static class RoomUtil
    {
        /// <summary>
        /// 获取房间内边线
        /// </summary>
        /// <param name="rooms"></param>
        /// <returns></returns>
        public static List<Curve> GetRoomsMaxCurvesOnInternal(this List<Room> rooms, Document document)
        {
            // Collects the curve of every boundary segment whose element resolves to a Wall, going
            // through the rooms in list order. Segments on any other element, such as a model
            // curve, are dropped. A wall shared by two rooms in the list gives one curve per room,
            // so the result can hold overlapping curves. An empty list gives an empty result.
            var result = new List<Curve>();

            foreach (var room in rooms)
            {
                // A new default SpatialElementBoundaryOptions is used for each room, so the
                // boundary location is Revit's default. GetBoundsIsWallAndCurve2, by contrast,
                // asks for Finish.
                var segmentses = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                // GetBoundarySegments returns one list per boundary loop, so a room with holes
                // contributes the segments of its inner loops as well.
                foreach (var segments in segmentses)
                {
                    foreach (var segment in segments)
                    {
                        if (segment.ElementId != null)
                        {
                            // The as-cast gives null both when the element is not a wall and when
                            // GetElement finds nothing, so either case skips the segment.
                            var element = document.GetElement(segment.ElementId) as Wall;
                            if (element != null)
                            {
                                // This is the boundary segment's own curve, not the wall's
                                // location curve.
                                result.Add(segment.GetCurve());
                            }
                        }
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// 获取房间边线
        /// </summary>
        /// <param name="rooms"></param>
        /// <returns></returns>
        public static List<BoundarySegment> GetRoomsMaxBoundingOnInternal(this List<Room> rooms, Document document)
        {
            // Does the same walk and Wall filter as GetRoomsMaxCurvesOnInternal but keeps the
            // BoundarySegment objects, so the caller still has each segment's ElementId along with
            // its curve.
            var result = new List<BoundarySegment>();

            foreach (var room in rooms)
            {
                var segmentses = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                foreach (var segments in segmentses)
                {
                    foreach (var segment in segments)
                    {
                        if (segment.ElementId != null)
                        {
                            var element = document.GetElement(segment.ElementId) as Wall;
                            if (element != null)
                            {
                                result.Add(segment);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 通过房间集合获取房间集合的最大外边界
        /// </summary>
        /// <param name="rooms"></param>
        /// <param name="view"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public static List<Curve> GetMaxBoundingBoxByRooms(this List<Room> rooms, View view = null, double z = 0)
        {
            // The rectangle uses only X and Y from the rooms' bounding boxes. It encloses the plan
            // extent of all rooms, not their outlines, so an L-shaped group still yields one
            // rectangle.
            var result = new List<Curve>();
            // With no view given, the active view of the first room's document decides which
            // bounding box get_BoundingBox returns. An empty list makes rooms[0] throw
            // ArgumentOutOfRangeException here.
            if (view == null)
            {
                view = rooms[0].Document.ActiveView;
            }

            // A zero z is taken as "not given", so an explicit height of 0 is also replaced by the
            // Z of rooms[0].GetPoint().
            if (z == 0)
            {
                z = rooms[0].GetPoint().Z;
            }
            // The seeds start at the opposite extremes, so the first room's box always replaces
            // them.
            var minX = double.MaxValue;
            var minY = double.MaxValue;
            var maxX = double.MinValue;
            var maxY = double.MinValue;
            foreach (var room in rooms)
            {
                // Each room's box is read in the chosen view, and its Min and Max widen the
                // running extremes separately on each axis.
                var box = room.get_BoundingBox(view);
                if (box.Min.X < minX)
                {
                    minX = box.Min.X;
                }
                if (box.Min.Y < minY)
                {
                    minY = box.Min.Y;
                }

                if (box.Max.X > maxX)
                {
                    maxX = box.Max.X;
                }
                if (box.Max.Y > maxY)
                {
                    maxY = box.Max.Y;
                }
            }

            // The corners are point1 top-left, point2 top-right, point3 bottom-left and point4
            // bottom-right, all at height z.
            var point1 = new XYZ(minX, maxY, z);
            var point2 = new XYZ(maxX, maxY, z);
            var point3 = new XYZ(minX, minY, z);
            var point4 = new XYZ(maxX, minY, z);
            // The lines run along the top edge from left to right, down the right edge, along the
            // bottom edge from right to left, and up the left edge. Each line starts where the
            // previous one ends, and the last closes back at point1. Example: boxes (0,0)-(10,5)
            // and (8,-2)-(15,4) give minX 0, minY -2, maxX 15 and maxY 5. The lines are then (0,5)
            // to (15,5), (15,5) to (15,-2), (15,-2) to (0,-2), and (0,-2) to (0,5).
            result.Add(Line.CreateBound(point1, point2));
            result.Add(Line.CreateBound(point2, point4));
            result.Add(Line.CreateBound(point4, point3));
            result.Add(Line.CreateBound(point3, point1));
            return result;
        }

        /// <summary>
        /// Returns the room's location point. If the room's Location is not a LocationPoint, the
        /// as-cast gives null and reading Point throws NullReferenceException.
        /// </summary>
        public static XYZ GetRoomPoint(this Room room)
        {
            var point = (room.Location as LocationPoint).Point;
            return point;
        }

        /// <summary>
        /// Maps each boundary element of the room to the curve of the segment it bounds, measured
        /// at finish faces. Every element kind is kept, not only walls. A null room returns an
        /// empty dictionary.
        /// </summary>
        public static Dictionary<Element, Curve> GetBoundsIsWallAndCurve2(this Room room, Document Doc)
        {
            var result = new Dictionary<Element, Curve>();
            if (room != null)
            {
                var boundaryOptions = new SpatialElementBoundaryOptions();
                // Finish places the segments on the finish faces of bounding walls, so the curves
                // trace the room's inner faces.
                boundaryOptions.SpatialElementBoundaryLocation = SpatialElementBoundaryLocation.Finish;
                var boundarySegment = room.GetBoundarySegments(boundaryOptions);
                foreach (var boundarySegments in boundarySegment)
                {
                    foreach (var itemA in boundarySegments)
                    {
                        // IntegerValue -1 is ElementId.InvalidElementId, which marks segments with
                        // no element. These segments are dropped before GetElement is called.
                        if (itemA.ElementId.IntegerValue == -1)
                        {
                            continue;
                        }

                        var ele = Doc.GetElement(itemA.ElementId);
                        var curveA = itemA.GetCurve();

                        // Each element is a dictionary key. GetElement gives a new object on
                        // every call, so a wall that bounds the room in two segments gives two
                        // keys and both curves are kept.
                        result.Add(ele, curveA);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns room1's and room2's neighbours from roomList plus the two rooms themselves, each
        /// id once. The order is room1's neighbours, then room2's new neighbours, then room1 and
        /// room2 if not yet present. Rooms whose names contain "DJ", "电井" or "储藏室" are then
        /// removed, and this can include room1 or room2.
        /// </summary>
        public static List<Room> GetAdjacentRooms(Room room1, Room room2, List<Room> roomList)
        {
            var result = new List<Room>();
            // GetAdjacentRoom skips only its own base room, so room2 can appear among room1's
            // neighbours and the other way round. roomIdList keeps each id to one entry.
            var adjacentRoom1 = GetAdjacentRoom(room1, roomList);
            var adjacentRoom2 = GetAdjacentRoom(room2, roomList);
            // Ids, not Room objects, decide duplicates, so two Room instances of the same element
            // count as one.
            var roomIdList = new List<ElementId>();
            foreach (var room in adjacentRoom1)
            {
                if (!roomIdList.Contains(room.Id))
                {
                    result.Add(room);
                    roomIdList.Add(room.Id);
                }
            }

            foreach (var room in adjacentRoom2)
            {
                if (!roomIdList.Contains(room.Id))
                {
                    result.Add(room);
                    roomIdList.Add(room.Id);
                }
            }

            // room1 and room2 are added after their neighbours, so neighbours always come first in
            // the result.
            if (!roomIdList.Contains(room1.Id))
            {
                result.Add(room1);
                roomIdList.Add(room1.Id);
            }

            if (!roomIdList.Contains(room2.Id))
            {
                result.Add(room2);
                roomIdList.Add(room2.Id);
            }

            // Removing an item shifts later items down one index. The loop therefore sets i to -1,
            // and i++ restarts the scan at 0, so every room left has been checked after the last
            // removal. Example: the names [A, DJ1, B电井] remove DJ1, restart, remove B电井, restart,
            // and end as [A].
            for (var i = 0; i < result.Count; i++)
            {
                var name = result[i].Name;
                // string.Contains is ordinal and case-sensitive, so a lower-case "dj" is not
                // matched.
                if (name.Contains("DJ") || name.Contains("电井") || name.Contains("储藏室"))
                {
                    result.Remove(result[i]);
                    i = -1;
                }
            }

            return result;
        }

        //获取房间相邻房间
        public static List<Room> GetAdjacentRoom(Room baseRoom, List<Room> rooms)
        {
            // Two rooms count as adjacent when their flattened GetBoundsId results share at least
            // one id, compared by IntegerValue in GetIntersectionIds. Each candidate's ids are
            // rebuilt on every call. The result keeps the order of rooms and leaves out the base
            // room.
            var result = new List<Room>();
            var baseRoomIds = new List<ElementId>();
            // GetBoundsId yields a collection of id collections. AddRange flattens them into one
            // list and keeps duplicates.
            baseRoom.GetBoundsId().ForEach(x => baseRoomIds.AddRange(x));

            foreach (var room in rooms)
            {
                // Comparing ids skips the base room itself, which would otherwise always match its
                // own ids.
                if (baseRoom.Id.Equals(room.Id))
                {
                    continue;
                }

                var roomIds = new List<ElementId>();
                room.GetBoundsId().ForEach(x => roomIds.AddRange(x));
                // Only whether the intersection is empty matters here; its duplicates and order
                // are not used.
                var has = GetIntersectionIds(baseRoomIds, roomIds);
                if (has.Count > 0)
                {
                    if (baseRoom.Id.IntegerValue == room.Id.IntegerValue)
                    {
                        continue;
                    }

                    result.Add(room);
                }
            }

            return result;
        }

        /// <summary>
        /// Compares every pair by IntegerValue and adds elementId1 once per matching pair, so
        /// duplicates multiply. For example, [5, 7] against [7, 7, 9] gives [7, 7]. The cost is the
        /// product of the two list lengths, and an empty list on either side gives an empty result.
        /// </summary>
        public static List<ElementId> GetIntersectionIds(List<ElementId> elementIds1, List<ElementId> elementIds2)
        {
            var result = new List<ElementId>();
            foreach (var elementId1 in elementIds1)
            {
                foreach (var elementId2 in elementIds2)
                {
                    if (elementId1.IntegerValue.Equals(elementId2.IntegerValue))
                    {
                        result.Add(elementId1);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 是否是厕所
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsWc(this Room room)
        {
            // This and the other Is* tests are ordinal, case-sensitive substring checks on
            // Room.Name, so one room can pass several of them. This test accepts either of two
            // characters.
            if (room.Name.Contains("厕") || room.Name.Contains("卫"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 是否是餐厅
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsCt(this Room room)
        {
            // Any name with 餐 passes, so a name holding both 餐 and 客 passes both IsCt and IsKt.
            if (room.Name.Contains("餐"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 是否是盥洗室
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsGxs(this Room room)
        {
            // Only 盥 is tested, so a name with 卫 but not 盥 passes IsWc only.
            if (room.Name.Contains("盥"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 是否是客厅
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsKt(this Room room)
        {
            // This is a single-character test: any name containing 客 passes.
            if (room.Name.Contains("客"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 是否是玄关
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsXg(this Room room)
        {
            // This is a single-character test: any name containing 玄 passes.
            if (room.Name.Contains("玄"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 是否是走廊
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsZl(this Room room)
        {
            // Any one of three characters is enough. Each is tested on its own, not as part of a
            // word.
            if (room.Name.Contains("道") || room.Name.Contains("廊") || room.Name.Contains("走"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 是否是厨房
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsCf(this Room room)
        {
            // Only 厨 is tested, so a name holding both 厨 and 餐 passes both IsCf and IsCt.
            if (room.Name.Contains("厨"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取指定方向的墙
        /// </summary>
        /// <param name="room"></param>
        /// <param name="isYTwo"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        public static List<Element> GetWallsByCt(this Room room, bool isYTwo, View view = null)
        {
            // Picks two boundary elements at opposite ends of one axis. With isYTwo, it picks the
            // Y-direction walls or model curves with the smallest and largest start X. Otherwise
            // it picks the X-direction ones with the largest and smallest start Y. Walls count
            // only when their GetCurve result is a Line. The result holds two elements, possibly
            // the same one twice, or is empty when nothing qualifies.
            var doc = room.Document;
            // view is used only for the door collector; the wall bounding box below is always
            // taken in doc.ActiveView.
            if (view == null)
            {
                view = doc.ActiveView;
            }

            var boundarySegment = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
            var result = new List<Element>();
            // There are two tracker pairs. minX and maxX, with min and max, serve Y-direction
            // lines. minY and maxY, with minYE and maxYE, serve X-direction lines. The first
            // candidate always sets both ends of its pair, so the two ends are either both null or
            // both set.
            var minX = double.MaxValue;
            var maxX = double.MinValue;
            var maxY = double.MinValue;
            var minY = double.MaxValue;
            // Each pass compares with strict < and >, so when coordinates are equal, the element
            // met first keeps its place.
            Element min = null;
            Element max = null;
            Element maxYE = null;
            Element minYE = null;
            foreach (var boundarySegments in boundarySegment)
            {
                foreach (var itemA in boundarySegments)
                {
                    if (itemA.ElementId == null)
                    {
                        continue;
                    }

                    // A segment with no element resolves to null here. Null matches neither the
                    // Wall test nor the ModelCurve test, so the segment is skipped.
                    var ele = doc.GetElement(itemA.ElementId);
                    if (ele is Wall)
                    {
                        var wall = ele as Wall;
                        // The curve comes from the GetCurve extension on the wall rather than from
                        // the boundary segment, so the start point tested below belongs to that
                        // curve, not to the segment.
                        var curve = wall.GetCurve();
                        if (curve is Line)
                        {
                            var line = curve as Line;
                            // In this first pass, wall lines shorter than 3 in Revit's internal
                            // length units are left out. The second passes below drop this test.
                            if (line.Length < 3)
                            {
                                continue;
                            }

                            if (isYTwo)
                            {
                                // IsAlmostEqualTo with tolerance 0.1 accepts directions close to
                                // +Y or -Y, so the wall's drawing direction does not matter, while
                                // slanted walls are skipped.
                                if (!line.Direction.IsAlmostEqualTo(XYZ.BasisY, 0.1) &&
                                    !line.Direction.IsAlmostEqualTo(-XYZ.BasisY, 0.1))
                                {
                                    continue;
                                }

                                // The door search covers the wall's bounding box and uses a
                                // BoundingBoxIntersectsFilter. A door counts whenever its box
                                // meets the wall's box, which can include doors in nearby walls.
                                var box = wall.get_BoundingBox(doc.ActiveView);
                                var boxFilter = new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max));
                                var doorFilter = new FilteredElementCollector(doc, view.Id);
                                var bo2 = true;
                                // Every door found in the box must pass, so one failing door rejects
                                // the wall. A wall counts only if each door has Room, ToRoom and
                                // FromRoom all set and none of them is named with 卧. With no door
                                // in the box, the wall always passes.
                                foreach (FamilyInstance item in doorFilter.WherePasses(boxFilter)
                                    .OfCategory(BuiltInCategory.OST_Doors)
                                    .OfClass(typeof(FamilyInstance)))
                                {
                                    bo2 = bo2 && item.Room != null && !item.Room.Name.Contains("卧");
                                    bo2 = item.ToRoom != null && bo2 && !item.ToRoom.Name.Contains("卧");
                                    bo2 = item.FromRoom != null && bo2 && !item.FromRoom.Name.Contains("卧");
                                }

                                if (!bo2)
                                {
                                    continue;
                                }

                                // Only the start point is tested. Example: Y walls starting at X
                                // 2, 8 and 5 leave min on the wall at X 2 and max on the wall at X
                                // 8.
                                var point = curve.GetEndPoint(0);
                                if (point.X < minX)
                                {
                                    minX = point.X;
                                    min = wall;
                                }

                                if (point.X > maxX)
                                {
                                    maxX = point.X;
                                    max = wall;
                                }
                            }
                            else
                            {
                                // Without isYTwo, only X-direction walls are tracked, and they
                                // need no door test.
                                if (!line.Direction.IsAlmostEqualTo(XYZ.BasisX, 0.1) &&
                                    !line.Direction.IsAlmostEqualTo(-XYZ.BasisX, 0.1))
                                {
                                    continue;
                                }

                                // In the X-axis case the largest and the smallest Y are tracked.
                                var point = curve.GetEndPoint(0);
                                if (point.Y > maxY)
                                {
                                    maxY = point.Y;
                                    maxYE = wall;
                                }
                                if (point.Y < minY)
                                {
                                    minY = point.Y;
                                    minYE = wall;
                                }
                            }
                        }
                    }
                    else if (ele is ModelCurve)
                    {
                        // Model curves take part without the length test or the door test.
                        var modelCur = ele as ModelCurve;
                        if (modelCur.GetCurve() is Line line)
                        {
                            // An X-direction model curve updates the Y trackers in both modes,
                            // while a Y-direction one counts only with isYTwo.
                            if (line.Direction.IsAlmostEqualTo(XYZ.BasisX, 0.1) ||
                                line.Direction.IsAlmostEqualTo(-XYZ.BasisX, 0.1))
                            {
                                var point = line.GetEndPoint(0);
                                if (point.Y < minY)
                                {
                                    minY = point.Y;
                                    minYE = modelCur;
                                }

                                if (point.Y > maxY)
                                {
                                    maxY = point.Y;
                                    maxYE = modelCur;
                                }
                            }
                            else if (isYTwo && (line.Direction.IsAlmostEqualTo(XYZ.BasisY, 0.1) ||
                                                line.Direction.IsAlmostEqualTo(-XYZ.BasisY, 0.1)))
                            {
                                var point = line.GetEndPoint(0);
                                if (point.X < minX)
                                {
                                    minX = point.X;
                                    min = modelCur;
                                }

                                if (point.X > maxX)
                                {
                                    maxX = point.X;
                                    max = modelCur;
                                }
                            }
                        }
                    }
                }
            }

            // min and max are the same element when only one element qualified or when every
            // candidate has the same start X. The code then scans all segments again without the
            // length limit, so short walls can supply a distinct second end. Example: a Y wall of
            // length 10 at X 2 and one of length 2 at X 8 first give min = max = the long wall.
            // The rescan then picks X 2 and X 8.
            if (isYTwo)
            {
                if (min != null && max != null)
                {
                    if (min.Id.IntegerValue == max.Id.IntegerValue)
                    {
                        // Only the coordinate trackers are reset. min and max keep their elements,
                        // but the first candidate in the rescan replaces both, because the bounds
                        // start at the extremes again.
                        minX = double.MaxValue;
                        maxX = double.MinValue;
                        maxY = double.MinValue;
                        minY = double.MaxValue;
                        foreach (var boundarySegments in boundarySegment)
                        {
                            foreach (var itemA in boundarySegments)
                            {
                                if (itemA.ElementId == null)
                                {
                                    continue;
                                }

                                var ele = doc.GetElement(itemA.ElementId);
                                if (ele is Wall)
                                {
                                    var wall = ele as Wall;
                                    var curve = wall.GetCurve();
                                    if (curve is Line)
                                    {
                                        var line = curve as Line;
                                        if (isYTwo)
                                        {
                                            if (!line.Direction.IsAlmostEqualTo(XYZ.BasisY, 0.1) &&
                                                !line.Direction.IsAlmostEqualTo(-XYZ.BasisY, 0.1))
                                            {
                                                continue;
                                            }

                                            // This is the same door test as in the first pass.
                                            // This rescan differs from the first pass only in
                                            // dropping the length limit.
                                            var box = wall.get_BoundingBox(doc.ActiveView);
                                            var boxFilter = new BoundingBoxIntersectsFilter(
                                                new Outline(box.Min, box.Max));
                                            var doorFilter = new FilteredElementCollector(doc, view.Id);
                                            var bo2 = true;
                                            foreach (FamilyInstance item in doorFilter
                                                .WherePasses(boxFilter)
                                                .OfCategory(BuiltInCategory.OST_Doors)
                                                .OfClass(typeof(FamilyInstance)))
                                            {
                                                bo2 = bo2 && item.Room != null && !item.Room.Name.Contains("卧");
                                                bo2 = item.ToRoom != null && bo2 && !item.ToRoom.Name.Contains("卧");
                                                bo2 = item.FromRoom != null && bo2 && !item.FromRoom.Name.Contains("卧");
                                            }

                                            if (!bo2)
                                            {
                                                continue;
                                            }

                                            var point = curve.GetEndPoint(0);
                                            if (point.X < minX)
                                            {
                                                minX = point.X;
                                                min = wall;
                                            }

                                            if (point.X > maxX)
                                            {
                                                maxX = point.X;
                                                max = wall;
                                            }
                                        }
                                    }
                                }
                                else if (ele is ModelCurve)
                                {
                                    var modelCur = ele as ModelCurve;
                                    if (modelCur.GetCurve() is Line line)
                                    {
                                        if (line.Direction.IsAlmostEqualTo(XYZ.BasisX, 0.1) ||
                                            line.Direction.IsAlmostEqualTo(-XYZ.BasisX, 0.1))
                                        {
                                            var point = line.GetEndPoint(0);
                                            if (point.Y < minY)
                                            {
                                                minY = point.Y;
                                                minYE = modelCur;
                                            }

                                            if (point.Y > maxY)
                                            {
                                                maxY = point.Y;
                                                maxYE = modelCur;
                                            }
                                        }
                                        else if (isYTwo && (line.Direction.IsAlmostEqualTo(XYZ.BasisY, 0.1) ||
                                                            line.Direction.IsAlmostEqualTo(-XYZ.BasisY, 0.1)))
                                        {
                                            var point = line.GetEndPoint(0);
                                            if (point.X < minX)
                                            {
                                                minX = point.X;
                                                min = modelCur;
                                            }

                                            if (point.X > maxX)
                                            {
                                                maxX = point.X;
                                                max = modelCur;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // min comes first and max second. If the rescan still finds only one element,
                    // that element is added twice.
                    result.Add(min);
                    result.Add(max);
                }
            }
            else
            {
                // This is the same repair for X-direction ends: when maxYE and minYE are one
                // element, a rescan without the length limit looks for a second.
                if (maxYE != null && minYE != null)
                {
                    if (maxYE.Id.IntegerValue == minYE.Id.IntegerValue)
                    {
                        minX = double.MaxValue;
                        maxX = double.MinValue;
                        maxY = double.MinValue;
                        minY = double.MaxValue;
                        foreach (var boundarySegments in boundarySegment)
                        {
                            foreach (var itemA in boundarySegments)
                            {
                                if (itemA.ElementId == null)
                                {
                                    continue;
                                }

                                var ele = doc.GetElement(itemA.ElementId);
                                if (ele is Wall)
                                {
                                    var wall = ele as Wall;
                                    var curve = wall.GetCurve();
                                    if (curve is Line)
                                    {
                                        var line = curve as Line;
                                        if (isYTwo)
                                        {
                                            if (line.Direction.IsAlmostEqualTo(XYZ.BasisY, 0.1) ||
                                                line.Direction.IsAlmostEqualTo(-XYZ.BasisY, 0.1))
                                            {
                                                var point = curve.GetEndPoint(0);
                                                if (point.X < minX)
                                                {
                                                    minX = point.X;
                                                    min = wall;
                                                }

                                                if (point.X > maxX)
                                                {
                                                    maxX = point.X;
                                                    max = wall;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // As in the first pass, X-direction walls here need no
                                            // door test.
                                            if (line.Direction.IsAlmostEqualTo(XYZ.BasisX, 0.1) ||
                                                line.Direction.IsAlmostEqualTo(-XYZ.BasisX, 0.1))
                                            {
                                                var point = curve.GetEndPoint(0);
                                                if (point.Y > maxY)
                                                {
                                                    maxY = point.Y;
                                                    maxYE = wall;
                                                }
                                                if (point.Y < minY)
                                                {
                                                    minY = point.Y;
                                                    minYE = wall;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (ele is ModelCurve)
                                {
                                    var modelCur = ele as ModelCurve;
                                    if (modelCur.GetCurve() is Line line)
                                    {
                                        if (line.Direction.IsAlmostEqualTo(XYZ.BasisX, 0.1) ||
                                            line.Direction.IsAlmostEqualTo(-XYZ.BasisX, 0.1))
                                        {
                                            var point = line.GetEndPoint(0);
                                            if (point.Y < minY)
                                            {
                                                minY = point.Y;
                                                minYE = modelCur;
                                            }

                                            if (point.Y > maxY)
                                            {
                                                maxY = point.Y;
                                                maxYE = modelCur;
                                            }
                                        }
                                        else if (isYTwo && (line.Direction.IsAlmostEqualTo(XYZ.BasisY, 0.1) ||
                                                            line.Direction.IsAlmostEqualTo(-XYZ.BasisY, 0.1)))
                                        {
                                            var point = line.GetEndPoint(0);
                                            if (point.X < minX)
                                            {
                                                minX = point.X;
                                                min = modelCur;
                                            }

                                            if (point.X > maxX)
                                            {
                                                maxX = point.X;
                                                max = modelCur;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The order here is largest Y first, then smallest Y. This is the reverse of
                    // the min-then-max order used with isYTwo.
                    result.Add(maxYE);
                    result.Add(minYE);
                }
            }

            // result is empty when no candidate was found along the chosen axis.
            return result;
        }

        /// <summary>
        /// 是否是水井
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsSj(this Room room)
        {
            // Any one of six substrings is enough. The Latin ones are case-sensitive, so a
            // lower-case "sj" does not pass.
            if (room.Name.Contains("水井") || room.Name.Contains("暖井") || room.Name.Contains("水暖井") ||
                room.Name.Contains("SJ") || room.Name.Contains("NJ") || room.Name.Contains("SNJ"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 是否是卧室
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsWs(this Room room)
        {
            // This tests 卧, the same character GetWallsByCt uses to reject walls whose doors lead
            // to such rooms.
            if (room.Name.Contains("卧"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 是否是衣帽间
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsYmj(this Room room)
        {
            // Any name containing 衣 passes.
            if (room.Name.Contains("衣"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取单元信息
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static string GetUnitInfo(this Room room)
        {
            // LookupParameter returns null when the room has no parameter with this name, and
            // AsString would then throw NullReferenceException. When several parameters share the
            // name, only one of them is read.
            return room.LookupParameter("单元信息").AsString();
        }

        /// <summary>
        /// A plain holder that bundles a room with an element-to-curve map, shaped like the result
        /// of GetBoundsIsWallAndCurve2, and a count per ElementId.
        /// </summary>
        public class RoomLineEntity
        {
            public RoomLineEntity(Room room, Dictionary<Element, Curve> elemAndCurve,
                Dictionary<ElementId, int> elemIdAndCount)
            {
                // The constructor stores the given dictionary references, so later changes the
                // caller makes to those dictionaries show through this entity.
                this.room = room;
                this.elemAndCurve = elemAndCurve;
                this.elemIdAndCount = elemIdAndCount;
            }

            /// <summary>
            /// All three properties have public setters, so any holder can replace them after
            /// construction.
            /// </summary>
            public Room room { get; set; }
            public Dictionary<Element, Curve> elemAndCurve { get; set; }
            public Dictionary<ElementId, int> elemIdAndCount { get; set; }
        }
    }
}

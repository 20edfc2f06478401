/*
 * Finds routes through a group of rooms. It builds candidate nodes from the right-angle corners of
 * the rooms' shared boundary, the end point and the doors. From a base point it expands to every
 * node reachable in a straight line, and it records each expanded pair in the shared
 * NearPath.CloseRelationShips list so that a later attempt with a longer distance is pruned. The
 * resulting CornerDoor tree is flattened downward through SubCornerDoors, and the route is rebuilt
 * upward through ParentCornerDoor starting from the cheapest copy of NearPath.EndBasePoint.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Util;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.NearestRoute.Core;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SplitRectangle;
using System.Collections.Generic;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.NearestRoute.Entity.Util
{
    public static class NearUtil
    {
        public static Document DebugDoc;
        public static Autodesk.Revit.UI.UIDocument DebugUIDoc;
        /// <summary>
        /// Each value from GetDegreeLines becomes one node tied to all the given rooms.
        /// </summary>
        private static List<CornerDoor> GetCorners(Document Doc, List<Room> rooms)
        {
            List<CornerDoor> cornerDoors = new List<CornerDoor>();

            var bounds = JtRoom.GetSameSpaceRoomBound(rooms, Doc);
            var degreeLines = SplitRectangle.SplitRectangle.GetDegreeLines(bounds);
            foreach (var one in degreeLines)
            {
                cornerDoors.Add(new CornerDoor(one.Value, rooms));
            }
            // The end point becomes an extra node only when its room is in this group, so the
            // target can be reached like any corner.
            if (JtRoom.IsContains(rooms, NearPath.EndBaseRoom))
            {
                cornerDoors.Add(new CornerDoor(NearPath.EndBasePoint, rooms));
            }
            return cornerDoors;
        }

        /// <summary>
        /// Adds one node per door instance that JtRoom.GetDoors finds in NearPath.AllDoors for each
        /// room, placed at the door's point and carrying the instance.
        /// </summary>
        private static List<CornerDoor> GetDoors(List<Room> rooms)
        {
            List<CornerDoor> cornerDoors = new List<CornerDoor>();
            foreach (var one in rooms)
            {
                List<FamilyInstance> instances = JtRoom.GetDoors(one, NearPath.AllDoors);
                foreach (var instance in instances)
                {
                    CornerDoor cornerDoor = new CornerDoor(JtElement.GetPoint(instance), rooms, instance);
                    cornerDoors.Add(cornerDoor);
                    cornerDoor.Dispose();
                }
                instances.Clear();
            }
            return cornerDoors;
        }

        /// <summary>
        /// 从 CornerDoor 类型中获取直角、门的集合
        /// </summary>
        /// <param name="sameSpaceRooms">当前CornerDoor的所有相邻房间</param>
        /// <returns></returns>
        public static List<CornerDoor> GetCornerDoors(Document Doc, List<Room> sameSpaceRooms)
        {
            // Corners come first in the list and doors follow; clearing the temporary lists
            // afterwards leaves this list intact because AddRange copies the references.
            List<CornerDoor> cornerDoors = new List<CornerDoor>();

            //先获取所有Room的直角点
            var cornerDoor = GetCorners(Doc, sameSpaceRooms);

            cornerDoors.AddRange(cornerDoor);
            cornerDoor.Clear();

            //获取所有Room中的门
            var doors = GetDoors(sameSpaceRooms);
            cornerDoors.AddRange(doors);
            doors.Clear();
            return cornerDoors;
        }

        /// <summary>
        /// 判断两个直角点是否连通
        /// 如果距离没有已知的大，则连通，反之不连通
        /// 关系中不存在，则连通
        /// </summary>
        /// <param name="nowDistance">当前的直线距离</param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static bool IsRelationShip(double nowDistance, XYZ p1, XYZ p2)
        {
            // A pair is blocked only when both points lie in one recorded relation and the current
            // distance is strictly larger: with a recorded 10, a value of 12 gives false while 10
            // or 8 gives true, and a pair with no matching relation gives true.
            foreach (RelationShip relation in NearPath.CloseRelationShips)
            {
                if (JtXYZ.IsContains(p1, relation.Points) && JtXYZ.IsContains(p2, relation.Points) && nowDistance > relation.Distance)
                {
                    return false;
                }
            }
            return true;
        }
        //获取所有可以到达的点
        public static List<CornerDoor> GetDirectCornerDoor(CornerDoor parentCor,
            List<CornerDoor> coenerDoor, XYZ basePoint, double baseDistance, List<Wall> roomWalls)
        {
            // Each candidate must pass three filters: it must not coincide with the base point,
            // the pair must not be pruned, and no room wall may block the straight line. Only then
            // does it become a child of parentCor.
            List<CornerDoor> result = new List<CornerDoor>();
            foreach (CornerDoor one in coenerDoor)
            {
                XYZ next = one.Point;
                List<Room> nextRooms = one.Rooms;

                //如果直线上的两个点相等，则无意义了
                if (JtXYZ.IsEqual(basePoint, next, 0.001))
                    continue;

                //判断是否可以直接到达，如果不行，就直接返回，如果可以，则判断是否已经知道了这个连线
                //如果已知的距离大,则要更改，反之则返回
                //当返回的result为空，则没有可行的路径了
                if (!IsRelationShip(baseDistance, basePoint, next))
                    continue;

                bool isDirect = HydrantUtil.IsDirect(next, basePoint, roomWalls);
                if (!isDirect)
                {
                    continue;
                }

                // Accumulates the route length, so a base at 5 with the next point 3 away gives a
                // child distance of 8.
                double distance = baseDistance + next.DistanceTo(basePoint);
                CornerDoor func = new CornerDoor(next, nextRooms, one.IsInstance, one.Instance, distance, parentCor, null);
                result.Add(func);
                func.Dispose();
                // The pair is stored with the base's distance rather than the child's, and later
                // calls compare their own base distance against it.
                RelationShip relationShip = new RelationShip(baseDistance, basePoint, next);
                NearPath.CloseRelationShips.Add(relationShip);
                relationShip.Dispose();
            }

            return result;
        }

        public static List<XYZ> WriteCornerDoors(CornerDoor cornerDoor, ref List<Line> outLines)
        {
            // Works depth first. For every child it adds the child's point and a segment from the
            // parent, then descends into that child.
            List<XYZ> outResult = new List<XYZ>();
            var parent = cornerDoor.Point;
            foreach (var one in cornerDoor.SubCornerDoors)
            {
                var start = one.Point;
                outResult.Add(start);
                outLines.Add(Line.CreateBound(parent, start));
                // Once the target is reached, the remaining siblings at this level are skipped,
                // while the callers above carry on with their own loops.
                if (JtXYZ.IsEqual(start, NearPath.EndBasePoint, 0.001))
                    break;
                var index = WriteCornerDoors(one, ref outLines);
                outResult.AddRange(index);
            }
            return outResult;
        }

        /// <summary>
        /// 递归写入所有的CornerDoor
        /// </summary>
        /// <param name="cornerDoor"></param>
        public static void WriteCornerDoors(CornerDoor cornerDoor, ref List<CornerDoor> cornerDoors)
        {
            // Collects every descendant but not the node itself; each level's children are
            // appended before any of their own descendants.
            if (cornerDoor.SubCornerDoors.Count > 0)
            {
                cornerDoors.AddRange(cornerDoor.SubCornerDoors);
                foreach (CornerDoor one in cornerDoor.SubCornerDoors)
                {
                    WriteCornerDoors(one, ref cornerDoors);
                }
            }
        }

        public static CornerDoor ReadCornerDoors(List<CornerDoor> cornerDoors)
        {
            // Keeps every node within 0.001 of the target, because the same point can be reached
            // through different parents.
            List<CornerDoor> outResult = new List<CornerDoor>();
            foreach (CornerDoor one in cornerDoors)
            {
                if (JtXYZ.IsEqual(one.Point, NearPath.EndBasePoint, 0.001))
                {
                    outResult.Add(one);
                }
            }
            // Picks the copy of the target point with the smallest UserDistance among all recorded
            // nodes; null when no node lies within 0.001 of EndBasePoint (the target was never reached).
            CornerDoor result = outResult.OrderBy(x => x.UserDistance).ToList().FirstOrDefault();
            return result;
        }

        /// <summary>
        /// 反向收集【一定是在当前CornerDoor不存在子CornerDoor的时候，存在父CornerDoor才收集】
        /// </summary>
        /// <param name="cornerDoor"></param>
        public static void ReadCornerDoors(CornerDoor cornerDoor, ref List<CornerDoor> cornerDoors)
        {
            // Climbs the parent chain, adding the nearest parent first, and stops at a parent
            // whose Point is null, which is not added. The starting node is also not added.
            CornerDoor parentCor = cornerDoor.ParentCornerDoor;
            if (parentCor.Point != null)
            {
                cornerDoors.Add(parentCor);
                ReadCornerDoors(parentCor, ref cornerDoors);
            }
        }
    }
}

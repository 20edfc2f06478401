/*
 * Works out which way a door or a boundary curve faces relative to a room, and whether a door's
 * wall borders a corridor-like room on its far side. Both direction methods probe a point on each
 * side of the curve's midpoint and point toward the side whose first probe is not inside the room.
 * The door version also flattens the result and snaps it to a world axis. IsTraverseWall gathers
 * the rooms the door reports and tests points pushed outward from the source room.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water;
using System.Collections.Generic;
namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public class DoorHelp
    {
        /// <summary>
        /// 获取门的方向
        /// </summary>
        /// <param name="room"></param>
        /// <param name="door"></param>
        /// <returns></returns>
        public static XYZ GetDoorDictionByRoom(Room room, FamilyInstance door)
        {
            XYZ originDirection = null;
            Wall wall = door.Host as Wall;
            Curve curve2 = WaterFamilyInstance.GetDoorLine(door);
            XYZ curvePoint = curve2.Evaluate(0.5, true);
            // The offset is the wall's full width plus 0.1, so the probe sits at least that far
            // from the door line on one side.
            double fz = wall.Width + 0.1;
            // Offsetting with normal +Z shifts the curve sideways in its plane; projecting the
            // midpoint onto it gives the probe point on that side.
            XYZ point1 = curve2.CreateOffset(fz, XYZ.BasisZ).Project(curvePoint).XYZPoint;
            // If the first probe is inside the room the result points to the opposite side,
            // otherwise toward the first probe, so the direction faces away from the room.
            if (room.IsPointInRoomZ(point1))
            {
                //正Z方向上的点在房间内
                XYZ point2 = curve2.CreateOffset(fz, -XYZ.BasisZ).Project(curvePoint).XYZPoint;
                //Z方向相同
                originDirection = point2.Unite_Z(curvePoint.Z).Subtract(curvePoint).Normalize();
            }
            else
            {
                originDirection = point1.Unite_Z(curvePoint.Z).Subtract(curvePoint).Normalize();
            }
            // Near-axis directions come back as exact unit axes when the IsX, IsNegateX, IsNegateY
            // or IsY check passes with tolerance 0.1; any other direction is returned unchanged.
            if (originDirection.IsX(0.1))
            {
                return XYZ.BasisX;
            }
            else if (originDirection.IsNegateX(0.1))
            {
                return -XYZ.BasisX;
            }
            else if (originDirection.IsNegateY(0.1))
            {
                return -XYZ.BasisY;
            }
            else if (originDirection.IsY(0.1))
            {
                return XYZ.BasisY;
            }
            return originDirection;
        }
        /// <summary>
        /// 获取曲线的方向
        /// </summary>
        /// <param name="room"></param>
        /// <param name="curve2"></param>
        /// <param name="fz"></param>
        /// <returns></returns>
        public static XYZ GetDoorDictionByRoom(Room room, Curve curve2, double fz = 2)
        {
            XYZ originDirection = null;
            // Same two-sided probe as the door version, but with a caller-chosen offset (default
            // 2), no Z flattening and no axis snapping.
            XYZ curvePoint = curve2.Evaluate(0.5, true);
            XYZ point1 = curve2.CreateOffset(fz, XYZ.BasisZ).Project(curvePoint).XYZPoint;
            if (room.IsPointInRoomZ(point1))
            {
                XYZ point2 = curve2.CreateOffset(fz, -XYZ.BasisZ).Project(curvePoint).XYZPoint;
                originDirection = point2.Subtract(curvePoint).Normalize();
            }
            else
            {
                originDirection = point1.Subtract(curvePoint).Normalize();
            }
            return originDirection;
        }

        /// <summary>
        /// 判断两个房间是否被同一墙穿越
        /// </summary>
        /// <param name="familyInstance">门</param>
        /// <param name="wallLine">墙曲线</param>
        /// <param name="sourceRoom">墙所在的房间</param>
        /// <returns></returns>
        public static bool IsTraverseWall(FamilyInstance familyInstance, Line wallLine, Room sourceRoom)
        {
            List<Room> listRooms = new List<Room>();
            Room room1 = familyInstance.Room != null ? familyInstance.Room : null;
            Room room2 = familyInstance.ToRoom != null ? familyInstance.ToRoom : null;
            Room room3 = familyInstance.FromRoom != null ? familyInstance.FromRoom : null;
            // Room, ToRoom and FromRoom are added when present; the same room may appear more than
            // once, which only repeats a check.
            if (room1 != null)
            {
                listRooms.Add(room1);
            }
            if (room2 != null)
            {
                listRooms.Add(room2);
            }
            if (room3 != null)
            {
                listRooms.Add(room3);
            }
            //墙远离房间的方向
            XYZ lookDirection = CurveRelationUtil.GetLookRoomInsideDirection(wallLine, sourceRoom).Negate();
            XYZ doorPoint = familyInstance.GetPoint();
            XYZ wallpoint = wallLine.Evaluate(0.5, true);
            // The door point and the wall midpoint are both pushed 2 units outward from the source
            // room, so they sample the space beyond the wall at two places along it.
            doorPoint = doorPoint + lookDirection * 2;
            wallpoint = wallpoint + lookDirection * 2;
            //判断以沿着墙面方向的两个点判断能否同时跳出现在两个房间内
            foreach (var item in listRooms)
            {
                // Only rooms whose names contain one of these corridor characters count; true
                // means both pushed points fall inside the same such room.
                if (item.Name.Contains("走") || item.Name.Contains("道") || item.Name.Contains("廊") || item.Name.Contains("路"))
                {
                    if (item.IsPointInRoomZ(doorPoint) && item.IsPointInRoomZ(wallpoint))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}

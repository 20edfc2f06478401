using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.NearestRoute.Entity
{
    /// <summary>
    /// A waypoint of the nearest-route tree: a reflex corner or a door of a group of connected rooms,
    /// with the distance walked to reach it, its parent and its children.
    /// </summary>
    public class CornerDoor
    {
        /// <summary>
        /// An empty waypoint whose Point is null; it stands for "no parent" above the root.
        /// </summary>
        public CornerDoor()
        { }

        /// <summary>
        /// IsInstance is false and Instance stays null: the waypoint is only a point in the rooms.
        /// </summary>
        public CornerDoor(XYZ point, List<Room> rooms)
        {
            Point = point;
            Rooms = rooms;
            IsInstance = false;
        }

        /// <summary>
        /// IsInstance is set true here to mark that Instance holds the door.
        /// </summary>
        public CornerDoor(XYZ point, List<Room> rooms, FamilyInstance instance)
        {
            Point = point;
            Rooms = rooms;
            Instance = instance;
            IsInstance = true;
        }

        /// <summary>
        /// A null parent becomes an empty CornerDoor (Point null), where the walk back stops;
        /// a null list of children becomes an empty one.
        /// </summary>
        public CornerDoor(XYZ point, List<Room> rooms, bool isInstance, FamilyInstance instance, double userDistance, CornerDoor parent, List<CornerDoor> subs)
        {
            Point = point;
            Rooms = rooms;
            IsInstance = isInstance;
            Instance = instance;
            UserDistance = userDistance;
            if (parent == null)
            {
                parent = new CornerDoor();
            }
            ParentCornerDoor = parent;
            if (subs == null)
            {
                subs = new List<CornerDoor>();
            }
            SubCornerDoors = subs;
        }

        public XYZ Point { get; set; }
        public List<Room> Rooms { get; set; }
        public bool IsInstance { get; set; }//是否是门实例
        public FamilyInstance Instance { get; set; }
        public double UserDistance { get; set; }//已走的距离
        public CornerDoor ParentCornerDoor { get; set; }
        public List<CornerDoor> SubCornerDoors { get; set; }

        /// <summary>
        /// Callers dispose right after storing the waypoint, so nothing is released here.
        /// </summary>
        public void Dispose()
        { }
    }
}

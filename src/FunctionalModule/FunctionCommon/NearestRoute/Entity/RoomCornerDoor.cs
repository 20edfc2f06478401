using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.NearestRoute.Entity
{
    /// <summary>
    /// A group of connected rooms with its waypoints (corners and doors) and the walls that bound it.
    /// </summary>
    public class RoomCornerDoor
    {
        public RoomCornerDoor(List<Room> rooms, List<CornerDoor> cornerDoors, List<Wall> walls)
        {
            Rooms = rooms;
            CornerDoors = cornerDoors;
            Walls = walls;
        }

        public List<Room> Rooms { get; set; }
        public List<CornerDoor> CornerDoors { get; set; }
        public List<Wall> Walls { get; set; }

        /// <summary>
        /// Callers dispose right after storing the group, so nothing is released here.
        /// </summary>
        public void Dispose()
        { }
    }
}

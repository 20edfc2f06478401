// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>A room: a region of a level enclosed by walls and room separation lines.</summary>
    public class Room : SpatialElement
    {
        internal Room()
        {
        }

        /// <summary>Whether the point lies in the room's volume (its plan region, from its level up to its height).</summary>
        public bool IsPointInRoom(XYZ point)
        {
            throw new NotImplementedException("Room.IsPointInRoom");
        }
    }
}

/*
 * Collects a room's bounding walls by flattening, in order, the nested lists returned by
 * JtRoom.GetBoundsIsWall into one list. Each item is cast with as, so any item that is not a Wall
 * is added as null.
 */
using System.Collections.Generic;
using ObnoRex.RevitCommon.ExpansionModule;
using Autodesk.Revit.DB;
using ObnoRex.Calculation.Method.Elements;

namespace ObnoRex.Calculation.Method.Rooms
{
    public static class RoomUtils
    {
        //获取房间的所有边界墙
        public static List<Wall> GetRoomWalls(this Autodesk.Revit.DB.Architecture.Room room, Document doc)
        {
            List<Wall> walls = new List<Wall>();

            var elements = JtRoom.GetBoundsIsWall(room, doc);

            elements.ForEach(x =>
            {

                x.ForEach(j =>
                {

                    walls.Add(j as Wall);

                });

            });


            return walls;
        }
    }



}

/*
 * Holds a Revit point and the room it belongs to, optionally with a family instance, a user
 * distance and a child list of the same type, so entries can nest into a tree.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Entity
{
    public class SunAngleDoor
    {
        public SunAngleDoor()
        { }
        /// <summary>
        /// Leaves Instance and SunAngleDoors null and UserDistance at 0.
        /// </summary>
        public SunAngleDoor(XYZ point, Room room)
        {
            Point = point;
            Room = room;
            this.IsInstance = false;
        }

        /// <summary>
        /// Only this constructor sets IsInstance to true by itself; the last one takes it as given,
        /// unchecked against instance.
        /// </summary>
        public SunAngleDoor(XYZ point, Room room, FamilyInstance instance)
        {
            Point = point;
            Room = room;
            Instance = instance;
            IsInstance = true;
        }

        public SunAngleDoor(XYZ point, Room room, bool isInstance, FamilyInstance instance, double userDistance, List<SunAngleDoor> sunAngleDoors)
        {
            Point = point;
            Room = room;
            IsInstance = isInstance;
            Instance = instance;
            UserDistance = userDistance;
            // Null is swapped for an empty list, so SunAngleDoors is non-null after this
            // constructor only.
            if (sunAngleDoors == null)
            {
                sunAngleDoors = new List<SunAngleDoor>();
            }
            SunAngleDoors = sunAngleDoors;
        }

        public XYZ Point { get; set; }
        public Room Room { get; set; }
        public bool IsInstance { get; set; }//是否是实例
        public FamilyInstance Instance { get; set; }//类型 门、系统族【SAB_安全疏散_半圆形轨迹】
        public double UserDistance { get; set; }
        public List<SunAngleDoor> SunAngleDoors { get; set; }
    }
}

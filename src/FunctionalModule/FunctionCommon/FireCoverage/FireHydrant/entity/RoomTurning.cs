/*
 * Pairs a Revit Room with a base point, a travel distance, an effectiveness flag and a list of
 * Turning entries. The full constructor swaps a null list for an empty one.
 */
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.FireHydrant.entity
{
    public class RoomTurning
    {
        /// <summary>
        /// Leaves every property at its default, including a null Turnings, so callers must set
        /// Turnings before reading it.
        /// </summary>
        public RoomTurning()
        {

        }
        public RoomTurning(Autodesk.Revit.DB.Architecture.Room room, Autodesk.Revit.DB.XYZ basePoint, double travelDistance, bool isEffective, List<Turning> turnings = default)
        {
            Room = room;
            BasePoint = basePoint;
            TravelDistance = travelDistance;
            IsEffective = isEffective;
            if (turnings == null)
            {
                Turnings = new List<Turning>();
            }
            else
            {
                Turnings = turnings;
            }
        }

        public Autodesk.Revit.DB.Architecture.Room Room { get; set; }  
        public Autodesk.Revit.DB.XYZ BasePoint { get; set; }
        public double TravelDistance { get; set; }
        public bool IsEffective { get; set; }
        public List<Turning> Turnings { get; set; }
    }
}

/*
 * Holds a room's id together with the ids of the walls around it, and maps each wall id to a
 * curve.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric.entity
{
    public class RoomBoundingEntity
    {
        private ElementId roomId;

        /// <summary>
        /// Both collections start as null and are not created here, so callers must assign them
        /// before adding items.
        /// </summary>
        private List<ElementId> wallIdLists = null;

        private Dictionary<ElementId, Curve> wallAndCurves = null;

        public ElementId RoomId { get => roomId; set => roomId = value; }
        public List<ElementId> WallIdLists { get => wallIdLists; set => wallIdLists = value; }
        public Dictionary<ElementId, Curve> WallAndCurves { get => wallAndCurves; set => wallAndCurves = value; }
    }
}

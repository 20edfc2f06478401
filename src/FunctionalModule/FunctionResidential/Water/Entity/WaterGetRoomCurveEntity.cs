/*
 * Carries a room with an element-to-curve map and an element-id-to-count map so the three travel
 * as one object.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.Entity
{
    /// <summary>
    /// 获取户型、曲线类
    /// </summary>
    public class WaterGetRoomCurveEntity
    {
        /// <summary>
        /// Stores the three references as passed, replacing the null initializers; the dictionaries
        /// are shared with the caller, not copied, so later changes on either side show through.
        /// </summary>
        public WaterGetRoomCurveEntity(Room room, Dictionary<Element, Curve> elemAndCurve, Dictionary<ElementId, int> elemIdAndCount)
        {
            this.room = room;
            this.elemAndCurve = elemAndCurve;
            this.elemIdAndCount = elemIdAndCount;
        }

        /// <summary>
        /// 户型
        /// </summary>
        public Room room { get; set; } = null;

        /// <summary>
        /// 梁板柱、曲线
        /// </summary>
        public Dictionary<Element, Curve> elemAndCurve { get; set; } = null;

        /// <summary>
        /// 梁板柱ElemendId、次数（判断是否存在多墙）
        /// </summary>
        public Dictionary<ElementId, int> elemIdAndCount { get; set; } = null;
    }

}

/*
 * Reads room boundaries: it lists the elements that bound a room, finds other rooms that share one
 * of a given set of bounding elements, and pairs each bounding element with its boundary curve
 * measured at the finish face. GetNearRoom calls GetAllEles on each candidate room, so both use
 * the same boundary options.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water {
    /// <summary>
    /// 关于房间的函数.
    /// </summary>
    public static class WaterRoom {
        #region 房间与平台的关联
        /// <summary>
        /// 得到房间的所有边界元素.
        /// </summary>
        /// <param name="room">房间.</param>
        /// <returns>边界元素Id.</returns>
        public static List<ElementId> GetAllEles(this Autodesk.Revit.DB.Architecture.Room room) {
            List<ElementId> elementIds = new List<ElementId>();
            //获取房间所有边界图元
            IList<IList<BoundarySegment>> cc = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
            foreach (var item in cc) {
                foreach (var item2 in item) {
                    // Segments with no bounding element carry id -1 and are skipped. Ids are kept
                    // once, even when an element bounds the room with several segments.
                    if (item2.ElementId.IntegerValue.Equals(-1)) {
                        continue;
                    } else {
                        if (!elementIds.Contains(item2.ElementId)) elementIds.Add(item2.ElementId);
                    }
                }
            }
            return elementIds;
        }
        /// <summary>
        /// 得到相邻的房间.
        /// </summary>
        /// <param name="room">房间.</param>
        /// <param name="doc">当前doc.</param>
        /// <param name="houseRoomIds">所有房间id.</param>
        /// <param name="roomWalls">墙体和这个房间一样多的墙体.</param>
        /// <returns>相邻房间Id.</returns>
        public static List<ElementId> GetNearRoom(this Autodesk.Revit.DB.Architecture.Room room, Document doc, List<ElementId> houseRoomIds, List<ElementId> roomWalls) {
            List<ElementId> neighRooenIds = new List<ElementId>();
            // Each candidate room's boundary is computed again on every call. A room counts as
            // near when any of its bounding elements is in roomWalls, and it is added only once.
            foreach (var item in houseRoomIds) {
                if (item == room.Id) { continue; }
                // The ids are expected to be rooms; the result of the cast is used without a
                // check.
                Autodesk.Revit.DB.Architecture.Room r2 = doc.GetElement(item) as Autodesk.Revit.DB.Architecture.Room;
                List<ElementId> elementIds = r2.GetAllEles();
                foreach (ElementId elementId in elementIds) {
                    if (roomWalls.Contains(elementId) && !neighRooenIds.Contains(r2.Id)) {
                        neighRooenIds.Add(r2.Id);
                    }
                }
            }
            return neighRooenIds;
        }
        /// <summary>
        /// 得到房间边界的所有图元和曲线.
        /// </summary>
        /// <param name="room">房间.</param>
        /// <param name="Doc">doc.</param>
        /// <returns></returns>
        public static Dictionary<Element, Curve> GetRoomElementAndCurve(this Autodesk.Revit.DB.Architecture.Room room, Document Doc) {
            Dictionary<Element, Curve> elementCurve = new Dictionary<Element, Curve>();
            //创建获取房间边界的选项
            SpatialElementBoundaryOptions opt = new SpatialElementBoundaryOptions();
            //设置边界面域为墙体面层表面
            opt.SpatialElementBoundaryLocation = SpatialElementBoundaryLocation.Finish;
            //获取对房间边界段的引用集合
            IList<IList<BoundarySegment>> segments = room.GetBoundarySegments(opt);
            foreach (var i in segments) {
                foreach (var t in i) {
                    // Segments with no bounding element (id -1) are skipped.
                    if (t.ElementId.IntegerValue == -1) continue;
                    Element element = Doc.GetElement(t.ElementId);
                    Curve curve = t.GetCurve();
                    // GetElement gives a new object on each call, so an element that bounds the
                    // room with more than one segment gets one entry per segment.
                    elementCurve.Add(element, curve);
                }
            }
            return elementCurve;
        }
        #endregion
    }
}

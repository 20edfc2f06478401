using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.Entity.RevitExpand
{
    /// <summary>
    /// 房间 模型
    /// </summary>
    public class RevitRoom
    {
        /// <summary>
        /// Room record with its area held as text and its boundary IDs.
        /// </summary>
        public RevitRoom()
        {

        }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="id">房间的ID</param>
        /// <param name="name">房间的名称</param>
        /// <param name="area">房间的面积</param>
        /// <param name="boundIdsList">房间的边界组集合</param>
        /// <param name="boundIds">房间的边界ID集合</param>
        public RevitRoom(ElementId id, string name, string area, List<List<ElementId>> boundIdsList, List<ElementId> boundIds)
        {
            // BoundIdsList holds one ID list per boundary loop; BoundIds is a separate flat list,
            // and nothing here keeps the two in step.
            Id = id;
            Name = name;
            Area = area;
            BoundIdsList = boundIdsList;
            BoundIds = boundIds;
        }
        /// <summary>
        /// 房间的ID
        /// </summary>
        public ElementId Id { get; set; }

        /// <summary>
        /// 房间的名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 房间的面积
        /// </summary>
        public string Area { get; set; }

        /// <summary>
        /// 单个房间的边界组集合(因为一个房间可能有多个边界ID组)
        /// </summary>
        public List<List<ElementId>> BoundIdsList { get; set; }

        /// <summary>
        /// 一个房间的边界ID集合
        /// </summary>
        public List<ElementId> BoundIds { get; set; }
    }
}

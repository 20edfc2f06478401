namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    /// <summary>
    /// Records a wall's type change; the IDs are plain integers rather than Revit ElementIds.
    /// </summary>
    public class DFUnloadInfo
    {
        public DFUnloadInfo()
        {

        }

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="wallId">墙体ID</param>
        /// <param name="oldTypeId">原类型元素ID</param>
        /// <param name="newTypeId">新类型元素ID</param>
        public DFUnloadInfo(int wallId, int oldTypeId, int newTypeId)
        {
            // Keeping OldTypeId lets the wall's former type be set back.
            WallId = wallId;
            OldTypeId = oldTypeId;
            NewTypeId = newTypeId;
        }

        /// <summary>
        /// 墙体ID
        /// </summary>
        public int WallId { get; set; }

        /// <summary>
        /// 原类型元素ID
        /// </summary>
        public int OldTypeId { get; set; }

        /// <summary>
        /// 新类型元素ID
        /// </summary>
        public int NewTypeId { get; set; }

    }

}

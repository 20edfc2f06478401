using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.UseRoomInfo.pojo
{
    /// <summary>
    /// 户型类型
    /// </summary>
    public class UnitType
    {
        /// <summary>
        /// 户型ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 户型门洞
        /// </summary>
        public FamilyInstance door { get; set; }

        /// <summary>
        /// 户型房间
        /// </summary>
        public List<Room> rooms { get; set; }

        /// <summary>
        /// 楼层
        /// </summary>
        public Level level { get; set; }

        /// <summary>
        /// 楼层标高
        /// </summary>
        public double floor { get; set; }
        /// <summary>
        /// Starts empty rather than null, so callers can add templates without a null check.
        /// </summary>
        public List<FamilyInfoTemplate> familyInfoTemplates  = new List <FamilyInfoTemplate>();
    }
}

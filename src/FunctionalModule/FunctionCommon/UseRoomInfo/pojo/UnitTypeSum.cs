/*
 * Collects every unit sharing one type name as GetRoomInfo builds them: a sequence id, the name
 * and the UnitType list for each ID.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.UseRoomInfo.pojo
{
    /// <summary>
    /// 户型类型总集合
    /// </summary>
    public class UnitTypeSum
    {
        /// <summary>
        /// 户型种类序号
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 户型名称
        /// </summary>
        public string unitTypeName { get; set; }

        /// <summary>
        /// 户型详细集合
        /// </summary>
        public List<UnitType> unitTypes { get; set; }

        /// <summary>
        /// 户型门洞
        /// </summary>
        public FamilyInstance door { get; set; }

        /// <summary>
        /// Both lists start empty, so callers can add to them without a null check. GetRoomInfo
        /// fills neither list and leaves door unset.
        /// </summary>
        public List<FamilyInstance> familyInstances = new List<FamilyInstance>();
        public List<FamilyInfoTemplate> familyInfoTemplates = new List<FamilyInfoTemplate>();
    }
}

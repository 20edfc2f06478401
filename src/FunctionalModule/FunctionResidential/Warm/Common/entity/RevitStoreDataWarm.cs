using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using ObnoRex.RevitCommon.ExpansionModule;
using System.Collections.Generic;
using RevitSimpleType = ObnoRex.RevitCommon.Entity.RevitEnum.SimpleType;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.entity
{
    /// <summary>
    /// 暖通扩展存储
    /// Stores through JtExtensibleStorage, so the data is shared with the project's other
    /// readers and writers of the same entity names.
    /// </summary>
    public static class RevitStoreDataWarm
    {
        /// <summary>
        /// 设置图元的存储数据
        /// A new write replaces the entity stored under the same name; opens its own transaction.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="element"></param>
        /// <param name="modelDatas"></param>
        /// <param name="storeDataSetting"></param>
        public static void SetStoreDataEnity(Document doc, Element element, List<ModelDataWarm> modelDatas, StoreDataSettingWarm storeDataSetting)
        {
            StoreDataSetting setting = new StoreDataSetting()
            {
                EntityName = storeDataSetting.EntityName,
                SetReadAccessLevel = storeDataSetting.SetReadAccessLevel,
                SetWriteAccessLevel = storeDataSetting.SetWriteAccessLevel,
                SetVendorId = storeDataSetting.SetVendorId,
                SetDocumentation = storeDataSetting.SetDocumentation
            };
            JtExtensibleStorage.SetStoreDataEnitys(doc, element, ToModelDatas(modelDatas), setting);
        }

        /// <summary>
        /// 获取图元的存储数据
        /// The stored tree in order; empty, never null, when nothing is stored.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="entityName">实体名称</param>
        /// <returns></returns>
        public static List<ModelDataWarm> GetStoreDataEnity(Element element, string entityName)
        {
            return ToModelDataWarms(JtExtensibleStorage.GetStoreDataEnitys(element, entityName)) ?? new List<ModelDataWarm>();
        }

        private static List<ModelData> ToModelDatas(List<ModelDataWarm> modelDatas)
        {
            if (modelDatas == null)
            {
                return null;
            }
            return modelDatas.ConvertAll(x => new ModelData()
            {
                ParameterName = x.ParameterName,
                DateToStore = x.DateToStore,
                SubModelDatas = ToModelDatas(x.SubModelDatas),
                // The two enums differ only in the value of None.
                SimpleType = x.SimpleType == SimpleType.None ? RevitSimpleType.None : (RevitSimpleType)(int)x.SimpleType
            });
        }

        private static List<ModelDataWarm> ToModelDataWarms(List<ModelData> modelDatas)
        {
            if (modelDatas == null)
            {
                return null;
            }
            return modelDatas.ConvertAll(x => new ModelDataWarm()
            {
                ParameterName = x.ParameterName,
                DateToStore = x.DateToStore,
                SubModelDatas = ToModelDataWarms(x.SubModelDatas),
                SimpleType = x.SimpleType == RevitSimpleType.None ? SimpleType.None : (SimpleType)(int)x.SimpleType
            });
        }
    }
}

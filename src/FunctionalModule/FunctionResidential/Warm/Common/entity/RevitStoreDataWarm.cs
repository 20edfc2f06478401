using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using ObnoRex.RevitCommon.ExpansionModule;
using System.Collections.Generic;
using RevitSimpleType = ObnoRex.RevitCommon.Entity.RevitEnum.SimpleType;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.entity
{
    /// <summary>
    /// 暖通扩展存储：通过JtExtensibleStorage存取，与项目中同名实体的其他读写共用数据
    /// </summary>
    public static class RevitStoreDataWarm
    {
        /// <summary>
        /// 设置图元的存储数据：替换同名实体中原有的数据，自行开启事务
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
        /// 获取图元的存储数据：按存储顺序的数据树，没有数据时为空集合（不为null）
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

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.entity
{
    /// <summary>
    /// 读取暖通存储数据
    /// </summary>
    public static class GetModelData
    {
        /// <summary>
        /// 获取管道的热表间id（SetPHotRoomInfo写入的），没有时为空
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="document"></param>
        /// <returns></returns>
        public static string GetHotRoomId(Pipe pipe, Document document)
        {
            ModelDataWarm modelData = Find(RevitStoreDataWarm.GetStoreDataEnity(pipe, "ng_hotRoomId"), "hotRoomId");
            return modelData == null ? string.Empty : modelData.DateToStore;
        }

        /// <summary>
        /// 获取热表间供应管井信息：项目上存储的热表间及其供应管井（DFWarmHotRoomInfo）
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static List<DFWarmHotRoomInfo> GetHotRoomSupplyWells(Document document)
        {
            List<DFWarmHotRoomInfo> warmHotRoomInfos = new List<DFWarmHotRoomInfo>();
            StoreDateInfoRepair.RevitDateGet(document, warmHotRoomInfos);
            return warmHotRoomInfos;
        }

        /// <summary>
        /// 深度优先查找名为parameterName且有值的第一项
        /// </summary>
        private static ModelDataWarm Find(List<ModelDataWarm> modelDatas, string parameterName)
        {
            if (modelDatas == null)
            {
                return null;
            }
            foreach (ModelDataWarm item in modelDatas)
            {
                if (item.ParameterName == parameterName && item.DateToStore != null)
                {
                    return item;
                }
                ModelDataWarm sub = Find(item.SubModelDatas, parameterName);
                if (sub != null)
                {
                    return sub;
                }
            }
            return null;
        }
    }
}

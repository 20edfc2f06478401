/*
 * Attaches string values to Revit MEPCurve elements through extension methods. Each setter wraps
 * its value in a one-item ModelDataWarm list and builds a StoreDataSettingWarm carrying an entity
 * name, public read and write access, a vendor id and documentation text. It then passes the
 * document, curve, list and settings to RevitStoreDataWarm.SetStoreDataEnity. The two setters
 * differ only in parameter name, entity name and documentation.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using Transform = Autodesk.Revit.DB.Transform;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.entity
{
    public static class SetModelDataExpand
    {
        #region 单元申请  //创建单元时写入单元编号-------------------------------------------------------------
        /// <summary>
        /// 单元管的单元
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <param name="unitInfo"></param>
        public static void SetPipeUnitInfo(this MEPCurve mEPCurve, Document document, string unitInfo)
        {
            // Any exception from building or storing the entry is caught and not rethrown, so the
            // caller gets no error if the store step fails.
            try
            {
                List<ModelDataWarm> modelDatas = new List<ModelDataWarm>();
                // unitInfo is passed on as given, with no null or empty check here.
                ModelDataWarm modelData = new ModelDataWarm
                {
                    ParameterName = "unit_unitID",
                    DateToStore = unitInfo,
                    SimpleType = SimpleType.String
                };
                modelDatas.Add(modelData);

                // Public read and write access means extensible-storage data under this entity is
                // not limited to one add-in.
                StoreDataSettingWarm storeDataSetting = new StoreDataSettingWarm()
                {
                    EntityName = "ng_unitInfo",
                    SetReadAccessLevel = AccessLevel.Public,
                    SetWriteAccessLevel = AccessLevel.Public,
                    SetVendorId = "examplevendor",
                    SetDocumentation = "暖管单元信息"
                };
                // No transaction is started here, so if the store changes the model, one must come
                // from SetStoreDataEnity or the caller.
                RevitStoreDataWarm.SetStoreDataEnity(document, mEPCurve, modelDatas, storeDataSetting);
            }
            catch (Exception)
            {

            }
        }

        public static void SetPUnitMethod(Autodesk.Revit.DB.Document document, UIDocument uIDocument)
        {

        }
        #endregion

        #region 热表间

        /// <summary>
        /// 热表间管道热表间id
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <param name="hotRoomId"></param>
        public static void SetPHotRoomInfo(this MEPCurve mEPCurve, Document document, string hotRoomId)
        {
            try
            {
                List<ModelDataWarm> modelDatas = new List<ModelDataWarm>();
                // Same single-string layout as the unit setter, but keyed by the hotRoomId
                // parameter name.
                ModelDataWarm modelData = new ModelDataWarm
                {
                    ParameterName = "hotRoomId",
                    DateToStore = hotRoomId,
                    SimpleType = SimpleType.String
                };
                modelDatas.Add(modelData);

                // Uses its own entity name and documentation rather than the unit entry's, so the
                // two values are stored under different names.
                StoreDataSettingWarm storeDataSetting = new StoreDataSettingWarm()
                {
                    EntityName = "ng_hotRoomId",
                    SetReadAccessLevel = AccessLevel.Public,
                    SetWriteAccessLevel = AccessLevel.Public,
                    SetVendorId = "examplevendor",
                    SetDocumentation = "暖管热表间ID"
                };

                RevitStoreDataWarm.SetStoreDataEnity(document, mEPCurve, modelDatas, storeDataSetting);
            }
            catch (Exception)
            {

            }
        }

        public static void SetPHotRoomMethod(Autodesk.Revit.DB.Document document, UIDocument uIDocument)
        {

        }

        #endregion
    }
}

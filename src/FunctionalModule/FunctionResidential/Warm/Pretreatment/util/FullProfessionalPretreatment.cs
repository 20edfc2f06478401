/*
 * Checks whether a Revit model carries the room parameters, door parameters, levels, shafts,
 * fixtures and stored data that the chosen discipline's automatic design needs. It collects every
 * room once and reuses that list for both the room-parameter scan and the shaft-name scan. Each
 * gap found is appended to a numbered message list. If nothing is missing, the list is replaced by
 * a summary of what the model provides. The text is shown in a Revit task dialog and also
 * returned.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Pretreatment.entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Pretreatment.util
{
    /// <summary>
    /// Holds only the static check, so no instance or shared state is involved.
    /// </summary>
    public class FullProfessionalPretreatment
    {
        /// <summary>
        /// 检查选择专业需要设置的信息是否全
        /// </summary>
        /// <param name="document">检查的模型</param>
        /// <param name="installationProfessional">暖通或者给排水</param>
        public static string CheckMissingInfo(Document document, InstallationProfessional installationProfessional)
        {
            // Any discipline other than the three named yields an empty name, so the messages then
            // mention no discipline.
            var professional = installationProfessional == InstallationProfessional.HVAC ? "暖通专业" :
                                installationProfessional == InstallationProfessional.WATER ? "给排水专业" :
                                installationProfessional == InstallationProfessional.ELECTRICITY ? "电气专业" : "";
            var stringBuilder = new StringBuilder();
            var unitInfoOk = false;
            var unitIdOk = false;
            var flatInfoOk = false;
            var flatIdOk = false;
            // It is incremented before each append, so the first message is numbered 1 and the
            // numbers stay consecutive.
            int count = 0;//记录程序有多少处缺失

            RoomFilter roomFilter = new RoomFilter();
            FilteredElementCollector fec = new FilteredElementCollector(document);
            IList<Element> es = fec.WherePasses(roomFilter).ToElements();

            foreach (var e in es)
            {
                // Rooms without a location, such as unplaced rooms, are ignored both here and in
                // the later shaft scan.
                if (e.Location == null)
                {
                    continue;
                }

                // Each flag turns true once any placed room has a non-empty value and is never
                // reset, so one good room is enough to pass that check.
                if (e.LookupParameter("单元信息") != null)
                {
                    if (!string.IsNullOrEmpty(e.LookupParameter("单元信息").AsString()))
                    {
                        unitInfoOk = true;
                    }
                }

                if (e.LookupParameter("户型信息") != null)
                {
                    if (!string.IsNullOrEmpty(e.LookupParameter("户型信息").AsString()))
                    {
                        flatInfoOk = true;
                    }
                }

                if (e.LookupParameter("户型ID") != null)
                {
                    if (!string.IsNullOrEmpty(e.LookupParameter("户型ID").AsString()))
                    {
                        flatIdOk = true;
                    }
                }


                // Unlike the other three checks, 单元ID only has to exist as a parameter; its value
                // is not read.
                if (e.LookupParameter("单元ID") != null)
                {
                    unitIdOk = true;
                }

                // The stop condition leaves out unitIdOk, so that flag reflects only the rooms
                // visited before all three other flags became true.
                if (unitInfoOk && flatInfoOk && flatIdOk)
                {
                    break;
                }
            }

            if (!unitInfoOk)
            {
                stringBuilder.AppendLine((++count) + "、请在项目参数中给房间设置\"单元信息\"参数,不设置会影响" + professional + "自动设计!");
            }
            if (!flatInfoOk)
            {
                stringBuilder.AppendLine((++count) + "、请在项目参数中给房间设置\"户型信息\"参数,不设置会影响" + professional + "自动设计!");
            }
            if (!flatIdOk)
            {
                stringBuilder.AppendLine((++count) + "、请在项目参数中给房间设置\"户型ID\"参数,不设置会影响" + professional + "自动设计!");
            }

            if (!unitIdOk)
            {
                stringBuilder.AppendLine((++count) + "、请在项目参数中给房间设置\"单元ID\"参数,不设置会影响" + professional + "自动设计!");
            }

            var fec2 = new FilteredElementCollector(document);
            // Only the first door instance the collector returns is inspected. With no doors in
            // the model, none of the three door messages can appear.
            var familyInstanceDoor = fec2.OfCategory(BuiltInCategory.OST_Doors).OfClass(typeof(FamilyInstance)).FirstOrDefault() as FamilyInstance;
            if (familyInstanceDoor != null)
            {
                var flat = familyInstanceDoor.LookupParameter("户型门");
                if (flat == null)
                {
                    stringBuilder.AppendLine((++count) + "、请在户型的门上设置\"户型门\"项目参数并打钩!");
                }

                var flatName = familyInstanceDoor.LookupParameter("所属户型");
                if (flatName == null)
                {
                    stringBuilder.AppendLine((++count) + "、请在户型的门上设置\"所属户型\"项目参数!");
                }

                var flatId = familyInstanceDoor.LookupParameter("所属户型ID");
                if (flatId == null)
                {
                    stringBuilder.AppendLine((++count) + "、请在户型的门上设置\"所属户型ID\"项目参数!");
                }
            }

            //标准层
            var levelMsgs = new List<DFLevelMsg>();
            // The helper fills the supplied list. A message is added when the list is still empty
            // after the call.
            StoreDateInfoRepair.RevitDateGet(document, levelMsgs);
            if (levelMsgs.Count == 0)
            {
                stringBuilder.AppendLine((++count) + "、标准层建筑未提供需要设置!");
            }

            //屋顶层或者机房层
            var levelRDs =
                new FilteredElementCollector(document).OfClass(typeof(Level)).OfCategory(BuiltInCategory.OST_Levels).Cast<Level>()
                    .Where(x => x.Name.Contains("屋顶") || x.Name.Contains("屋面") || x.Name.Contains("机房")).ToList();
            // A level passes when its name contains 屋顶, 屋面 or 机房 anywhere, so a level named "机房层"
            // counts.
            if (levelRDs.Count < 1)
            {
                stringBuilder.AppendLine((++count) + "、请设置屋顶层或者屋面层或者机房层所在标高");
            }



            if (installationProfessional == InstallationProfessional.WATER ||
            installationProfessional == InstallationProfessional.HVAC)
            {
                var have = false;
                // This reuses the room list from the first scan and matches on the room name. For
                // example, a room named "SJ-2" passes through "SJ"; lower-case "sj" is accepted,
                // but "sn" and "nj" are not.
                foreach (var e in es)
                {
                    if (e.Location == null)
                    {
                        continue;
                    }

                    if (e.Name.Contains("暖井") || e.Name.Contains("水井") || e.Name.Contains("水暖") || e.Name.Contains("SJ") || e.Name.Contains("sj") || e.Name.Contains("SN") || e.Name.Contains("NJ"))
                    {
                        have = true;
                        break;
                    }
                }

                if (!have)
                {
                    stringBuilder.AppendLine((++count) + "、请设置暖井|水井|水暖井|SJ|SN");
                }

                if (installationProfessional == InstallationProfessional.HVAC)
                {
                    // 灶台
                    var fec3 = new FilteredElementCollector(document);
                    // The query is lazy and runs when Count() enumerates it. A match on either the
                    // instance name or the family name of its symbol is enough.
                    var categoryFamilyInstance =
                        fec3.OfClass(typeof(FamilyInstance)).Where(x => x.Name.Contains("灶台") || x.Name.Contains("燃气灶") || (x as FamilyInstance).Symbol.FamilyName.Contains("灶台") || (x as FamilyInstance).Symbol.FamilyName.Contains("燃气灶"));

                    if (categoryFamilyInstance.Count() < 1)
                    {
                        stringBuilder.AppendLine((++count) + "、请在厨房中放好灶台!");
                    }

                    // 热力
                    var fec4 = new FilteredElementCollector(document);
                    var roomRls =
                        fec4.WherePasses(roomFilter).Where(
                            x =>
                                x.Name.Contains("热力") ||
                                x.Name.Contains("热表"));

                    // The filter only tests for the substrings 热力 or 热表, so any of the listed
                    // names, such as "热力小室", satisfies it.
                    if (roomRls.Count() < 1)
                    {
                        stringBuilder.AppendLine((++count) +
                                                 "、请设置叫\"热表间\"|\"热力间\"|\"热力小室\"|热力小间\"|\"热力室\"的功能区!");
                    }

                    // 传热
                    var projectInfo = document.ProjectInformation;
                    // The coefficient data is read from project information under this key. An
                    // empty result means it has not been set.
                    var modelDataWarm = RevitStoreDataWarm.GetStoreDataEnity(projectInfo, "heat_transfer_coefficient");
                    if (modelDataWarm.Count < 1)
                    {
                        stringBuilder.AppendLine((++count) + "、传热系数需要手动设置!");
                    }

                    // 热力小间
                    var hotWellInfos = GetModelData.GetHotRoomSupplyWells(document);
                    // An empty result from the helper is treated as missing supply-shaft data for
                    // the heat-meter room.
                    if (hotWellInfos.Count < 1)
                    {
                        stringBuilder.AppendLine((++count) + "、热表间供应管井信息需要设置!");
                    }
                }
            }
            else if (installationProfessional == InstallationProfessional.ELECTRICITY)
            {
                // 放置了家具
                var familyInstances1 = new FilteredElementCollector(document).OfCategory(BuiltInCategory.OST_Furniture).OfClass(typeof(FamilyInstance))
                        .Cast<FamilyInstance>().Where(x => x.Location != null).ToList();
                // This message is appended without a number and does not advance count.
                if (familyInstances1.Count < 1)
                {
                    stringBuilder.AppendLine("模型中不包含家具信息,请放置家具!");
                }
            }

            // The summary is written only when no message was added. Resetting count restarts its
            // numbering at 1. WATER adds no items beyond the shared five. ELECTRICITY's closing
            // text uses Append, so it has neither a number nor a trailing line break.
            if (stringBuilder.Length <= 0)
            {
                count = 0;
                stringBuilder.AppendLine(professional + "不漏缺信息!");
                stringBuilder.AppendLine("建筑模型已经提供了:");
                stringBuilder.AppendLine((++count) + "、户型门 项目参数");
                stringBuilder.AppendLine((++count) + "、户型信息 项目参数");
                stringBuilder.AppendLine((++count) + "、户型ID 项目参数");
                stringBuilder.AppendLine((++count) + "、单元信息 项目参数");
                stringBuilder.AppendLine((++count) + "、设置了屋顶层或者屋面层或者机房层所在标高");
                switch (installationProfessional)
                {
                    case InstallationProfessional.HVAC:
                        stringBuilder.AppendLine((++count) + "、防火分区进行了划分");
                        stringBuilder.AppendLine((++count) + "、传热系数进行了设置");
                        stringBuilder.AppendLine((++count) + "、标准层进行了设置");
                        break;
                    case InstallationProfessional.ELECTRICITY:
                        stringBuilder.Append("家具也进行了放置");
                        break;
                }

            }


            // The dialog is shown with a single confirm link before the method returns, and the
            // returned string is the same text it displays.
            TaskDialog taskDialog = new TaskDialog("提示");
            taskDialog.MainContent = stringBuilder.ToString();
            taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "确定");
            taskDialog.Show();

            return stringBuilder.ToString();
        }
    }
}

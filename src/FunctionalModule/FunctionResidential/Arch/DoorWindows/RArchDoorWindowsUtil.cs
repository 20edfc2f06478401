/*
 * Builds a DoorWindowsSymbolInfo for one door or window type from a list of placed instances and
 * levels.
 */
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.DoorWindows.Entity;
using System.Collections.Generic;
using System.Linq;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.Atlas.Entity;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.DoorWindows
{
    public static class RArchDoorWindowsUtil
    {
        /// <summary>
        /// 获取门窗类型数据
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="levels"></param>
        /// <param name="doorWindows"></param>
        /// <returns></returns>
        public static DoorWindowsSymbolInfo GetDoorWindowsSymbolDatas(FamilySymbol symbol, List<Level> levels,
            List<FamilyInstance> doorWindows)
        {
            //门窗族类型实例
            List<FamilyInstance> currentFiByTypes = doorWindows.Where(x =>
                    JtElementId.IsEquals(x.Symbol.Id, symbol.Id))
                .ToList();

            //当前门窗族按楼层统计
            List<SymbolLevelInfo> symbolLevelInfos = new List<SymbolLevelInfo>();
            // One entry per level, in the order given, even when no instance sits on it. With
            // levels L1 and L2 and three instances on L1, the counts are 3 and 0. Instances on
            // levels not in the list are not counted.
            foreach (Level level in levels)
            {
                List<FamilyInstance> levelInstances = new List<FamilyInstance>();
                foreach (FamilyInstance current in currentFiByTypes)
                {
                    if (JtElementId.IsEquals(level.Id, current.LevelId))
                    {
                        levelInstances.Add(current);
                    }
                }
                symbolLevelInfos.Add(new SymbolLevelInfo(level, levelInstances.Count));
            }

            //3 获取门窗族类型数据
            SizeType size = new SizeType();
            // Width and height are parsed from the parameters' display strings, which follow the
            // document's unit format; a string that is not a plain number makes double.Parse
            // throw.
            size.Width = double.Parse(symbol.GetParameter(BuiltInParameter.DOOR_WIDTH).AsValueString());
            size.Height = double.Parse(symbol.GetParameter(BuiltInParameter.DOOR_HEIGHT).AsValueString());

            AtlasInfo atlasInfo=new AtlasInfo();
            // The atlas fields are the same literal values for every type passed in.
            atlasInfo.Name = "L13J4-1";
            atlasInfo.Page = "79";
            atlasInfo.Type = "PM-1021";

            DoorWindowsSymbolInfo info = new DoorWindowsSymbolInfo();
            info.Symbol = symbol;
            info.Size = size;
            info.AtlasInfo = atlasInfo;
            info.SymbolLevelInfos = symbolLevelInfos;
            return info;
        }
    }
}

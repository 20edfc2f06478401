/*
 * Data records for a door or window type. DoorWindowsSymbolInfo bundles the type, its width and
 * height, its per-level instance counts and its atlas reference, and SymbolLevelInfo pairs one
 * level with a count. RArchDoorWindowsUtil fills them.
 */
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.Atlas.Entity;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Arch.DoorWindows.Entity
{
    public class DoorWindowsSymbolInfo
    {
        public DoorWindowsSymbolInfo()
        {

        }

        /// <summary>
        /// The list reference is stored, not copied, so later changes to the caller's list show
        /// here.
        /// </summary>
        public DoorWindowsSymbolInfo(FamilySymbol symbol, SizeType size, List<SymbolLevelInfo> symbolLevelInfo,AtlasInfo atlasInfo)
        {
            Symbol = symbol;
            Size = size;
            SymbolLevelInfos = symbolLevelInfo;
            AtlasInfo=atlasInfo;
        }

        /// <summary>
        /// 门窗类型
        /// </summary>
        public FamilySymbol Symbol { get; set; }
        /// <summary>
        /// 门窗族类型尺寸
        /// </summary>
        public SizeType Size { get; set; }
        /// <summary>
        /// 门窗族类型楼层数量信息
        /// </summary>
        public List<SymbolLevelInfo> SymbolLevelInfos { get; set; }
        /// <summary>
        /// 门窗族类型图集信息  
        /// </summary>
        public AtlasInfo AtlasInfo { get; set; }
    }

    public class SymbolLevelInfo
    {
        public SymbolLevelInfo()
        {

        }

        /// <summary>
        /// As filled by GetDoorWindowsSymbolDatas, number counts the type's instances on that level
        /// and may be zero.
        /// </summary>
        public SymbolLevelInfo(Level level, int number)
        {
            Level = level;
            Number = number;
        }

        /// <summary>
        /// 楼层
        /// </summary>
        public Level Level { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public int Number { get; set; }
    }
}

/*
 * Extension methods that sort a Revit Room into categories by its name alone. Each predicate reads
 * the name through JtRoom.GetName and returns true when the name contains any of a fixed set of
 * substrings. The tests are independent, so one room can fall into several categories. IsTubeWell
 * is the only one that combines others.
 */
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;
using System;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.FireHydrant.Util
{
  public static class IsRoomType
    {
        /// <summary>
        /// 检查房间 【房间】是否为储藏间 
        /// </summary>
        public static bool IsStoreRoom(this Autodesk.Revit.DB.Architecture.Room room)
        {
           // Contains, here and in every predicate below, is ordinal and case-sensitive, so Latin
           // codes such as QD, FJ or NJ match only in upper case, anywhere in the name.
           var name = JtRoom.GetName(room);
            if (name.Contains("储藏") || name.Contains("杂物") || name.Contains("工具间"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 检查房间是否为电信机房
        /// </summary>
        public static bool IsElectricRooms(this Autodesk.Revit.DB.Architecture.Room room)
        {
            var name = JtRoom.GetName(room);
            // A name only has to hold one of these terms somewhere, so any longer code that
            // happens to include QD or RD also matches.
            if (name.Contains("电信") || name.Contains("强电") || name.Contains("配电") || name.Contains("电表") || name.Contains("进线间") || name.Contains("弱电") || name.Contains("QD") || name.Contains("RD"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 检查房间是否为空调机房
        /// </summary>
        public static bool IsHVACRooms(this Autodesk.Revit.DB.Architecture.Room room)
        {
            var name = JtRoom.GetName(room);
            if (name.Contains("排烟") || name.Contains("送风") || name.Contains("风机房") || name.Contains("热表") || name.Contains("热力小"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 检查房间是否为室外走廊
        /// </summary>
        public static bool IsOutdoorCorridor(this Autodesk.Revit.DB.Architecture.Room baseRoom)
        {
            var name = JtRoom.GetName(baseRoom);
            // This test rests on one character, so any name with that character anywhere returns
            // true.
            if (name.Contains("廊"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 检查房间是否为电梯
        /// </summary>
        public static bool IsElevator(this Autodesk.Revit.DB.Architecture.Room room)
        {
            var name = JtRoom.GetName(room);
            // Only a name exactly equal to 楼梯间 is excluded; a name with extra text around it, such
            // as 楼梯间1, still returns true.
            if (name.Contains("梯") && !name.Equals("楼梯间"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查房间是否为管井、（电井、风井、水暖井）
        /// </summary>
        public static bool IsTubeWell(this Autodesk.Revit.DB.Architecture.Room room)
        {
            // Short-circuits in the order wind shaft, electric well, plumbing well, so the name
            // can be read up to three times.
            if (IsWindShaft(room) || IsElectricWells(room) || IsPlumbingWell(room))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 风井
        /// </summary>
        /// <returns></returns>
        public static bool IsWindShaft(this Autodesk.Revit.DB.Architecture.Room room)
        {
            var name = JtRoom.GetName(room);
            if (name.Contains("风井") || name.Contains("FJ"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 电井
        /// </summary>
        /// <returns></returns>
        public static bool IsElectricWells(this Autodesk.Revit.DB.Architecture.Room room)
        {
            var name = JtRoom.GetName(room);
            if (name.Contains("电井") || name.Contains("DJ"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 给排水井
        /// </summary>
        /// <returns></returns>
        public static bool IsPlumbingWell(this Autodesk.Revit.DB.Architecture.Room room)
        {
            var name = JtRoom.GetName(room);
            if (name.Contains("水暖井") || name.Contains("水井") || name.Contains("暖井") ||name.Contains("NJ")||name.Contains("SNJ")|| name.Contains("SJ"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 楼梯间
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsStaircase(this Autodesk.Revit.DB.Architecture.Room room)
        {
            var name = JtRoom.GetName(room);
            // Excludes names that also contain 前室. Because IsElevator tests differently, a name
            // like 楼梯间1 satisfies both predicates.
            if (name.Contains("楼梯")&&!name.Contains("前室"))
            {
                return true;
            }
            return false;
        }
    }
}

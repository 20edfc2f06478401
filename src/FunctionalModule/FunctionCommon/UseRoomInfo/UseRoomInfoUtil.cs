/*
 * Builds a summary of apartment units from a Revit document and provides two geometry helpers for
 * doors. GetRoomInfo keeps rooms whose 户型信息 and 户型ID text is non-empty and doors whose 所属户型ID text
 * is non-empty. It groups the rooms by type name and then by integer ID, and pairs each group with
 * a matching door. The door supplies the group's level and elevation. IsContraryRoom compares two
 * doors' orientations, and GetPointByTemplate moves a point a given distance along a horizontal
 * direction, which can be mirrored first.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.UseRoomInfo.pojo;
using UnitType = ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.UseRoomInfo.pojo.UnitType;
using System.Collections.Generic;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.UseRoomInfo
{
    /// <summary>
    /// 房间设置工具类
    /// </summary>
    public static class UseRoomInfoUtil
    {
        /// <summary>
        /// 获取户型信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <returns></returns>
        public static List<UnitTypeSum> GetRoomInfo(this Document Doc)
        {
            // 收集「房间」以及房间属性存在「户型信息」「户型ID」的数据
            var rooms = Doc.GetRooms().Where(x => x.GetParameters("户型信息").Count > 0 &&
                                                            x.GetParameters("户型信息").First().AsString() != "" &&
                                                            x.GetParameters("户型信息").First().AsString()!=null &&
                                                            x.GetParameters("户型ID").Count > 0 &&
                                                            x.GetParameters("户型ID").First().AsString() != "" &&
                                                            x.GetParameters("户型ID").First().AsString() != null).ToList();
            // 收集图纸里的门以及门属性存在「所属户型ID」的数据
            List<FamilyInstance> doors = new FilteredElementCollector(Doc).OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_Doors).Where(x => x.GetParameters("所属户型ID").Count > 0 &&
                                   x.GetParameters("所属户型ID").First().AsString() != "" &&
                                      x.GetParameters("所属户型ID").First().AsString() != null).Select(x=> x as FamilyInstance).ToList();

            // 预置数据
            Dictionary<string, Dictionary<int, List<Room>>> roomDic =new Dictionary<string, Dictionary<int, List<Room>>>();

            // 将含有户型属性的房间按户型种类去重并整理成字典集合
            foreach (var room in rooms)
            {
                var roomType = room.GetParameters("户型信息").First().AsString();
                if (roomType == ""|| roomType == null)
                {

                    continue;
                }
                // 户型ID must be integer text, because int.Parse throws on anything else, so one
                // such room stops the whole scan.
                int roomTypeK  = int.Parse(room.GetParameters("户型ID").First().AsString());

                // Rooms with the same type name and ID share one list: three rooms typed A with ID
                // 1 and one typed A with ID 2 give roomDic[A] = {1: three rooms, 2: one room}.
                if (roomDic.ContainsKey(roomType))
                {
                    if (roomDic[roomType].ContainsKey(roomTypeK))
                    {
                        roomDic[roomType][roomTypeK].Add(room);
                        continue;
                    }
                    List<Room> roomList = new List<Room> { room};
                    roomDic[roomType].Add(roomTypeK, roomList);
                    continue;
                    
                }
                Dictionary<int,List<Room>> roomSubDic = new Dictionary<int,List<Room>>();
                roomSubDic.Add(roomTypeK,new List<Room> { room });
                roomDic.Add(roomType, roomSubDic);
            }
            // 实例化户型总集合
            List<UnitTypeSum> unitTypeSums = new List<UnitTypeSum>();
            // 预置Id
            int id = 0;
            // 根据户型种类依次创建对应的对象，并且遍历各户型，获取户型的门洞
            foreach (KeyValuePair<string, Dictionary<int,List<Room>>> room in roomDic)
            {
                // id increases for every type name, including names dropped later for lacking
                // doors, so the returned ids can skip numbers: if type A finds no door and B does,
                // B keeps id 2.
                id++;
                var roomType = room.Key;
                var k = room.Value;
                var unitTypeSum = new UnitTypeSum();
                unitTypeSum.id = id;
                unitTypeSum.unitTypeName = roomType;
                List<UnitType> unitTypes = new List<UnitType>();    
                foreach (KeyValuePair<int, List<Room>> item in k)
                {
                    int roomTypeK = item.Key;
                    var roomList = item.Value;
                    var unitType = new UnitType();
                    unitType.id = roomTypeK;
                    // The first door whose 所属户型 text equals the type name and whose parsed 所属户型ID
                    // equals the group key is used, and any later matches are ignored.
                    foreach (FamilyInstance door in doors)
                    {
                        var doorType = door.GetParameters("所属户型").First().AsString();
                        if (doorType == "" || doorType == null)
                        {
                            continue;
                        }
                        int doorId = int.Parse(door.GetParameters("所属户型ID").First().AsString());
                        if (doorType == roomType&& doorId== roomTypeK)
                        {
                            unitType.door = door;
                            break;
                        }
                    }
                    unitType.rooms= roomList;
                    // A group with no matching door is left out, since its level and elevation
                    // come from the door.
                    if (unitType.door== null)
                    {
                        continue;
                    }
                    // Level is the door's level, and floor copies its Elevation in Revit internal
                    // units.
                    unitType.level = Doc.GetElement(unitType.door.LevelId) as Level;
                    unitType.floor = (double)unitType.level.Elevation;
                    unitTypes.Add(unitType);
                }
                // A type name whose groups all lacked doors produces no UnitTypeSum, so the
                // returned list can be empty.
                if (unitTypes.Count > 0)
                {
                    unitTypeSum.unitTypes =unitTypes;
                    unitTypeSums.Add(unitTypeSum);
                }
            }
            return unitTypeSums;

        }

        /// <summary>
        /// 判断两扇门的朝向是否不同
        /// </summary>
        /// <param name="door1"></param>
        /// <param name="door2"></param>
        /// <returns></returns>
        public static bool IsContraryRoom(this FamilyInstance door1, FamilyInstance door2)
        {
            var facer1 = door1.FacingOrientation;
            var hander1 = door1.HandOrientation;
            var facer2 = door2.FacingOrientation;
            var hander2 = door2.HandOrientation;
            // Orientations are compared by distance with a 0.01 tolerance. A door whose
            // FacingOrientation is (0,-1,0) against another's (0,1,0) gives distance 2 and returns
            // true; identical orientations return false.
            if (facer1.DistanceTo(facer2)> 0.01 || hander1.DistanceTo(hander2) > 0.01)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 根据柜体模板获取空间内的点
        /// </summary>
        /// <param name="nowDoorPoint"></param>
        /// <param name="dir"></param>
        /// <param name="lenght"></param>
        /// <returns></returns>
        public static XYZ GetPointByTemplate(this XYZ nowDoorPoint, XYZ dir, double lenght, XYZ mirrorDir = null)
        {
            XYZ newPoint = null;
            Line newLine = null;
            // With mirrorDir, the direction is taken from a dir line after Mirror with a line
            // through nowDoorPoint along mirrorDir. In either branch the Z part is stripped, so
            // the offset stays horizontal.
            if (mirrorDir != null)
            {
                var mirror = Line.CreateBound(nowDoorPoint, nowDoorPoint + mirrorDir);
                var linexx = Line.CreateBound(nowDoorPoint, nowDoorPoint + dir).Mirror(mirror);
                dir = linexx.Direction - new XYZ(0,0,linexx.Direction.Z);
                newLine = Line.CreateBound(nowDoorPoint, nowDoorPoint + dir*100);
            }
            else
            {
                // A purely vertical dir becomes a zero vector here, and Line.CreateBound rejects
                // the resulting degenerate line.
                dir = dir - new XYZ(0, 0, dir.Z);
                newLine = Line.CreateBound(nowDoorPoint, nowDoorPoint + dir * 100);
            }
            // Dividing lenght by the line length turns a distance into a normalized parameter, so
            // the result lies lenght from nowDoorPoint whatever the size of dir. For example, dir
            // (3,4,5) becomes (3,4,0), the line is 500 long, and lenght 10 gives parameter 0.02
            // and the point nowDoorPoint + (6,8,0).
            double length = lenght / newLine.Length;
            newPoint = newLine.Evaluate(length, true);
            return newPoint;
        }


    }
}

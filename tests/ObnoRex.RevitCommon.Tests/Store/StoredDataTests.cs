using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Newtonsoft.Json;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.GetWaterRoomRectangle.pojo;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.entity;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Store
{
    /// <summary>K6: project data kept in extensible storage by StoreDateInfoRepair.</summary>
    public class StoredDataTests
    {
        internal const string Model = @"{
          ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 }, { ""name"": ""2F"", ""elevation"": 3000 },
                        { ""name"": ""3F"", ""elevation"": 6000 } ],
          ""walls"": [ { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""1F"", ""width"": 200, ""height"": 3000 } ],
          ""rooms"": [ { ""name"": ""水井"", ""number"": ""1"", ""level"": ""1F"", ""point"": [1000, 1000] },
                       { ""name"": ""热表间"", ""number"": ""2"", ""level"": ""1F"", ""point"": [3000, 1000] },
                       { ""name"": ""厨房"", ""number"": ""3"", ""level"": ""1F"", ""point"": [5000, 1000] } ]
        }";

        private static XYZ P(double x, double y, double z = 0) => new XYZ(x, y, z);

        private static Curve L(double x1, double y1, double x2, double y2) => Line.CreateBound(P(x1, y1), P(x2, y2));

        /// <summary>The record's public properties and fields; elements as their ids, curves as their end points.</summary>
        internal static string Json(object record) => JsonConvert.SerializeObject(record, new RevitValueConverter());

        /// <summary>Writes the record and reads it back: the public members must be as they were before the write.</summary>
        private static void RoundTrip<T>(T record, Action<T> write, Func<T> read)
        {
            string written = Json(record);
            write(record);
            Assert.Equal(written, Json(read()));
        }

        private static List<T> ReadList<T>(Action<List<T>> read)
        {
            var list = new List<T>();
            read(list);
            return list;
        }

        [Fact]
        public void EveryRecordIsReadBackAsWrittenAndDeletedByName()
        {
            Document doc = TestModel.Open(Model).Document;
            Element wall = new FilteredElementCollector(doc).OfClass(typeof(Wall)).First();
            List<Room> rooms = new FilteredElementCollector(doc).OfClass(typeof(SpatialElement)).OfType<Room>().ToList();
            var door = new DFLoadDoorInfo("2001", "客厅", "走廊", P(1.5, 2, 0), P(0, 1, 0), P(-1, 0, 0), "90");

            RoundTrip(new List<DFLevelMsg> { new DFLevelMsg(0, "1F", "首层", 0, 3000, "http://a/1", ""),
                    new DFLevelMsg(1, "2F", "二层", 3000.5, 2900, "http://a/2", "标准层") },
                r => StoreDateInfoRepair.RevitDateSet(doc, r), () => ReadList<DFLevelMsg>(l => StoreDateInfoRepair.RevitDateGet(doc, l)));
            RoundTrip(new DFProjectInfo("项目", "地址", "P-01", "张三", "甲方", "10.5", "20.25", "0", "1.5", "2.5", "3.5", "30"),
                r => StoreDateInfoRepair.RevitDateSet(doc, r), () => Read<DFProjectInfo>(r => StoreDateInfoRepair.RevitDateGet(doc, r)));
            RoundTrip(new DFEconomicIndexInfo("12000", "2.5", "30%", "35%"),
                r => StoreDateInfoRepair.RevitDateSet(doc, r), () => Read<DFEconomicIndexInfo>(r => StoreDateInfoRepair.RevitDateGet(doc, r)));
            RoundTrip(new List<DFDwgMsg> { new DFDwgMsg("1001", "1F 平面", "http://a/1.dwg"), new DFDwgMsg("1002", "2F 平面", "http://a/2.dwg") },
                r => StoreDateInfoRepair.RevitDateSet(doc, r), () => ReadList<DFDwgMsg>(l => StoreDateInfoRepair.RevitDateGet(doc, l)));
            RoundTrip(new DFPlatInfo(new List<XYZ> { P(1.5, 2.25), P(-3, 4, 5.125) }, new ElementId(777)),
                r => StoreDateInfoRepair.RevitDateSet(doc, r), () => Read<DFPlatInfo>(r => StoreDateInfoRepair.RevitDateGet(doc, r)));
            RoundTrip(new List<DFBuildingBlockInfo> { new DFBuildingBlockInfo("1#-A", 54.5, 0.3, P(10, 20), new List<DFLoadDoorInfo> { door, door },
                    "住宅", 2, 18, 800.5, 12000.25) },
                r => StoreDateInfoRepair.RevitDateSet(doc, r[0]), () => ReadList<DFBuildingBlockInfo>(l => StoreDateInfoRepair.RevitDateGet(doc, l)));
            RoundTrip(new DFRoadInfo("Arc", 12.5, P(1, 2), P(3, 4), new List<XYZ> { P(5, 6) }, new List<XYZ> { P(7, 8) },
                    new List<XYZ> { P(9, 10) }, new List<XYZ> { P(0, 0), P(1, 1), P(2, 0) }),
                r => StoreDateInfoRepair.RevitDateSet(doc, wall.Id, r), () => Read<DFRoadInfo>(r => StoreDateInfoRepair.RevitDateGet(doc, wall.Id, r)));
            RoundTrip(new DFSingleIndexInfo("1#", "住宅", 2, 18, 800.5, 12000.25),
                r => StoreDateInfoRepair.RevitDateSet(doc, r), () => Read<DFSingleIndexInfo>(r => StoreDateInfoRepair.RevitDateGet(doc, r)));
            RoundTrip(new DFGarageInfo(120),
                r => StoreDateInfoRepair.RecitDateSet(doc, r), () => Read<DFGarageInfo>(r => StoreDateInfoRepair.RevitDateGet(doc, r)));
            RoundTrip(new List<DFUnloadInfo> { new DFUnloadInfo(1001, 2001, 3001), new DFUnloadInfo(1002, 2002, 3002) },
                r => StoreDateInfoRepair.RevitDateSet(doc, r, "卸载做法1"), () => ReadList<DFUnloadInfo>(l => StoreDateInfoRepair.RevitDateGet(doc, l, "卸载做法1")));
            RoundTrip(new DFAngleValueInfoEntity { ElementId = "1001", MemberId = "5", MemberConId = "6" },
                r => StoreDateInfoRepair.RevitDateSet(doc, wall.Id, r), () => Read<DFAngleValueInfoEntity>(r => StoreDateInfoRepair.RevitDateGet(doc, wall.Id, r)));
            RoundTrip(new List<DFTubePartitionInfo> { new DFTubePartitionInfo { ProName = "给水", SLevelId = 1, SLevelName = "1F", SElevation = 0,
                    ELevelId = 3, ELevelName = "3F", EElevation = 6000, LevelIds = new List<int> { 1, 2, 3 }, SectionName = "低区", SumMeter = 12.5,
                    LayerNumber = 3, Pressure = 0.35, TotalHight = 9, RegionHight = 6 } },
                r => StoreDateInfoRepair.RevitDateSet(doc, r), () => ReadList<DFTubePartitionInfo>(l => StoreDateInfoRepair.RevitDateGet(doc, l)));
            RoundTrip(new List<DFWarmHotRoomInfo> { new DFWarmHotRoomInfo { hotRoomId = 11, hotRoomName = "热表间 1", waterRoomId = 12,
                    waterRoomName = "水泵间", enterWallId = 13, enterWallName = "外墙", thermalDevice = "换热器" } },
                r => StoreDateInfoRepair.RevitDateSet(doc, r), () => ReadList<DFWarmHotRoomInfo>(l => StoreDateInfoRepair.RevitDateGet(doc, l)));
            RoundTrip(new List<DFWaterRoomPartitionInfo> { new DFWaterRoomPartitionInfo { waterRoomId = 21, waterRoomName = "水井", systemLevel = "低区",
                    systemLevels = new List<int> { 1, 2 }, systemHeight = 6.5, supplyMode = "市政直供", supplyInletWallId = 22,
                    supplyInletWallName = "外墙", startElevation = 0, endElevation = 6000 } },
                r => StoreDateInfoRepair.RevitDateSet(doc, r), () => ReadList<DFWaterRoomPartitionInfo>(l => StoreDateInfoRepair.RevitDateGet(doc, l)));
            RoundTrip(new List<DFWaterHouseTypeInfo> { new DFWaterHouseTypeInfo { entrance = "入口 1", houseType = "A1", waterRoomId = 21,
                    waterRoomName = "水井", waterSeparator = "分水器", indoorValve = "闸阀", installRoomName = "厨房" } },
                r => StoreDateInfoRepair.RevitDateSet(doc, r), () => ReadList<DFWaterHouseTypeInfo>(l => StoreDateInfoRepair.RevitDateGet(doc, l)));
            RoundTrip(Enumerable.Range(0, 2).Select(i => new RouteGenerationInfo(rooms[0], rooms[1], new List<Room> { rooms[0], rooms[2] },
                    new List<SystemWall>(), new List<SystemWall>())
                {
                    waterLine = L(i, 0, i, 5), hotLine = L(i + 1, 0, i + 1, 5),
                    publicRoomCurves = new List<Curve> { L(0, 0, 10, 0), L(10, 0, 10, 10) },
                    routeGenerationResultInfos = new List<RouteGenerationResultInfo>
                    {
                        new RouteGenerationResultInfo(P(2, 3, 0.5), "给水", Enumerable.Range(0, 11).Select(k => L(k, 0, k + 1, 0)).ToList())
                        { routeCurves = new List<Curve> { L(0, 1, 0, 2) } },
                    },
                }).ToList(),
                r => StoreDateInfoRepair.RevitDateSet(doc, r), () => ReadList<RouteGenerationInfo>(l => StoreDateInfoRepair.RevitDateGet(doc, l)));

            StoreDateInfoRepair.RevitDateDelete(doc);
            StoreDateInfoRepair.RevitDateDelete(doc, "DFGarageInfo");
            Assert.Empty(ReadList<RouteGenerationInfo>(l => StoreDateInfoRepair.RevitDateGet(doc, l)));
            Assert.Equal(0, Read<DFGarageInfo>(r => StoreDateInfoRepair.RevitDateGet(doc, r)).ParkingSpaceNumber);
            Assert.Equal(2, ReadList<DFLevelMsg>(l => StoreDateInfoRepair.RevitDateGet(doc, l)).Count);
        }

        [Fact]
        public void NothingStoredLeavesTheCallersRecords()
        {
            Document other = TestModel.Open(Model).Document;
            StoreDateInfoRepair.RevitDateSet(other, new DFBuildingBlockInfo("9#", 1, 0, P(0, 0), new List<DFLoadDoorInfo>(), "住宅", 0, 1, 0, 1));
            Document doc = TestModel.Open(Model).Document;
            Element wall = new FilteredElementCollector(doc).OfClass(typeof(Wall)).First();

            // Schemas made for another document are known, but nothing is stored on this one.
            Assert.Empty(ReadList<DFBuildingBlockInfo>(l => StoreDateInfoRepair.RevitDateGet(doc, l)));
            Assert.Empty(ReadList<DFLevelMsg>(l => StoreDateInfoRepair.RevitDateGet(doc, l)));
            var plat = new DFPlatInfo(new List<XYZ> { P(1, 1) }, new ElementId(5));
            StoreDateInfoRepair.RevitDateGet(doc, plat);
            Assert.Equal(5, plat.PlatId.IntegerValue);
            Assert.Single(plat.Points);
            var road = new DFRoadInfo { CurveType = "Line" };
            StoreDateInfoRepair.RevitDateGet(doc, wall.Id, road);
            Assert.Null(road.CurveTessellate);
        }

        [Fact]
        public void NullAndEmptyMembersAreReadBackAsWritten()
        {
            Document doc = TestModel.Open(Model).Document;
            Element wall = new FilteredElementCollector(doc).OfClass(typeof(Wall)).First();

            RoundTrip(new DFAngleValueInfoEntity { ElementId = "1001" },
                r => StoreDateInfoRepair.RevitDateSet(doc, wall.Id, r), () => Read<DFAngleValueInfoEntity>(r => StoreDateInfoRepair.RevitDateGet(doc, wall.Id, r)));
        }

        [Fact]
        public void WritesReplaceJoinTheOpenTransactionAndSplitLongLists()
        {
            Document doc = TestModel.Open(Model).Document;
            StoreDateInfoRepair.RevitDateSet(doc, new List<DFLevelMsg> { new DFLevelMsg { LevelName = "1F" }, new DFLevelMsg { LevelName = "2F" } });
            StoreDateInfoRepair.RevitDateSet(doc, new List<DFLevelMsg> { new DFLevelMsg { LevelName = "3F" } });
            Assert.Equal(new[] { "3F" }, ReadList<DFLevelMsg>(l => StoreDateInfoRepair.RevitDateGet(doc, l)).Select(m => m.LevelName));

            StoreDateInfoRepair.RecitDateSet(doc, new DFGarageInfo(120));
            using (var transaction = new Transaction(doc, "车位"))
            {
                transaction.Start();
                StoreDateInfoRepair.RecitDateSet(doc, new DFGarageInfo(5));
                transaction.RollBack();
            }
            Assert.Equal(120, Read<DFGarageInfo>(r => StoreDateInfoRepair.RevitDateGet(doc, r)).ParkingSpaceNumber);

            // 600 points go in chunks of 250 and come back in order.
            RoundTrip(new DFPlatInfo(Enumerable.Range(0, 600).Select(i => P(i, -i, 0.5)).ToList(), new ElementId(9)),
                r => StoreDateInfoRepair.RevitDateSet(doc, r), () => Read<DFPlatInfo>(r => StoreDateInfoRepair.RevitDateGet(doc, r)));

            // Each building has an entity of its own; deleting one by its name leaves the other.
            foreach (string name in new[] { "1#", "2#" })
            {
                StoreDateInfoRepair.RevitDateSet(doc, new DFBuildingBlockInfo(name, 1, 0, P(0, 0), new List<DFLoadDoorInfo>(), "住宅", 0, 1, 0, 1));
            }
            StoreDateInfoRepair.RevitDateDelete(doc, "楼座1");
            Assert.Equal(new[] { "2#" }, ReadList<DFBuildingBlockInfo>(l => StoreDateInfoRepair.RevitDateGet(doc, l)).Select(b => b.BuildingName));
        }

        private static T Read<T>(Action<T> read) where T : new()
        {
            var record = new T();
            read(record);
            return record;
        }

        /// <summary>Elements by id, curves by their end points: what the stored records keep of them.</summary>
        private sealed class RevitValueConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Element).IsAssignableFrom(objectType) || typeof(Curve).IsAssignableFrom(objectType);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteValue(value is Element element ? element.Id.ToString() : ((Curve)value).GetEndPoint(0) + "-" + ((Curve)value).GetEndPoint(1));
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}

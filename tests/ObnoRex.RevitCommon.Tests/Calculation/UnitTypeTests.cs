using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.UseRoomInfo;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.UseRoomInfo.pojo;
using UnitType = ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.UseRoomInfo.pojo.UnitType;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Calculation
{
    /// <summary>F10: apartment types with their rooms and entrance doors, read from the rooms' and doors' parameters.</summary>
    public class UnitTypeTests
    {
        /// <summary>
        /// On 1F a 12 m × 6 m block of two A1 apartments (户型ID 1 west, 2 east), each a 客厅 and a 卧室 split by a wall
        /// at y = 3 m, with an entrance door in the south wall and an inner door; on 2F one B2 apartment (户型ID 1) of
        /// one room with its entrance door, and a 楼梯间 that belongs to no apartment. Doors carry 所属户型/所属户型ID,
        /// empty on the inner doors.
        /// </summary>
        private const string Model = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 }, { ""name"": ""2F"", ""elevation"": 3000 } ],
  ""views"": [ { ""name"": ""1F"", ""level"": ""1F"" }, { ""name"": ""2F"", ""level"": ""2F"" } ],
  ""walls"": [
    { ""start"": [0, 0], ""end"": [12000, 0], ""level"": ""1F"" },
    { ""start"": [12000, 0], ""end"": [12000, 6000], ""level"": ""1F"" },
    { ""start"": [12000, 6000], ""end"": [0, 6000], ""level"": ""1F"" },
    { ""start"": [0, 6000], ""end"": [0, 0], ""level"": ""1F"" },
    { ""start"": [6000, 0], ""end"": [6000, 6000], ""level"": ""1F"" },
    { ""start"": [0, 3000], ""end"": [6000, 3000], ""level"": ""1F"", ""width"": 100 },
    { ""start"": [6000, 3000], ""end"": [12000, 3000], ""level"": ""1F"", ""width"": 100 },
    { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""2F"" },
    { ""start"": [6000, 0], ""end"": [6000, 6000], ""level"": ""2F"" },
    { ""start"": [6000, 6000], ""end"": [0, 6000], ""level"": ""2F"" },
    { ""start"": [0, 6000], ""end"": [0, 0], ""level"": ""2F"" },
    { ""start"": [0, 4000], ""end"": [6000, 4000], ""level"": ""2F"" } ],
  ""rooms"": [
    { ""name"": ""客厅"", ""number"": ""101"", ""level"": ""1F"", ""point"": [3000, 1500], ""parameters"": { ""户型信息"": ""A1"", ""户型ID"": ""1"" } },
    { ""name"": ""卧室"", ""number"": ""102"", ""level"": ""1F"", ""point"": [3000, 4500], ""parameters"": { ""户型信息"": ""A1"", ""户型ID"": ""1"" } },
    { ""name"": ""客厅"", ""number"": ""103"", ""level"": ""1F"", ""point"": [9000, 1500], ""parameters"": { ""户型信息"": ""A1"", ""户型ID"": ""2"" } },
    { ""name"": ""卧室"", ""number"": ""104"", ""level"": ""1F"", ""point"": [9000, 4500], ""parameters"": { ""户型信息"": ""A1"", ""户型ID"": ""2"" } },
    { ""name"": ""客厅"", ""number"": ""201"", ""level"": ""2F"", ""point"": [3000, 2000], ""parameters"": { ""户型信息"": ""B2"", ""户型ID"": ""1"" } },
    { ""name"": ""楼梯间"", ""number"": ""202"", ""level"": ""2F"", ""point"": [3000, 5000], ""parameters"": { ""户型信息"": """", ""户型ID"": """" } } ],
  ""doors"": [
    { ""family"": ""单扇平开门"", ""type"": ""M1021"", ""wall"": 0, ""point"": [1500, 0], ""parameters"": { ""所属户型"": ""A1"", ""所属户型ID"": ""1"" } },
    { ""family"": ""单扇平开门"", ""type"": ""M1021"", ""wall"": 0, ""point"": [7500, 0], ""parameters"": { ""所属户型"": ""A1"", ""所属户型ID"": ""2"" } },
    { ""family"": ""单扇平开门"", ""type"": ""M0821"", ""wall"": 5, ""point"": [3000, 3000], ""parameters"": { ""所属户型"": """", ""所属户型ID"": """" } },
    { ""family"": ""单扇平开门"", ""type"": ""M0821"", ""wall"": 6, ""point"": [9000, 3000], ""parameters"": { ""所属户型"": """", ""所属户型ID"": """" } },
    { ""family"": ""单扇平开门"", ""type"": ""M1021"", ""wall"": 7, ""point"": [3000, 0], ""parameters"": { ""所属户型"": ""B2"", ""所属户型ID"": ""1"" } } ]
}";

        private static List<FamilyInstance> Doors(Document doc) =>
            new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Doors).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();

        private static string Describe(UnitType unit) =>
            unit.id + ":" + string.Join(",", unit.rooms.Select(r => r.Name)) + "@" + unit.level.Name;

        [Fact]
        public void ApartmentTypesWithTheirRoomsAndEntranceDoors()
        {
            Document doc = TestModel.Open(Model).Document;
            List<FamilyInstance> doors = Doors(doc);

            List<UnitTypeSum> types = doc.GetRoomInfo();

            // Types numbered in the order of their first room, apartments by 户型ID with their rooms and entrance door,
            // on the door's level; the stair room belongs to none.
            Assert.Equal(new[] { "1 A1", "2 B2" }, types.Select(t => t.id + " " + t.unitTypeName));
            UnitType[] a1 = types[0].unitTypes.ToArray();
            Assert.Equal(new[] { "1:客厅 101,卧室 102@1F", "2:客厅 103,卧室 104@1F" }, a1.Select(Describe));
            Assert.Equal(new[] { doors[0].Id, doors[1].Id }, a1.Select(u => u.door.Id));
            UnitType b2 = types[1].unitTypes.Single();
            Assert.Equal("1:客厅 201@2F", Describe(b2));
            Assert.Equal(doors[4].Id, b2.door.Id);
            Assert.Equal(3000 / 304.8, b2.floor, 9);
        }

        [Fact]
        public void ApartmentsWithoutAnEntranceDoorAreLeftOut()
        {
            Document doc = TestModel.Open(Model).Document;
            List<FamilyInstance> doors = Doors(doc);
            Room stairs = new FilteredElementCollector(doc).OfClass(typeof(SpatialElement)).Cast<Room>().Last();
            using (var transaction = new Transaction(doc, "户型"))
            {
                transaction.Start();
                // A1's apartment 2 loses its entrance (the door names no type); the west inner door joins apartment 1
                // after its entrance; B2's door and the stair room become apartment 1 of type C3.
                doors[1].LookupParameter("所属户型").Set("");
                doors[2].LookupParameter("所属户型").Set("A1");
                doors[2].LookupParameter("所属户型ID").Set("1");
                doors[4].LookupParameter("所属户型").Set("C3");
                stairs.LookupParameter("户型信息").Set("C3");
                stairs.LookupParameter("户型ID").Set("1");
                transaction.Commit();
            }

            List<UnitTypeSum> types = doc.GetRoomInfo();

            // B2 has no door left, so it is dropped with its number; of A1 only apartment 1 stays, its first door.
            Assert.Equal(new[] { "1 A1", "3 C3" }, types.Select(t => t.id + " " + t.unitTypeName));
            Assert.Equal("1:客厅 101,卧室 102@1F", Describe(types[0].unitTypes.Single()));
            Assert.Equal(doors[0].Id, types[0].unitTypes.Single().door.Id);
            Assert.Equal("1:楼梯间 202@2F", Describe(types[1].unitTypes.Single()));
            Assert.Equal(doors[4].Id, types[1].unitTypes.Single().door.Id);
        }
    }
}

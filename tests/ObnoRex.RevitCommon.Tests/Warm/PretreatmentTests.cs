using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Pretreatment.entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Pretreatment.util;
using ObnoRex.RevitCommon.Tests.Draw;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Warm
{
    /// <summary>H5: the check of what automatic design needs from the architect's model.</summary>
    public class PretreatmentTests
    {
        /// <summary>
        /// All that HVAC design needs: a kitchen with the four room parameters, a shaft 水井, a heat-meter room 热表间,
        /// a door with the three door parameters, the level 机房层 and a gas stove 燃气灶 (the stored data is added by the test).
        /// </summary>
        private const string Complete = @"{
  levels: [{name: '1F', elevation: 0}, {name: '机房层', elevation: 30000}],
  views: [{name: '1F', level: '1F'}],
  walls: [{start: [0, 0], end: [6000, 0], level: '1F'}],
  rooms: [{name: '厨房', level: '1F', point: [1000, 1000], parameters: {单元信息: '1单元', 单元ID: '1', 户型信息: 'A1', 户型ID: '1'}},
          {name: '水井', level: '1F', point: [3000, 1000]}, {name: '热表间', level: '1F', point: [5000, 1000]}],
  doors: [{family: '单扇平开门', type: 'M0921', wall: 0, point: [2000, 0], parameters: {户型门: true, 所属户型: 'A1', 所属户型ID: '1'}}],
  instances: [{category: 'OST_Furniture', family: '燃气灶', type: '双眼', point: [1000, 500], level: '1F'}]
}";

        private static string Check(Document doc, InstallationProfessional professional)
        {
            string result = null;
            string printed = DrawModel.Printed(() => result = FullProfessionalPretreatment.CheckMissingInfo(doc, professional));
            Assert.Contains(result.TrimEnd(), printed);
            return result;
        }

        /// <summary>The standard floors, the heat transfer coefficients and a heat-meter room's shaft, as their forms store them.</summary>
        private static void StoreDesignData(Document doc)
        {
            StoreDateInfoRepair.RevitDateSet(doc, new List<DFLevelMsg> { new DFLevelMsg(1, "1F", "标准层", 0, 3000, "", "") });
            StoreDateInfoRepair.RecitDateSet(doc, new List<DFHeatTransferCoefficient> { new DFHeatTransferCoefficient("外墙", "0.45") });
            StoreDateInfoRepair.RevitDateSet(doc, new List<DFWarmHotRoomInfo>
            {
                new DFWarmHotRoomInfo { hotRoomId = 1, hotRoomName = "热表间", waterRoomId = 2, waterRoomName = "水井", enterWallId = 3, enterWallName = "外墙", thermalDevice = "" },
            });
        }

        [Fact]
        public void TheApartmentLacksEightThingsForHvacDesign()
        {
            Document doc = TestModel.OpenExample().Document;

            string result = Check(doc, InstallationProfessional.HVAC);

            Assert.Equal(new[]
            {
                "1、请在项目参数中给房间设置\"单元ID\"参数,不设置会影响暖通专业自动设计!",
                "2、标准层建筑未提供需要设置!",
                "3、请设置屋顶层或者屋面层或者机房层所在标高",
                "4、请设置暖井|水井|水暖井|SJ|SN",
                "5、请在厨房中放好灶台!",
                "6、请设置叫\"热表间\"|\"热力间\"|\"热力小室\"|热力小间\"|\"热力室\"的功能区!",
                "7、传热系数需要手动设置!",
                "8、热表间供应管井信息需要设置!",
            }, result.TrimEnd().Split('\n').Select(l => l.TrimEnd('\r')));
        }

        [Fact]
        public void ACompleteModelPassesAndEachDisciplineAsksOnlyForWhatItNeeds()
        {
            Document doc = TestModel.Open(Complete).Document;
            StoreDesignData(doc);
            string hvac = Check(doc, InstallationProfessional.HVAC);
            Assert.StartsWith("暖通专业不漏缺信息!", hvac);
            Assert.Contains("8、标准层进行了设置", hvac);

            // Water needs no stove, heat-meter room or HVAC data; it still needs a shaft.
            doc = TestModel.Open(Complete.Replace("'水井'", "'储藏'").Replace("燃气灶", "柜子").Replace("热表间", "储物间")).Document;
            StoreDateInfoRepair.RevitDateSet(doc, new List<DFLevelMsg> { new DFLevelMsg(1, "1F", "标准层", 0, 3000, "", "") });
            Assert.Equal("1、请设置暖井|水井|水暖井|SJ|SN", Check(doc, InstallationProfessional.WATER).TrimEnd());

            // Electric needs furniture instead (its message carries no number); the stove counts as none here.
            doc = TestModel.Open(Complete.Replace("OST_Furniture", "OST_GenericModel")).Document;
            StoreDesignData(doc);
            Assert.Equal("模型中不包含家具信息,请放置家具!", Check(doc, InstallationProfessional.ELECTRICITY).TrimEnd());
            doc = TestModel.Open(Complete).Document;
            StoreDesignData(doc);
            Assert.EndsWith("5、设置了屋顶层或者屋面层或者机房层所在标高" + System.Environment.NewLine + "家具也进行了放置", Check(doc, InstallationProfessional.ELECTRICITY));

            // Without doors the door checks are skipped; a room whose parameter is empty does not count.
            doc = TestModel.Open(Complete.Replace("户型ID: '1'", "户型ID: ''").Replace("doors:", "doors0:")).Document;
            StoreDesignData(doc);
            Assert.Equal("1、请在项目参数中给房间设置\"户型ID\"参数,不设置会影响暖通专业自动设计!", Check(doc, InstallationProfessional.HVAC).TrimEnd());
        }
    }
}

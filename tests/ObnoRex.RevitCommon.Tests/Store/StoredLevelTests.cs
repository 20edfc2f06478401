using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Store
{
    /// <summary>X5 (stored part): the model's levels grouped by the level records kept in the project.</summary>
    public class StoredLevelTests
    {
        [Fact]
        public void LevelsAreGroupedByTheirStoredMarker()
        {
            Document doc = TestModel.Open(StoredDataTests.Model).Document;
            Assert.Empty(JtLevel.GetEntityLevels(doc));

            // Stored out of height order; 2F and 3F share a marker, 1F has none.
            StoreDateInfoRepair.RevitDateSet(doc, new List<DFLevelMsg>
            {
                new DFLevelMsg(3, "3F", "", 6000, 3000, "", "标准层"),
                new DFLevelMsg(1, "1F", "", 0, 3000, "", ""),
                new DFLevelMsg(2, "2F", "", 3000, 3000, "", "标准层"),
            });

            Dictionary<string, List<Level>> groups = JtLevel.GetEntityLevels(doc);
            Assert.Equal(new[] { "1F: 1F", "2F: 2F 3F" }, groups.Select(g => g.Key + ": " + string.Join(" ", g.Value.Select(l => l.Name))));
        }
    }
}

using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Util;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Warm
{
    /// <summary>
    /// H4: a reducing duct tee at (1000, 1000, 3000) mm, its run along X (200 mm at the west end, 400 mm at the east
    /// end) and its 200 mm branch north, with a cap joined to each of its three ends.
    /// </summary>
    public class TeeFlipTests
    {
        private const double Mm = 1 / 304.8;

        private const string Model = @"{
  levels: [{name: '1F', elevation: 0}],
  views: [{name: '1F', level: '1F'}],
  symbols: [{category: 'OST_DuctFitting', family: '矩形T形三通', type: '标准', connectors: [
              {point: [-300, 0, 0], direction: [-1, 0, 0], diameter: 200}, {point: [300, 0, 0], direction: [1, 0, 0], diameter: 400},
              {point: [0, 250, 0], direction: [0, 1, 0], diameter: 200}]},
            {category: 'OST_DuctFitting', family: '风管堵头', type: '标准', connectors: [{point: [0, 0, 0], direction: [1, 0, 0], diameter: 200}]}],
  instances: [{category: 'OST_DuctFitting', family: '矩形T形三通', type: '标准', point: [1000, 1000, 3000], level: '1F'},
              {category: 'OST_DuctFitting', family: '风管堵头', type: '标准', point: [700, 1000, 3000], level: '1F', rotation: 180},
              {category: 'OST_DuctFitting', family: '风管堵头', type: '标准', point: [1300, 1000, 3000], level: '1F'},
              {category: 'OST_DuctFitting', family: '风管堵头', type: '标准', point: [1000, 1250, 3000], level: '1F', rotation: 90}]
}";

        private static XYZ At(double x, double y, double z) => new XYZ(x * Mm, y * Mm, z * Mm);

        private static void Flip(UIDocument uiDoc, params ElementId[] picked)
        {
            uiDoc.Selection.QueueElements(picked);
            new FittingAdjustUtil(new ExternalCommandData { Application = new UIApplication(uiDoc.Document.Application) { ActiveUIDocument = uiDoc } }).Start();
        }

        /// <summary>The tee's connector of the radius (mm): where it is and the element joined to it.</summary>
        private static (XYZ, ElementId) End(FamilyInstance tee, double radiusMm, XYZ near = null)
        {
            Connector end = tee.MEPModel.ConnectorManager.Connectors.Cast<Connector>().Where(c => System.Math.Abs(c.Radius / Mm - radiusMm) < 1e-6)
                .OrderBy(c => near == null ? 0 : c.Origin.DistanceTo(near)).First();
            return (end.Origin, end.AllRefs.Cast<Connector>().Select(c => c.Owner.Id).Single());
        }

        [Fact]
        public void TheTeeTurnsOverSoItsRunEndsSwapAndEachCapIsJoinedAgain()
        {
            UIDocument uiDoc = TestModel.Open(Model);
            var instances = uiDoc.Document.Elements.OfType<FamilyInstance>().ToList();
            FamilyInstance tee = instances[0];

            Flip(uiDoc, tee.Id);

            (XYZ wide, ElementId wideJoined) = End(tee, 200);
            Assert.True(wide.IsAlmostEqualTo(At(700, 1000, 3000), 1e-5), wide.ToString());
            Assert.Equal(instances[1].Id, wideJoined);
            (XYZ east, ElementId eastJoined) = End(tee, 100, At(1300, 1000, 3000));
            Assert.True(east.IsAlmostEqualTo(At(1300, 1000, 3000), 1e-5));
            Assert.Equal(instances[2].Id, eastJoined);
            (XYZ branch, ElementId branchJoined) = End(tee, 100, At(1000, 1250, 3000));
            Assert.True(branch.IsAlmostEqualTo(At(1000, 1250, 3000), 1e-5));
            Assert.Equal(instances[3].Id, branchJoined);
        }

        [Fact]
        public void AnUprightTeeTurnsItsBranchAroundAndOnlyThreeWayDuctFittingsCanBePicked()
        {
            // The same tee stood up: its run along Z (200 mm below, 400 mm above), its branch still north.
            UIDocument uiDoc = TestModel.Open(Model.Replace("[-300, 0, 0], direction: [-1, 0, 0]", "[0, 0, -300], direction: [0, 0, -1]")
                .Replace("[300, 0, 0], direction: [1, 0, 0]", "[0, 0, 300], direction: [0, 0, 1]")
                .Replace("[700, 1000, 3000]", "[1000, 1000, 2700]").Replace("[1300, 1000, 3000]", "[1000, 1000, 3300]"));
            var instances = uiDoc.Document.Elements.OfType<FamilyInstance>().ToList();
            FamilyInstance tee = instances[0];
            Assert.Equal(3, tee.MEPModel.ConnectorManager.Connectors.Cast<Connector>().Count(c => c.IsConnected));

            // A cap is not a tee: the pick finds nothing and nothing changes.
            Flip(uiDoc, instances[1].Id);
            Assert.True(End(tee, 200).Item1.IsAlmostEqualTo(At(1000, 1000, 3300), 1e-5));

            Flip(uiDoc, tee.Id);
            Assert.True(End(tee, 200).Item1.IsAlmostEqualTo(At(1000, 1000, 2700), 1e-5));
            Assert.Equal(instances[1].Id, End(tee, 200).Item2);
            (XYZ branch, ElementId branchJoined) = End(tee, 100, At(1000, 750, 3000));
            Assert.True(branch.IsAlmostEqualTo(At(1000, 750, 3000), 1e-5), branch.ToString());
            // The cap stays where it was; it is joined again to the nearest free end, the branch now south.
            Assert.Equal(instances[3].Id, branchJoined);
        }
    }
}

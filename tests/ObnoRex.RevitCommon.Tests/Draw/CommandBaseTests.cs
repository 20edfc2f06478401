using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.Command;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.FireCoverage.Core;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.NearestRoute.Core;
using Xunit;
using OperationCanceledException = Autodesk.Revit.Exceptions.OperationCanceledException;

namespace ObnoRex.RevitCommon.Tests.Draw
{
    /// <summary>K1: the command base runs the work only on an open document.</summary>
    [Collection("Draw console")]
    public class CommandBaseTests
    {
        private static object BaseField(string name) =>
            typeof(YjBaseCommand).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        [Fact]
        public void WithoutADocumentTheCommandAsksForOneAndIsCancelled()
        {
            foreach (var data in new[] { new ExternalCommandData(), new ExternalCommandData { Application = new UIApplication(new Application()) } })
            {
                string message = string.Empty;
                Result result = Result.Succeeded;
                string printed = DrawModel.Printed(() => result = new NearPath().Execute(data, ref message, new ElementSet()));
                Assert.Equal(Result.Cancelled, result);
                Assert.Contains("[青禾提示] 请打开文档！", printed);
            }
        }

        [Fact]
        public void WithAModelTheWorkRunsOnItAndEscAtTheFirstPickLeavesTheCommand()
        {
            UIDocument uiDoc = TestModel.OpenExample();
            Document doc = uiDoc.Document;
            var data = new ExternalCommandData { Application = new UIApplication(doc.Application) { ActiveUIDocument = uiDoc } };
            int count = doc.Elements.Count;

            // No point is queued: the hydrant command's first pick is cancelled, and the command does not catch it.
            string message = string.Empty;
            Assert.Throws<OperationCanceledException>(() => new FireHydrantLayout().Execute(data, ref message, new ElementSet()));
            Assert.Same(doc, BaseField("Doc"));
            Assert.Same(uiDoc, BaseField("UIDoc"));
            Assert.Same(data.Application, BaseField("UIApp"));
            Assert.Equal(count, doc.Elements.Count);
            Assert.False(doc.IsModifiable);
        }
    }
}

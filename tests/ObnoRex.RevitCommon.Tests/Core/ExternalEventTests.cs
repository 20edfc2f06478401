using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Core
{
    /// <summary>K2: an external event runs its handler when the host is idle, then the callbacks.</summary>
    public class ExternalEventTests
    {
        [Fact]
        public void TriggeredHandlerRunsWhenTheHostRunsPendingEvents()
        {
            var app = new UIApplication(new Application());
            var handler = new ExternalEventCommon();
            var calls = new List<string>();
            handler.ExecutedDelegate += () => calls.Add("first");
            handler.ExecutedDelegate += () => calls.Add("second");

            handler.TriggerExecute();
            Assert.Empty(calls);
            ExternalEvent.ExecutePending(app);
            Assert.Equal(new[] { "first", "second" }, calls);
            Assert.Same(app, handler.UiApp);

            handler.ClearExecutedDelegate();
            handler.TriggerExecute();
            ExternalEvent.ExecutePending(app);
            Assert.Equal(2, calls.Count);
        }
    }
}

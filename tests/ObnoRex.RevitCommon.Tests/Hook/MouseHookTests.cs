using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.Hook;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Hook
{
    /// <summary>
    /// K9: the double-click element monitor. Installing the hook is Win32, so the monitor is registered with a hook
    /// that is not installed, and its hook procedure is handed synthetic messages as Windows would.
    /// </summary>
    public class MouseHookTests
    {
        private const string Model = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F 平面"", ""level"": ""1F"" } ],
  ""walls"": [ { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""1F"" }, { ""start"": [0, 0], ""end"": [0, 6000], ""level"": ""1F"" } ]
}";

        /// <summary>MOUSEHOOKSTRUCTEX, as Windows lays it out.</summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MouseHookStructEx
        {
            public int X;
            public int Y;
            public IntPtr Window;
            public uint HitTestCode;
            public IntPtr ExtraInfo;
            public int MouseData;
        }

        /// <summary>A mouse hook never installed, whose hook procedure the test calls.</summary>
        private sealed class UninstalledMouseHook : MouseHook
        {
            public int Send(MouseMessage message, int x = 0, int y = 0)
            {
                IntPtr lParam = Win32.Pointer(new MouseHookStructEx { X = x, Y = y });
                try
                {
                    return HookProc(0, (IntPtr)(int)message, lParam);
                }
                finally
                {
                    Marshal.FreeHGlobal(lParam);
                }
            }
        }

        /// <summary>
        /// ElementMonitor.Register without the Win32 part: the monitor is made as its constructor makes it (the UI
        /// application, the hook with its double-click handler), minus installing the hook.
        /// </summary>
        private static UninstalledMouseHook Register(UIApplication app)
        {
            const BindingFlags own = BindingFlags.Instance | BindingFlags.NonPublic;
            var monitor = (ElementMonitor)FormatterServices.GetUninitializedObject(typeof(ElementMonitor));
            var hook = new UninstalledMouseHook();
            typeof(ElementMonitor).GetField("m_UIApplication", own).SetValue(monitor, app);
            typeof(ElementMonitor).GetField("m_MouseHook", own).SetValue(monitor, hook);
            EventInfo doubleClick = typeof(MouseHookBase).GetEvent("MouseDoubleClick");
            doubleClick.AddEventHandler(hook, Delegate.CreateDelegate(doubleClick.EventHandlerType, monitor,
                typeof(ElementMonitor).GetMethod("OnMouseDoubleClick", own)));
            typeof(ElementMonitor).GetProperty(nameof(ElementMonitor.Instance)).SetValue(null, monitor);
            return hook;
        }

        private static void Unregister()
        {
            typeof(ElementMonitor).GetProperty(nameof(ElementMonitor.Instance)).SetValue(null, null);
        }

        private static UIApplication OpenModel()
        {
            UIDocument uiDoc = TestModel.Open(Model);
            return new UIApplication(uiDoc.Document.Application) { ActiveUIDocument = uiDoc };
        }

        [Fact]
        public void TheCommandLetsADoubleClickOnNothingGoOn()
        {
            if (!Win32.Missing)
            {
                return;
            }
            UIApplication app = OpenModel();
            UninstalledMouseHook hook = Register(app);
            try
            {
                string message = string.Empty;
                IExternalCommand command = new MouseHookTest();
                Assert.Equal(Result.Succeeded, command.Execute(new ExternalCommandData { Application = app }, ref message, new ElementSet()));
                var seen = new List<DoubleClickElementEventArgs>();
                ElementMonitor.Instance.DoubleClickElement += (sender, e) => { seen.Add(e); return 0; };

                // Nothing is selected: the command's handler answers 0 and the click goes on to the next hook.
                Assert.Equal("CallNextHookEx", Win32.Reached(() => hook.Send(MouseMessage.WM_LBUTTONDBLCLK, 300, 200)));
                Assert.Null(seen.Single().Element);
            }
            finally
            {
                Unregister();
            }
        }

        [Fact]
        public void ALeftDoubleClickCarriesTheOneSelectedElement()
        {
            if (!Win32.Missing)
            {
                return;
            }
            UIApplication app = OpenModel();
            UninstalledMouseHook hook = Register(app);
            try
            {
                List<ElementId> walls = app.ActiveUIDocument.Document.Elements.OfType<Wall>().Select(w => w.Id).ToList();
                var seen = new List<Element>();
                ElementMonitor.Instance.DoubleClickElement += (sender, e) => { seen.Add(e.Element); return e.Element == null ? 0 : 5; };

                app.ActiveUIDocument.Selection.SetElementIds(walls.Take(1).ToList());
                Assert.Equal(5, hook.Send(MouseMessage.WM_LBUTTONDBLCLK));
                Assert.Equal("CallNextHookEx", Win32.Reached(() => hook.Send(MouseMessage.WM_RBUTTONDBLCLK)));
                app.ActiveUIDocument.Selection.SetElementIds(walls);
                Assert.Equal("CallNextHookEx", Win32.Reached(() => hook.Send(MouseMessage.WM_LBUTTONDBLCLK)));
                app.ActiveUIDocument = null;
                Assert.Equal("CallNextHookEx", Win32.Reached(() => hook.Send(MouseMessage.WM_LBUTTONDBLCLK)));

                Assert.Equal(new ElementId[] { walls[0], null, null }, seen.Select(e => e?.Id));
            }
            finally
            {
                Unregister();
            }
        }
    }
}

using System;
using Autodesk.Windows;
using ObnoRex.RevitCommon.Hook.ShortKey;
using UIFramework;
using UIFrameworkServices;
using Xunit;
using RevitButton = Autodesk.Revit.UI.RibbonButton;

namespace ObnoRex.RevitCommon.Tests.Hook
{
    /// <summary>K10: a keyboard shortcut for a ribbon button.</summary>
    public class ShortcutTests
    {
        /// <summary>The host's ribbon: the tabs 建筑 and 附加模块 (active), the latter with the panel 工具 holding the item.</summary>
        private static RibbonControl BuildRibbon(params RibbonItem[] items)
        {
            var tools = new RibbonPanelSource { Id = "工具" };
            tools.Items.AddRange(items);
            var addIns = new RibbonTab { Id = "附加模块" };
            addIns.Panels.Add(new RibbonPanel { Source = tools });
            var ribbon = new RibbonControl();
            ribbon.Tabs.Add(new RibbonTab { Id = "建筑" });
            ribbon.Tabs.Add(addIns);
            ribbon.ActiveTab = addIns;
            ComponentManager.Ribbon = ribbon;
            return ribbon;
        }

        [Fact]
        public void AButtonGetsItsShortcutUnderACommandIdItKeeps()
        {
            var item = new RibbonItem { Id = "ObnoRex_复制", Text = "复制构件" };
            BuildRibbon(item);

            Assert.True(new RevitButton(item).SetShortCut("CC"));
            string commandId = ControlHelper.GetCommandId(item);
            Assert.True(Guid.TryParse(commandId, out _));
            ShortcutItem shortcut = KeyboardShortcutService.Shortcuts[commandId];
            Assert.Equal("复制构件|CC|附加模块>工具|ST_REVIT_KEYBOARD",
                string.Join("|", shortcut.CommandName, shortcut.Shortcuts, shortcut.Paths, shortcut.ShortcutType));
            Assert.True(new RevitButton(item).SetShortCut("CX"));
            Assert.Equal(commandId, ControlHelper.GetCommandId(item));
            Assert.Equal("CX", KeyboardShortcutService.Shortcuts[commandId].Shortcuts);
        }

        [Fact]
        public void OnlyAnItemOfTheShownTabWithAKeyGetsAShortcut()
        {
            var bound = new RibbonItem { Id = "ObnoRex_墙", Text = "墙" };
            ControlHelper.SetCommandId(bound, "ID_OBJECTS_WALL");
            var hidden = new RibbonItem { Id = "ObnoRex_隐藏", Text = "隐藏" };
            var other = new RibbonPanelSource { Id = "其他" };
            other.Items.Add(hidden);
            BuildRibbon(bound).Tabs[0].Panels.Add(new RibbonPanel { Source = other });

            Assert.True(bound.SetShortCut("WA"));
            Assert.Equal("WA", KeyboardShortcutService.Shortcuts["ID_OBJECTS_WALL"].Shortcuts);
            Assert.False(hidden.SetShortCut("HH"));
            Assert.Null(ControlHelper.GetCommandId(hidden));
            Assert.False(bound.SetShortCut(""));
            Assert.False(new RevitButton(null).SetShortCut("WA"));
            Assert.False(((RevitButton)null).SetShortCut("WA"));
        }
    }
}

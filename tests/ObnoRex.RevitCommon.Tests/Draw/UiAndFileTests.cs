using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.ExpansionModule;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Draw
{
    /// <summary>X15: selecting and showing elements, dialogs and error texts, the add-in's files.</summary>
    [Collection("Draw console")]
    public class UiAndFileTests
    {
        [Fact]
        public void SelectsShowsReportsAndCleansUp()
        {
            UIDocument uiDoc = TestModel.OpenExample();
            Document doc = uiDoc.Document;
            List<Wall> walls = new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().ToList();

            // Selecting replaces the selection, and the elements are shown.
            Assert.True(walls.SelectionElements(uiDoc, true));
            Assert.Equal(walls.Select(w => w.Id), uiDoc.Selection.GetElementIds());
            Assert.True(walls[2].SelectionElements(uiDoc));
            Assert.Equal(new[] { walls[2].Id }, uiDoc.Selection.GetElementIds());
            Assert.True(JtSelection.SetPositioningElement(uiDoc, new[] { typeof(Wall) }, (ViewPlan)doc.ActiveView, out StringBuilder shown));
            Assert.Equal(0, shown.Length);

            // Dialogs and error texts.
            var error = new InvalidOperationException("墙体不闭合");
            string printed = DrawModel.Printed(() =>
            {
                new TaskDialog("提示").Show("已完成");
                JtTaskDialog.ShowDebug("第 2 步");
                error.ShowExceptionMessage("生成失败");
            });
            Assert.Contains("[蓝桥提示] 已完成", printed);
            Assert.Contains("[调试信息] 第 2 步", printed);
            Assert.Contains("[错误提示] 生成失败\n\n墙体不闭合\n", printed);
            Assert.StartsWith("导入:\n\n墙体不闭合\n", error.ExceptionMessage("导入"));
            Assert.StartsWith("墙体不闭合\n", error.ExceptionMessage());

            // Files: a folder is emptied (read-only files and sub-folders too) but kept; a file is deleted once.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "族", "门"));
            File.WriteAllText(Path.Combine(folder, "族", "门", "M0921.txt"), "门");
            string locked = Path.Combine(folder, "配置.xml");
            File.WriteAllText(locked, "<a/>");
            File.SetAttributes(locked, FileAttributes.ReadOnly);
            string log = Path.Combine(folder, "log.txt");
            File.WriteAllText(log, "x");
            Assert.True(JtIO.DeleteFile(log));
            Assert.False(JtIO.DeleteFile(log));
            JtIO.DeleteFolder(folder);
            Assert.True(Directory.Exists(folder));
            Assert.Empty(Directory.GetFileSystemEntries(folder));
            Directory.Delete(folder);
        }

        [Fact]
        public void NothingToShowMissingIniAndAssemblyLookUp()
        {
            UIDocument uiDoc = TestModel.OpenExample();
            Document doc = uiDoc.Document;

            // The plan of 2F shows no wall: nothing is shown and the user is told to refresh the view.
            ViewPlan upper = new FilteredElementCollector(doc).OfClass(typeof(ViewPlan)).Cast<ViewPlan>().Single(v => v.Name == "2F 建筑建模");
            Assert.False(JtSelection.SetPositioningElement(uiDoc, new[] { typeof(Wall) }, upper, out StringBuilder message));
            Assert.Contains("请检查当前视图是否为活动视图,请刷新。", message.ToString());

            // Revit.ini of a version that is not installed: nothing is written.
            Assert.EndsWith(@"\Autodesk\Revit\Autodesk Revit 1999\Revit.ini", "1999".GetiniFilePath());
            Assert.False(JtIO.RevitiniImport("1999", "DF", "/tmp/none.addin", "Directories", "DataLibraryLocations", out StringBuilder iniMessage));
            Assert.Contains("ini文件 不存在", iniMessage.ToString());

            // The add-in's assembly and a DLL beside it.
            string dll = typeof(JtIO).Assembly.Location;
            Assert.Equal(typeof(JtIO).Assembly.GetName() + "\n" + dll, JtApplication.GetAssemblyPath());
            Assert.True(File.Exists(JtApplication.GetFindAssemblyPath("ObnoRex.RevitCommon")));
            Assert.False(File.Exists(JtApplication.GetFindAssemblyPath("NoSuch.Library")));
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using ObnoRex.RevitCommon.LogHelper;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Store
{
    /// <summary>X8: shared and project parameters (the shared-parameter file, definitions, category bindings).</summary>
    public class ParameterTests
    {
        [Fact]
        public void SharedParametersAreListedAndTheirBindingsFound()
        {
            Document doc = TestModel.Open(StoredDataTests.Model).Document;
            Application app = doc.Application;
            Element room = new FilteredElementCollector(doc).OfClass(typeof(SpatialElement)).OfType<Room>().First();
            Element wall = new FilteredElementCollector(doc).OfClass(typeof(Wall)).First();
            Assert.Null(JtParameter.GetSharInfo(app, out StringBuilder message));
            Assert.Contains("项目中不存在共享参数组", message.ToString());

            app.SharedParametersFilename = Path.GetTempFileName();
            using (var transaction = new Transaction(doc, "共享参数"))
            {
                transaction.Start();
                ShareParamUtilsHvacCommon.CreatShareParam(doc, "户型信息", ParameterType.Text, true, BuiltInParameterGroup.PG_ADSK_MODEL_PROPERTIES, room);
                ShareParamUtilsHvacCommon.CreatShareParam(doc, "户型信息", ParameterType.Text, true, BuiltInParameterGroup.PG_ADSK_MODEL_PROPERTIES, wall);
                ShareParamUtilsHvacCommon.CreatShareParam(doc, "户型ID", ParameterType.Integer, true, BuiltInParameterGroup.PG_ADSK_MODEL_PROPERTIES, room);
                transaction.Commit();
            }

            Assert.Equal("户型信息---Text\n户型ID---Integer\n", JtParameter.GetSharInfo(app, out message).Replace("\r", ""));
            Assert.Equal("Name:户型信息 Type:Text CategorySet:房间、墙、\nName:户型ID Type:Integer CategorySet:房间、\n",
                JtParameter.GetProjectParam(doc).Replace("\r", ""));
            Category rooms = room.Category, walls = wall.Category;
            Assert.True(JtParameter.IsProjectParam(doc, "户型信息", new[] { rooms, walls }, ParameterType.Text));
            Assert.False(JtParameter.IsProjectParam(doc, "户型信息", new[] { rooms }, ParameterType.Text));
            Assert.False(JtParameter.IsProjectParam(doc, "户型ID", new[] { rooms }, ParameterType.Text));
            File.Delete(app.SharedParametersFilename);
        }

        [Fact]
        public void CreatingASharedParameterWithoutItsFolderLeavesTheModelAsItWas()
        {
            // CreateSharInfo keeps its file under Global.GetDFTxtPath, on the first drive other than C: that WMI
            // lists; Mono has no WMI (ManagementObjectSearcher.Get throws NotImplementedException).
            if (Type.GetType("Mono.Runtime") == null)
            {
                return;
            }
            Document doc = TestModel.Open(StoredDataTests.Model).Document;
            var error = Assert.Throws<NotImplementedException>(() => JtParameter.CreateSharInfo(doc.Application, doc, "户型信息",
                new[] { BuiltInCategory.OST_Rooms }, ParameterType.Text, BuiltInParameterGroup.PG_ADSK_MODEL_PROPERTIES,
                SoftWareType.ResidentialArchMonomer, out StringBuilder message));
            Assert.Contains("System.Management.ManagementObjectSearcher.Get", error.StackTrace);

            Assert.False(doc.ParameterBindings.ForwardIterator().MoveNext());
            using (var transaction = new Transaction(doc, "下一步"))
            {
                transaction.Start();
                transaction.Commit();
            }
        }
    }
}

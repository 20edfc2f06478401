using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Draw
{
    /// <summary>X7: annotation types made by duplicating the model's own, and a text note centred on a point.</summary>
    public class AnnotationTests
    {
        private static double Mm(double feet) => System.Math.Round(feet * 304.8, 6);

        [Fact]
        public void MakesAnnotationTypesOnceAndPlacesCentredText()
        {
            Document doc = TestModel.OpenExample().Document;
            View view = doc.ActiveView;
            FamilySymbol arrow = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().First();

            // The diagonal dimension type: a copy of 线性标注 with a 1 mm copy of 对角线 3mm as its tick.
            DimensionType diagonal = JtDimension.DFDimensionType(doc, out StringBuilder dimensionMessage);
            Assert.Equal("DF_对角线 - 2.5mm RomanS", diagonal.Name);
            Element tick = doc.GetElement(diagonal.get_Parameter(BuiltInParameter.LINEAR_DIM_LINETYPE).AsElementId());
            Assert.Equal("对角线 1mm", tick.Name);
            Assert.Equal(tick.Id, diagonal.get_Parameter(BuiltInParameter.LINEAR_DIM_TICK_MARK).AsElementId());
            Assert.Equal(1, Mm(tick.get_Parameter(BuiltInParameter.TEXT_BOX_WIDTH).AsDouble()));
            Element source = new FilteredElementCollector(doc).OfClass(typeof(ElementType)).First(t => t.Name == "对角线 3mm");
            Assert.Equal(3, Mm(source.get_Parameter(BuiltInParameter.TEXT_BOX_WIDTH).AsDouble()));
            Assert.Contains("对角线 1mm", dimensionMessage.ToString());
            Assert.Equal("RomanS", diagonal.get_Parameter(BuiltInParameter.TEXT_FONT).AsString());
            Assert.Equal(65280, diagonal.get_Parameter(BuiltInParameter.TEXT_COLOR).AsInteger());
            Assert.Equal(2.5, Mm(diagonal.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble()));
            Assert.Equal(1.5, Mm(diagonal.get_Parameter(BuiltInParameter.NEW_BREAK_HEIGHT).AsDouble()));
            Assert.Equal(0, diagonal.get_Parameter(BuiltInParameter.DIM_TEXT_VISIBLE).AsInteger());

            // The spot elevation type: a copy of 高程点 with the symbol as its arrow head.
            SpotDimensionType spot = JtSpotDimension.DFSpotDimension(doc, out StringBuilder spotMessage, arrow);
            Assert.Equal("DF_高程点 - 2.5mm RomanS", spot.Name);
            Assert.Equal(arrow.Id, spot.get_Parameter(BuiltInParameter.LINE_ARROW_HEAD).AsElementId());
            Assert.Equal(0x00FF00, spot.get_Parameter(BuiltInParameter.LINE_COLOR).AsInteger());
            Assert.Equal(1, spot.get_Parameter(BuiltInParameter.SPOT_ELEV_SYMBOL_POSITION).AsInteger());

            // Text types: one named by size and font, one by the caller's name (green 仿宋 3.5 mm).
            TextNoteType small = JtText.DFTextNode(doc, out StringBuilder textMessage);
            Assert.Equal("DF_文字 - 1.5mm 仿宋", small.Name);
            Assert.Equal(1.5, Mm(small.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble()));
            TextNoteType named = JtText.GetTextNoteType(doc, "房间名称");
            Assert.Equal(3.5, Mm(named.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble()));
            Assert.Equal(255 << 8, named.get_Parameter(BuiltInParameter.LINE_COLOR).AsInteger());
            Assert.Equal(string.Empty, spotMessage.ToString() + textMessage);

            // Asked again, each comes back as it is: nothing new in the model.
            int count = doc.Elements.Count;
            Assert.Equal(diagonal.Id, JtDimension.DFDimensionType(doc, out _).Id);
            Assert.Equal(spot.Id, JtSpotDimension.DFSpotDimension(doc, out _, arrow).Id);
            Assert.Equal(small.Id, JtText.DFTextNode(doc, out _).Id);
            Assert.Equal(named.Id, JtText.GetTextNoteType(doc, "房间名称").Id);
            Assert.Equal(count, doc.Elements.Count);

            // Centred text: half the text height x 100 above the point (3.5 mm text: 175 mm); empty text is a space.
            XYZ point = new XYZ(10, 5, 0);
            TextNote note = JtText.CreateCenterTextNode(doc, point, "", view, named);
            Assert.Equal(" ", note.Text);
            Assert.Equal(named.Id, note.GetTypeId());
            Assert.Equal(view.Id, note.OwnerViewId);
            Assert.Equal(HorizontalTextAlignment.Center, note.HorizontalAlignment);
            Assert.True(((LocationPoint)note.Location).Point.IsAlmostEqualTo(new XYZ(10, 5 + 175 / 304.8, 0)));
        }

        [Fact]
        public void FailedTypeCopiesLeaveNothingBehind()
        {
            Document doc = TestModel.OpenExample().Document;
            int count = doc.Elements.Count;

            // No arrow head: the copy of 高程点 is made, then setting its arrow fails; the group is undone, and
            // no type comes back.
            SpotDimensionType failed = JtSpotDimension.DFSpotDimension(doc, out StringBuilder spotMessage, null);
            Assert.Null(failed);
            Assert.NotEqual(0, spotMessage.Length);
            Assert.Equal(count, doc.Elements.Count);

            // A model without annotation types: no source to copy.
            Document plain = TestModel.Open(DrawModel.Plain).Document;
            count = plain.Elements.Count;
            Assert.Null(JtText.DFTextNode(plain, out StringBuilder textMessage));
            Assert.NotEqual(0, textMessage.Length);
            Assert.Throws<System.InvalidOperationException>(() => JtText.GetTextNoteType(plain, "房间名称"));
            Assert.Throws<System.InvalidOperationException>(() => JtDimension.DFDimensionType(plain, out _));
            Assert.Equal(count, plain.Elements.Count);
            Assert.False(plain.IsModifiable);
        }

        [Fact]
        public void SpotStyleChangesTheTypeAndDimensionsMatchByReferencedElements()
        {
            Document doc = TestModel.OpenExample().Document;
            View view = doc.ActiveView;
            var type = new FilteredElementCollector(doc).OfClass(typeof(SpotDimensionType)).Cast<SpotDimensionType>().Single();
            List<Wall> walls = new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().ToList();
            SpotDimension first, second;
            Dimension across;
            using (var transaction = new Transaction(doc, "标注"))
            {
                transaction.Start();
                first = doc.AddElement(new SpotDimension { OwnerViewId = view.Id, TypeId = type.Id });
                second = doc.AddElement(new SpotDimension { OwnerViewId = view.Id, TypeId = type.Id });
                var references = new ReferenceArray();
                references.Append(new Reference(walls[0]));
                references.Append(new Reference(walls[2]));
                across = doc.Create.NewDimension(view, Line.CreateBound(new XYZ(1, 0, 0), new XYZ(1, 20, 0)), references);
                transaction.Commit();
            }

            // The style is the type's, so both spots change; the green override is the first spot's only.
            JtSpotDimension.SetDFSpotDimensionStyle(doc, first, view);
            Assert.Equal("RomanD", doc.GetElement(second.GetTypeId()).get_Parameter(BuiltInParameter.TEXT_FONT).AsString());
            Assert.Equal(2.5, Mm(type.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble()));
            Assert.Equal(0x00FF00, type.get_Parameter(BuiltInParameter.LINE_COLOR).AsInteger());
            Assert.Equal(255, view.GetElementOverrides(first.Id).ProjectionLineColor.Green);
            Assert.Null(view.GetElementOverrides(second.Id).ProjectionLineColor);

            // A dimension repeats another when it refers to the same elements, in any order.
            var reversed = new ReferenceArray();
            reversed.Append(new Reference(walls[2]));
            reversed.Append(new Reference(walls[0]));
            var other = new ReferenceArray();
            other.Append(new Reference(walls[0]));
            other.Append(new Reference(walls[4]));
            Assert.True(JtDimension.IsDimension(reversed, new List<Dimension> { across }));
            Assert.False(JtDimension.IsDimension(other, new List<Dimension> { across }));
            Assert.True(across.IsDimension(new List<Dimension> { across }));
            Assert.False(across.IsDimension(new List<Dimension>()));
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ObnoRex.RevitCommon.ExpansionModule;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Draw
{
    /// <summary>K8: JtTransaction.HandleError lets a transaction commit past the warnings ErrorWarningProcessor knows.</summary>
    [Collection("Draw console")]
    public class WarningTests
    {
        /// <summary>Places instances of the model's one symbol at one point, in a transaction; gives their ids.</summary>
        private static List<ElementId> PlaceTwins(Document doc, int count, bool handleErrors, FailureDefinitionId postedError = null)
        {
            FamilySymbol symbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Single();
            Level level = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().Single();
            var ids = new List<ElementId>();
            using (var transaction = new Transaction(doc, "放置"))
            {
                transaction.Start();
                if (handleErrors)
                {
                    transaction.HandleError();
                }
                symbol.Activate();
                for (int i = 0; i < count; i++)
                {
                    ids.Add(doc.Create.NewFamilyInstance(new XYZ(3, 1, 0), symbol, level, StructuralType.NonStructural).Id);
                }
                if (postedError != null)
                {
                    doc.PostFailure(postedError, FailureSeverity.Error, ids);
                }
                DrawModel.Printed(transaction.Commit);
            }
            return ids;
        }

        [Fact]
        public void HandledTransactionSwallowsTheDuplicateInstanceWarningAndCommits()
        {
            Document doc = TestModel.Open(DrawModel.Plain).Document;
            List<ElementId> ids = PlaceTwins(doc, 2, true);
            Assert.All(ids, id => Assert.NotNull(doc.GetElement(id)));
            Assert.Empty(doc.GetWarnings());
        }

        [Fact]
        public void OnlyHandledWarningsGoAndUnknownErrorsStillRollBack()
        {
            // Three at one point: each pass drops one warning, and the processor is called until none is left.
            Document doc = TestModel.Open(DrawModel.Plain).Document;
            Assert.All(PlaceTwins(doc, 3, true), id => Assert.NotNull(doc.GetElement(id)));
            Assert.Empty(doc.GetWarnings());

            // A known error is resolved and the transaction commits; an error it does not know rolls it back.
            Assert.All(PlaceTwins(doc, 1, true, BuiltInFailures.JoinElementsFailures.CannotJoinElementsError),
                id => Assert.NotNull(doc.GetElement(id)));
            Assert.All(PlaceTwins(doc, 1, true, BuiltInFailures.CurveFailures.LineTooShortError), id => Assert.Null(doc.GetElement(id)));
            Assert.False(doc.IsModifiable);
        }
    }
}

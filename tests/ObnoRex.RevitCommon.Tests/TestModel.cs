using System.IO;
using System.Runtime.CompilerServices;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Xunit;

// Commands and dialogs keep static state (YjBaseCommand.Doc, standard output), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObnoRex.RevitCommon.Tests
{
    /// <summary>Opens a model in the stand-in's JSON form (see README), as the host does.</summary>
    internal static class TestModel
    {
        public static UIDocument Open(string json)
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
            File.WriteAllText(file, json);
            try
            {
                return new UIApplication(new Application()).OpenAndActivateDocument(file);
            }
            finally
            {
                File.Delete(file);
            }
        }

        public static UIDocument OpenExample(string name = "apartment.json")
        {
            string example = Path.Combine(ThisFolder(), "..", "..", "example", name);
            return new UIApplication(new Application()).OpenAndActivateDocument(Path.GetFullPath(example));
        }

        private static string ThisFolder([CallerFilePath] string thisFile = "") => Path.GetDirectoryName(thisFile);
    }
}

using System;
using System.IO;
using Xunit;

namespace ObnoRex.RevitCommon.Tests.Draw
{
    /// <summary>The small model of the Draw tests, and what the host prints while an action runs.</summary>
    internal static class DrawModel
    {
        /// <summary>One level with a plan view, one wall, a family symbol, and no annotation types.</summary>
        public const string Plain = @"{
  ""levels"": [ { ""name"": ""1F"", ""elevation"": 0 } ],
  ""views"": [ { ""name"": ""1F 平面"", ""level"": ""1F"" } ],
  ""walls"": [ { ""start"": [0, 0], ""end"": [6000, 0], ""level"": ""1F"", ""width"": 200 } ],
  ""symbols"": [ { ""category"": ""OST_PlumbingFixtures"", ""family"": ""地漏"", ""type"": ""DN50"" } ]
}";

        /// <summary>The text the action writes to standard output (dialogs print there).</summary>
        public static string Printed(Action action)
        {
            TextWriter original = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(original);
            }
            return writer.ToString();
        }
    }

    /// <summary>The Draw tests that read standard output run one at a time.</summary>
    [CollectionDefinition("Draw console")]
    public class DrawConsoleCollection
    {
    }
}

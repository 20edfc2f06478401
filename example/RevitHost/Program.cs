using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ObnoRex.RevitCommon.Command;

namespace RevitHost
{
    /// <summary>
    /// The host's part, in place of Revit: opens a model file through the stand-in, queues the user's picks, runs
    /// one command of ObnoRex.RevitCommon.dll, runs the external events it raised, and prints the result and every
    /// element the command added, changed or deleted.
    /// Usage: RevitHost &lt;model.json&gt; &lt;command class full name&gt; [--pick-point x,y,z]... [--pick id[,id...][@x,y,z]]...
    /// (coordinates in mm; picks are queued in the order given, points and element groups each in their own queue).
    /// </summary>
    public static class Program
    {
        private const double MmPerFoot = 304.8;

        public static int Main(string[] args)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: RevitHost <model.json> <command class full name> [--pick-point x,y,z]... [--pick id[,id...][@x,y,z]]...");
                return 2;
            }

            var uiApplication = new UIApplication(new Application());
            UIDocument uiDocument = uiApplication.OpenAndActivateDocument(args[0]);
            Document document = uiDocument.Document;
            Console.WriteLine("Model " + args[0] + ": active view " + Describe(document.ActiveView));
            foreach (Element element in document.Elements.Where(IsShown))
            {
                Console.WriteLine("  " + Describe(element));
            }

            for (int i = 2; i < args.Length; i++)
            {
                if (args[i] == "--pick-point" && i + 1 < args.Length)
                {
                    uiDocument.Selection.QueuePoint(ParsePoint(args[++i]));
                }
                else if (args[i] == "--pick" && i + 1 < args.Length)
                {
                    string[] parts = args[++i].Split('@');
                    List<ElementId> ids = parts[0].Split(',').Select(id => new ElementId(int.Parse(id, CultureInfo.InvariantCulture))).ToList();
                    uiDocument.Selection.QueueElements(ids, parts.Length > 1 ? ParsePoint(parts[1]) : null);
                }
                else
                {
                    Console.Error.WriteLine("Unknown argument: " + args[i]);
                    return 2;
                }
            }

            Type commandType = typeof(YjBaseCommand).Assembly.GetType(args[1]);
            if (commandType == null || !typeof(IExternalCommand).IsAssignableFrom(commandType) || commandType.IsAbstract)
            {
                Console.Error.WriteLine("No command class " + args[1] + " in " + typeof(YjBaseCommand).Assembly.GetName().Name + ".");
                return 2;
            }

            Dictionary<ElementId, Element> before = document.Elements.ToDictionary(e => e.Id);
            ModelSnapshot snapshot = ModelSnapshot.Capture(document);
            var command = (IExternalCommand)Activator.CreateInstance(commandType);
            var commandData = new ExternalCommandData { Application = uiApplication };
            string message = string.Empty;
            Result result;
            Console.WriteLine("Running " + commandType.FullName);
            try
            {
                result = command.Execute(commandData, ref message, new ElementSet());
                ExternalEvent.ExecutePending(uiApplication);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // Revit ends a command quietly when the user cancels a pick with Esc.
                result = Result.Cancelled;
            }
            catch (Exception exception)
            {
                Console.WriteLine("The command threw " + exception);
                result = Result.Failed;
            }

            Console.WriteLine("Result: " + result);
            Console.WriteLine("Message: " + message);
            ICollection<ElementId> changed = snapshot.Compare(document);
            foreach (Element element in document.Elements.Where(e => !before.ContainsKey(e.Id)))
            {
                Console.WriteLine("added   " + Describe(element));
            }
            foreach (Element element in document.Elements.Where(e => changed.Contains(e.Id)))
            {
                Console.WriteLine("changed " + Describe(element));
            }
            foreach (Element element in before.Values.Where(e => document.Lookup(e.Id) != e))
            {
                Console.WriteLine("deleted " + Describe(element));
            }
            return result == Result.Failed ? 1 : 0;
        }

        /// <summary>True for the elements the model lists: not types, line styles or the project information.</summary>
        private static bool IsShown(Element element)
        {
            return !(element is ElementType) && !(element is GraphicsStyle) && !(element is Family) && !(element is ProjectInfo);
        }

        /// <summary>The element's class, id, name, category and geometry (in feet).</summary>
        private static string Describe(Element element)
        {
            if (element == null)
            {
                return "(none)";
            }
            string text = element.GetType().Name + " " + element.Id + " \"" + element.Name + "\"";
            if (element.Category != null)
            {
                text += " [" + element.Category.Name + "]";
            }
            switch (element.Location)
            {
                case LocationPoint point:
                    text += " at " + Format(point.Point);
                    break;
                case LocationCurve location:
                    Curve curve = location.Curve;
                    text += curve is Arc arc
                        ? " arc centre " + Format(arc.Center) + " radius " + arc.Radius.ToString("0.###")
                            + (arc.IsBound ? " from " + Format(curve.GetEndPoint(0)) + " to " + Format(curve.GetEndPoint(1)) : " full circle")
                        : " line " + Format(curve.GetEndPoint(0)) + " to " + Format(curve.GetEndPoint(1));
                    break;
            }
            if (element is TextElement note)
            {
                text += " text \"" + note.Text + "\"";
            }
            if (element is FilledRegion region)
            {
                text += " " + region.GetBoundaries().Count + " loop(s), area " + region.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble().ToString("0.###") + " ft²";
            }
            if (element.OwnerViewId != ElementId.InvalidElementId)
            {
                text += " in view " + element.OwnerViewId;
            }
            return text;
        }

        private static string Format(XYZ point)
        {
            return "(" + point.X.ToString("0.###") + ", " + point.Y.ToString("0.###") + ", " + point.Z.ToString("0.###") + ")";
        }

        /// <summary>A point given as x,y,z in mm, in feet.</summary>
        private static XYZ ParsePoint(string text)
        {
            double[] values = text.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture) / MmPerFoot).ToArray();
            if (values.Length != 3)
            {
                throw new FormatException("A point is x,y,z in mm: " + text);
            }
            return new XYZ(values[0], values[1], values[2]);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using ObnoRex.RevitCommon.ExpansionModule;

namespace ObnoRex.RevitCommon.Tests.Electric
{
    /// <summary>
    /// example/electric.json and how the Electric tests read it. 1F holds the apartment A1: a 8 m × 6 m square of
    /// 200 mm walls split at every junction, 客厅 west of a 100 mm partition at x = 4000, 卧室 and 卫生间 east of it
    /// on either side of a partition at y = 3000; the entrance door (户型门) near the south-west corner, a door from
    /// 客厅 to 卧室, the apartment marker in the partition between 客厅 and 卫生间, the weak-current box (弱电箱) on
    /// 客厅's west wall and three sockets. 2F holds two staircases (units 1 and 2) under a floor.
    /// </summary>
    internal static class ElectricModel
    {
        public const double Mm = 1 / 304.8;

        public static Document Open() => TestModel.OpenExample("electric.json").Document;

        public static XYZ At(double x, double y, double z = 0) => new XYZ(x * Mm, y * Mm, z * Mm);

        public static Line Line(double x0, double y0, double x1, double y1) => Autodesk.Revit.DB.Line.CreateBound(At(x0, y0), At(x1, y1));

        /// <summary>A point in whole millimetres, "x,y" (and "@z" when not at 0).</summary>
        public static string Mms(XYZ p) => Math.Round(p.X / Mm) + "," + Math.Round(p.Y / Mm) + (Math.Abs(p.Z) > 1e-6 ? "@" + Math.Round(p.Z / Mm) : "");

        /// <summary>A curve's end points in whole millimetres, "x,y-x,y".</summary>
        public static string Ends(Curve c) => Mms(c.GetEndPoint(0)) + "-" + Mms(c.GetEndPoint(1));

        /// <summary>The rooms of 1F: 客厅, 卧室, 卫生间.</summary>
        public static List<Room> Apartment(Document doc) => doc.GetRooms((ViewPlan)doc.ActiveView);

        public static Room Room(Document doc, string name) => Apartment(doc).Single(r => r.Name.StartsWith(name));

        /// <summary>The family instances of the family.</summary>
        public static List<FamilyInstance> Instances(Document doc, string family) => new FilteredElementCollector(doc)
            .OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(i => i.Symbol.FamilyName == family).ToList();

        public static FamilySymbol Symbol(Document doc, string family) => new FilteredElementCollector(doc)
            .OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Single(s => s.FamilyName == family);

        /// <summary>A wire's vertices in whole millimetres.</summary>
        public static string Path(Wire wire) => string.Join(" ", wire.Vertices.Select(Mms));

        /// <summary>The ids of the elements joined to the wire's start and end.</summary>
        public static ElementId[] Ends(Wire wire) => wire.ConnectorManager.Connectors.Cast<Connector>()
            .Select(c => c.AllRefs.Cast<Connector>().Single().Owner.Id).ToArray();
    }
}

/*
 * Carries placement settings for one template family in a room: direction, length, rotation,
 * offset, and the family and symbol names; it has no behaviour of its own.
 */
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.UseRoomInfo.pojo
{
    public class FamilyInfoTemplate
    {
        public Room room { get; set; }
        public XYZ direction { get; set; }
        public double lenght { get; set; }
        public double rotation { get; set; }
        public string familySymbolName { get; set; }
        public string familyName { get; set; }
        public double offSet { get; set; }

    }
}

using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    /// <summary>
    /// Extension methods for the geometry of door instances.
    /// </summary>
    public static class DoorHelpExtended
    {
        /// <summary>
        /// 获取门起点到终点的曲线
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <returns></returns>
        public static Line GetDoorCurve(this FamilyInstance familyInstance)
        {
            // Assumes the door is point-based. A straight wall host gives the direction; any other
            // host or curve leaves a null here, and the door's hand orientation is used instead.
            double doorWidth = familyInstance.GetDoorWidth();
            XYZ doorPoint = (familyInstance.Location as LocationPoint).Point;
            Wall hostWall = familyInstance.Host as Wall;
            Line wallCurve = hostWall != null ? hostWall.GetCurve() as Line : null;
            XYZ wallDirection = wallCurve != null ? wallCurve.Direction : familyInstance.HandOrientation;
            double halfDoorWidth = doorWidth / 2;
            // The door location is taken as the opening's centre. For example, a 3 ft door gives
            // endpoints 1.5 ft to either side along the wall direction.
            XYZ p1 = doorPoint + wallDirection * halfDoorWidth;
            XYZ p2 = doorPoint + wallDirection.Negate() * halfDoorWidth;
            Line li = Line.CreateBound(p1, p2);
            return li;
        }
    }
}

/*
 * Plain data holder pairing a wall curve with an element id, a door instance, a flag and a
 * distance.
 */
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water.Entity
{
    /// <summary>
    /// 墙和管线对应
    /// </summary>
    public class WallCorrespondenceEntity
    {
        /// <summary>
        /// Leaves every property at its default: null references, false and zero.
        /// </summary>
        public WallCorrespondenceEntity()
        {

        }

        /// <summary>
        /// 墙曲线
        /// </summary>
        public Curve wallCurve { get; set; }

        public ElementId elementId { get; set; }

        public FamilyInstance door { get; set; }

        public bool isCrack { get; set; }

        public double distance { get; set; }
    }
}

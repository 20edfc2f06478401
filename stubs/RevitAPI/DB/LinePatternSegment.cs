// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>One piece of a line pattern: a dash or space of a length in feet.</summary>
    public class LinePatternSegment
    {
        public LinePatternSegment(LinePatternSegmentType type, double length)
        {
            Type = type;
            Length = length;
        }

        internal LinePatternSegmentType Type { get; }

        internal double Length { get; }
    }
}

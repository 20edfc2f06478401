// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A named line pattern: a repeating run of dashes, dots and spaces.</summary>
    public class LinePattern
    {
        private List<LinePatternSegment> segments = new List<LinePatternSegment>();

        public LinePattern(string name)
        {
            Name = name;
        }

        internal string Name { get; }

        public void SetSegments(IList<LinePatternSegment> segments)
        {
            this.segments = segments.ToList();
        }

        internal IList<LinePatternSegment> GetSegments()
        {
            return segments.ToList();
        }
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A group of elements: its members move and are copied with it; its box is the union of theirs; its origin
    /// (a point location) is the middle of that box in plan at its bottom.
    /// </summary>
    public class Group : Element
    {
        private readonly List<ElementId> memberIds = new List<ElementId>();

        internal Group()
        {
        }

        /// <summary>The group's type.</summary>
        public GroupType GroupType
        {
            get { return Document?.GetElement(TypeId) as GroupType; }
        }

        /// <summary>The ids of the members (those still in the document).</summary>
        internal List<ElementId> MemberIds => memberIds;

        /// <summary>The members still in the document.</summary>
        internal IEnumerable<Element> Members => memberIds.Select(id => Document?.Lookup(id)).Where(e => e != null);

        /// <summary>Dissolves the group (the members stay) and returns the ids of its former members.</summary>
        public ICollection<ElementId> UngroupMembers()
        {
            if (Document == null || !Document.Holds(this))
            {
                throw new InvalidOperationException("The group is not in a document.");
            }
            List<ElementId> members = Members.Select(e => e.Id).ToList();
            Document.Delete(Id);
            return members;
        }

        /// <summary>The union of the members' boxes; null when none has one.</summary>
        public override BoundingBoxXYZ get_BoundingBox(View view)
        {
            List<BoundingBoxXYZ> boxes = Members.Select(e => e.get_BoundingBox(view)).Where(b => b != null).ToList();
            if (boxes.Count == 0)
            {
                return null;
            }
            return new BoundingBoxXYZ
            {
                Min = new XYZ(boxes.Min(b => b.Min.X), boxes.Min(b => b.Min.Y), boxes.Min(b => b.Min.Z)),
                Max = new XYZ(boxes.Max(b => b.Max.X), boxes.Max(b => b.Max.Y), boxes.Max(b => b.Max.Z)),
            };
        }
    }
}

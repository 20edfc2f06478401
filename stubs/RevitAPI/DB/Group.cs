// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A group of elements.</summary>
    public class Group : Element
    {
        internal Group()
        {
        }

        /// <summary>The group's type.</summary>
        public GroupType GroupType
        {
            get { return Document?.GetElement(TypeId) as GroupType; }
        }

        /// <summary>Dissolves the group and returns the ids of its former members.</summary>
        public ICollection<ElementId> UngroupMembers()
        {
            throw new NotImplementedException("Group.UngroupMembers");
        }
    }
}

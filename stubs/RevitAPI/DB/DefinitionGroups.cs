// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The groups of a shared parameter file.</summary>
    public class DefinitionGroups : APIObject, IEnumerable
    {
        private readonly List<DefinitionGroup> groups = new List<DefinitionGroup>();
        private readonly DefinitionFile file;

        internal DefinitionGroups(DefinitionFile file)
        {
            this.file = file;
        }

        /// <summary>The group with this name, or null.</summary>
        public DefinitionGroup this[string name] => groups.Find(g => g.Name == name);

        /// <summary>Adds a group (written to the file); a group of the same name must not exist.</summary>
        public DefinitionGroup Create(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("The group has no name.", nameof(name));
            }
            if (this[name] != null)
            {
                throw new ArgumentException("A group named " + name + " exists already.", nameof(name));
            }
            var group = Add(new DefinitionGroup(file, groups.Select(g => g.Id).DefaultIfEmpty(0).Max() + 1, name));
            file.Save();
            return group;
        }

        public IEnumerator GetEnumerator() => groups.GetEnumerator();

        internal DefinitionGroup Add(DefinitionGroup group)
        {
            groups.Add(group);
            return group;
        }
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The groups of a shared parameter file.</summary>
    public class DefinitionGroups : APIObject, IEnumerable
    {
        private readonly List<DefinitionGroup> groups = new List<DefinitionGroup>();

        internal DefinitionGroups()
        {
        }

        /// <summary>The group with this name, or null.</summary>
        public DefinitionGroup this[string name] => groups.Find(g => g.Name == name);

        /// <summary>Adds a group; a group of the same name must not exist.</summary>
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
            var group = new DefinitionGroup(name);
            groups.Add(group);
            return group;
        }

        public IEnumerator GetEnumerator() => groups.GetEnumerator();
    }
}

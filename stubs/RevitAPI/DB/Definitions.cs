// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The parameter definitions of a group of a shared parameter file.</summary>
    public class Definitions : APIObject, IEnumerable
    {
        private readonly List<Definition> definitions = new List<Definition>();
        private readonly DefinitionGroup group;

        internal Definitions(DefinitionGroup group)
        {
            this.group = group;
        }

        /// <summary>The definition with this name, or null.</summary>
        public Definition this[string name] => definitions.Find(d => d.Name == name);

        /// <summary>Adds a definition with a new GUID (written to the file); a definition of the same name must not exist.</summary>
        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }
            if (string.IsNullOrEmpty(options.Name))
            {
                throw new ArgumentException("The definition has no name.", nameof(options));
            }
            if (this[options.Name] != null)
            {
                throw new ArgumentException("A definition named " + options.Name + " exists already.", nameof(options));
            }
            var definition = new ExternalDefinition(options, Guid.NewGuid(), string.Empty);
            definitions.Add(definition);
            group.File.Save();
            return definition;
        }

        public IEnumerator GetEnumerator() => definitions.GetEnumerator();

        internal void Add(ExternalDefinition definition)
        {
            definitions.Add(definition);
        }
    }
}

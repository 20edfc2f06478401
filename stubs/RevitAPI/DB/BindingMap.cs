// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The parameter bindings of a document: which definitions its elements of which categories get. Binding a
    /// definition gives every element of the categories (instances for an <see cref="InstanceBinding"/>, element
    /// types for a <see cref="TypeBinding"/>) a parameter of that name, empty; elements added later get it too.
    /// </summary>
    public class BindingMap : DefinitionBindingMap
    {
        private readonly Document document;

        /// <summary>The parameter definition each bound definition gives the elements, by the definition's key.</summary>
        private readonly Dictionary<string, InternalDefinition> parameterDefinitions = new Dictionary<string, InternalDefinition>();

        internal BindingMap(Document document)
        {
            this.document = document;
        }

        /// <summary>Binds the definition; false when it is bound already.</summary>
        public bool Insert(Definition key, Binding item)
        {
            document.EnsureModifiable();
            if (!Add(key, item))
            {
                return false;
            }
            Apply(key, item);
            return true;
        }

        /// <summary>Binds the definition, shown in the parameter group; false when it is bound already.</summary>
        public bool Insert(Definition key, Binding item, BuiltInParameterGroup parameterGroup)
        {
            return Insert(key, item);
        }

        /// <summary>Binds the definition anew (its binding's categories changed, or another kind of binding).</summary>
        public bool ReInsert(Definition key, Binding item)
        {
            document.EnsureModifiable();
            Replace(key, item);
            Apply(key, item);
            return true;
        }

        /// <summary>Gives a new element the parameters bound to its category.</summary>
        internal void Bind(Element element)
        {
            var iterator = ForwardIterator();
            while (iterator.MoveNext())
            {
                if (Covers((Binding)iterator.Current, element))
                {
                    AddParameter(element, iterator.Key);
                }
            }
        }

        /// <summary>Adds the definition's parameter to the elements the binding covers, and takes it from the others.</summary>
        private void Apply(Definition key, Binding binding)
        {
            InternalDefinition definition = DefinitionFor(key);
            foreach (Element element in document.Elements)
            {
                if (Covers(binding, element))
                {
                    AddParameter(element, key);
                }
                else
                {
                    element.ParameterList.RemoveAll(p => p.Definition == definition);
                }
            }
        }

        private void AddParameter(Element element, Definition key)
        {
            InternalDefinition definition = DefinitionFor(key);
            if (!element.ParameterList.Exists(p => p.Definition == definition))
            {
                element.ParameterList.Add(new Parameter(element, definition, BuiltInParameterTable.StorageOf(definition.ParameterType),
                    ElementId.InvalidElementId, false, key is ExternalDefinition));
            }
        }

        private InternalDefinition DefinitionFor(Definition key)
        {
            string name = key is ExternalDefinition external ? external.GUID.ToString() : key.Name;
            if (!parameterDefinitions.TryGetValue(name, out InternalDefinition definition))
            {
                definition = new InternalDefinition(key.Name, key.ParameterType, null);
                parameterDefinitions.Add(name, definition);
            }
            return definition;
        }

        private static bool Covers(Binding binding, Element element)
        {
            return binding is ElementBinding elementBinding && element.Category != null
                && elementBinding.Categories.Contains(element.Category)
                && (binding is TypeBinding) == (element is ElementType);
        }
    }
}

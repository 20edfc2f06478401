// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    /// <summary>A model held in memory: its elements by id, its categories, parameter bindings and views.</summary>
    public class Document
    {
        internal Document(Application application)
        {
            Application = application;
            Create = new Creation.Document(this);
        }

        /// <summary>The application the document is open in.</summary>
        public Application Application { get; }

        /// <summary>The factory of new elements in this document.</summary>
        public Creation.Document Create { get; }

        public Settings Settings { get; } = new Settings();

        /// <summary>The project and shared parameters bound to categories.</summary>
        public BindingMap ParameterBindings { get; } = new BindingMap();

        /// <summary>The view shown in the host's window.</summary>
        public View ActiveView => throw new NotImplementedException("Document.ActiveView");

        /// <summary>True while a transaction is open.</summary>
        public bool IsModifiable => throw new NotImplementedException("Document.IsModifiable");

        /// <summary>The plan topologies (regions enclosed by room-bounding elements), one per level and phase.</summary>
        public PlanTopologySet PlanTopologies => throw new NotImplementedException("Document.PlanTopologies");

        /// <summary>The element with this id, or null.</summary>
        public Element GetElement(ElementId id)
        {
            throw new NotImplementedException("Document.GetElement");
        }

        /// <summary>The element the reference points to, or null.</summary>
        public Element GetElement(Reference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException(nameof(reference));
            }
            return GetElement(reference.ElementId);
        }

        /// <summary>Deletes the element and those that depend on it; gives the ids deleted.</summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            throw new NotImplementedException("Document.Delete");
        }

        /// <summary>Deletes the elements and those that depend on them; gives the ids deleted.</summary>
        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            throw new NotImplementedException("Document.Delete");
        }

        /// <summary>Brings the model up to date after changes (geometry, rooms, joins).</summary>
        public void Regenerate()
        {
            throw new NotImplementedException("Document.Regenerate");
        }

        /// <summary>The id of the type used by default for new elements of the group.</summary>
        public ElementId GetDefaultElementTypeId(ElementTypeGroup defaultTypeId)
        {
            throw new NotImplementedException("Document.GetDefaultElementTypeId");
        }

        /// <summary>Loads the family file; false when it could not be loaded.</summary>
        public bool LoadFamily(string filename)
        {
            throw new NotImplementedException("Document.LoadFamily");
        }

        /// <summary>Loads the family file and gives the family; false (and null) when it is loaded already or cannot be.</summary>
        public bool LoadFamily(string filename, out Family family)
        {
            throw new NotImplementedException("Document.LoadFamily");
        }
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A model held in memory: its elements by id (in the order they were added), its categories, parameter
    /// bindings and default types. Every change happens in an open <see cref="Transaction"/>; rolling one back
    /// restores the state captured at its start (<see cref="ModelSnapshot"/>). Fields marked [NonSerialized]
    /// are session state (open transactions, posted failures, the active view), which a rollback leaves alone.
    /// </summary>
    public class Document
    {
        /// <summary>The id of the project information element.</summary>
        internal const int ProjectInfoId = 49504;

        private readonly List<Element> elements = new List<Element>();
        private readonly Dictionary<ElementId, Element> elementsById = new Dictionary<ElementId, Element>();
        private readonly Dictionary<ElementTypeGroup, ElementId> defaultTypeIds = new Dictionary<ElementTypeGroup, ElementId>();
        /// <summary>The next element id to hand out; ids are not handed out again, even after a rollback.</summary>
        [NonSerialized]
        private int nextId = 1000;

        [NonSerialized]
        private readonly List<FailureMessageAccessor> postedFailures = new List<FailureMessageAccessor>();

        [NonSerialized]
        private readonly List<FailureMessage> warnings = new List<FailureMessage>();

        [NonSerialized]
        private readonly List<SubTransaction> openSubTransactions = new List<SubTransaction>();

        [NonSerialized]
        private readonly List<TransactionGroup> openGroups = new List<TransactionGroup>();

        [NonSerialized]
        private Transaction openTransaction;

        [NonSerialized]
        private ElementId activeViewId = ElementId.InvalidElementId;

        [NonSerialized]
        private bool loading;

        internal Document(Application application)
        {
            Application = application;
            Create = new Creation.Document(this);
            Settings = new Settings();
            ParameterBindings = new BindingMap(this);
            loading = true;
            AddElement(new ProjectInfo { Name = "项目信息" }, new ElementId(ProjectInfoId));
            Settings.Categories.AddBuiltInCategories(this);
            loading = false;
        }

        /// <summary>The application the document is open in.</summary>
        public Application Application { get; }

        /// <summary>The factory of new elements in this document.</summary>
        public Creation.Document Create { get; }

        public Settings Settings { get; }

        /// <summary>The project information element of the document.</summary>
        public ProjectInfo ProjectInformation => GetElement(new ElementId(ProjectInfoId)) as ProjectInfo;

        /// <summary>The project and shared parameters bound to categories.</summary>
        public BindingMap ParameterBindings { get; }

        /// <summary>The view shown in the host's window; null when none is (the host sets it).</summary>
        public View ActiveView => GetElement(activeViewId) as View;

        /// <summary>True while a transaction is open.</summary>
        public bool IsModifiable => openTransaction != null;

        /// <summary>The plan topologies (regions enclosed by room-bounding elements), one per level and phase.</summary>
        public PlanTopologySet PlanTopologies => PlanTopologySet.Of(this);

        /// <summary>The elements, in the order they were added.</summary>
        internal IReadOnlyList<Element> Elements => elements;

        /// <summary>The transaction open in the document; null when none is.</summary>
        internal Transaction OpenTransaction => openTransaction;

        /// <summary>The failures posted in the open transaction, in order.</summary>
        internal List<FailureMessageAccessor> PostedFailures => postedFailures;

        /// <summary>True while a model file is read: changes need no transaction then.</summary>
        internal bool Loading
        {
            get => loading;
            set => loading = value;
        }

        /// <summary>
        /// The element with this id, or null. As in Revit, each call gives a new object for the element (see
        /// <see cref="Element.Wrap"/>): it shows the element's current state but is equal only to itself.
        /// </summary>
        public Element GetElement(ElementId id)
        {
            return Wrap(Lookup(id));
        }

        /// <summary>The element with this id as the document holds it (the stand-in's own look-up), or null.</summary>
        internal Element Lookup(ElementId id)
        {
            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }
            return elementsById.TryGetValue(id, out Element element) ? element : null;
        }

        /// <summary>A new object for the element, as the API gives it out (see <see cref="Element.Wrap"/>); null for null.</summary>
        internal static T Wrap<T>(T element) where T : Element
        {
            return (T)element?.Wrap();
        }

        /// <summary>True when the element (or the one it wraps) is the one the document holds under its id.</summary>
        internal bool Holds(Element element)
        {
            return element != null && Lookup(element.Id) == element.Self;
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
            return Delete(new List<ElementId> { elementId ?? throw new ArgumentNullException(nameof(elementId)) });
        }

        /// <summary>
        /// Deletes the elements and those that depend on them (what their views own, doors and windows in their
        /// walls, tags of their rooms, instances of their types, ...); gives the ids deleted.
        /// </summary>
        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            if (elementIds == null)
            {
                throw new ArgumentNullException(nameof(elementIds));
            }
            EnsureModifiable();
            var doomed = new List<ElementId>();
            var doomedSet = new HashSet<ElementId>();
            foreach (ElementId id in elementIds)
            {
                if (Lookup(id) == null)
                {
                    throw new ArgumentException("The element " + id + " does not exist in the document.", nameof(elementIds));
                }
                if (id.IntegerValue == ProjectInfoId)
                {
                    throw new ArgumentException("The project information cannot be deleted.", nameof(elementIds));
                }
                if (doomedSet.Add(id))
                {
                    doomed.Add(id);
                }
            }
            for (int i = 0; i < doomed.Count; i++)
            {
                foreach (Element element in elements)
                {
                    if (!doomedSet.Contains(element.Id) && element.DependsOn(doomed[i]))
                    {
                        doomedSet.Add(element.Id);
                        doomed.Add(element.Id);
                    }
                }
            }
            elements.RemoveAll(e => doomedSet.Contains(e.Id));
            foreach (ElementId id in doomed)
            {
                elementsById.Remove(id);
            }
            return doomed;
        }

        /// <summary>Brings the model up to date after changes. The stand-in's elements work out what they show when read.</summary>
        public void Regenerate()
        {
        }

        /// <summary>The id of the type used by default for new elements of the group; InvalidElementId when the document has none.</summary>
        public ElementId GetDefaultElementTypeId(ElementTypeGroup defaultTypeId)
        {
            if (defaultTypeIds.TryGetValue(defaultTypeId, out ElementId id) && Lookup(id) != null)
            {
                return id;
            }
            Type type = defaultTypeId == ElementTypeGroup.TextNoteType ? typeof(TextNoteType) : typeof(ElementType);
            return elements.FirstOrDefault(type.IsInstanceOfType)?.Id ?? ElementId.InvalidElementId;
        }

        /// <summary>The warnings left in the document by the transactions committed so far.</summary>
        public IList<FailureMessage> GetWarnings()
        {
            return new List<FailureMessage>(warnings);
        }

        /// <summary>Loads the family file; false when it is loaded already or there is no such file.</summary>
        public bool LoadFamily(string filename)
        {
            return LoadFamily(filename, out Family _);
        }

        /// <summary>
        /// Loads the family file (the stand-in's form, see <see cref="ModelFile.ReadFamily"/>); the family takes the
        /// file's name. False (and null) when a family of that name is loaded already or there is no such file.
        /// </summary>
        public bool LoadFamily(string filename, out Family family)
        {
            family = null;
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentException("The file name is empty.", nameof(filename));
            }
            EnsureModifiable();
            string path = filename.Replace('\\', '/');
            string name = System.IO.Path.GetFileNameWithoutExtension(path);
            if (!System.IO.File.Exists(path) || elements.OfType<Family>().Any(f => f.Name == name))
            {
                return false;
            }
            family = ModelFile.ReadFamily(this, path, name);
            return true;
        }

        /// <summary>Adds a new element under a new id (in an open transaction); gives it back.</summary>
        internal T AddElement<T>(T element) where T : Element
        {
            EnsureModifiable();
            return AddElement(element, NewId());
        }

        /// <summary>Adds a new element under the id given (one taken from <see cref="NewId"/>, or a fixed one).</summary>
        internal T AddElement<T>(T element, ElementId id) where T : Element
        {
            if (elementsById.ContainsKey(id))
            {
                throw new InvalidOperationException("The id " + id + " is in use.");
            }
            element.Id = id;
            element.Document = this;
            elements.Add(element);
            elementsById.Add(id, element);
            ParameterBindings.Bind(element);
            return element;
        }

        /// <summary>A new element id: the counter's next value that no element has.</summary>
        internal ElementId NewId()
        {
            while (elementsById.ContainsKey(new ElementId(nextId)))
            {
                nextId++;
            }
            return new ElementId(nextId++);
        }

        /// <summary>Throws unless a transaction is open (or a model file is being read).</summary>
        internal void EnsureModifiable()
        {
            if (!loading && openTransaction == null)
            {
                throw new InvalidOperationException("The document cannot be modified: no transaction is open.");
            }
        }

        /// <summary>Makes the view the active one (the host's window shows it).</summary>
        internal void SetActiveView(View view)
        {
            if (!Holds(view))
            {
                throw new ArgumentException("The view is not a view of this document.", nameof(view));
            }
            activeViewId = view.Id;
        }

        /// <summary>Sets the default type of the group.</summary>
        internal void SetDefaultElementTypeId(ElementTypeGroup group, ElementId typeId)
        {
            defaultTypeIds[group] = typeId;
        }

        /// <summary>
        /// Posts a failure about the elements in the open transaction; it is handled when the transaction commits
        /// (an unresolved error rolls it back, warnings stay). The resolution, when given, is what
        /// <see cref="FailuresAccessor.ResolveFailure"/> does.
        /// </summary>
        internal void PostFailure(FailureDefinitionId failureId, FailureSeverity severity, ICollection<ElementId> elementIds,
            string description = null, Action resolution = null)
        {
            if (openTransaction == null)
            {
                return;
            }
            postedFailures.Add(new FailureMessageAccessor(failureId, severity, elementIds, description ?? failureId.Name, resolution));
        }

        /// <summary>
        /// Moves, copies' offsets or turns the elements, the members of groups among them and what they host; the
        /// fittings joined to them come along and the pipes joined to them follow (see <see cref="MEPJoints"/>).
        /// </summary>
        internal void TransformElements(IEnumerable<Element> moved, Transform transform)
        {
            EnsureModifiable();
            var all = new List<Element>(moved.Select(e => e.Self).Distinct());
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i] is Group group)
                {
                    all.AddRange(group.Members.Where(m => !all.Contains(m)));
                }
            }
            foreach (FamilyInstance hosted in elements.OfType<FamilyInstance>())
            {
                if (!all.Contains(hosted) && all.Any(e => e.Id == hosted.HostId))
                {
                    all.Add(hosted);
                }
            }
            MEPJoints.AddInlineParts(all);
            foreach (Element element in all)
            {
                element.TransformBy(transform);
            }
            MEPJoints.FollowMoved(all);
        }

        internal void BeginTransaction(Transaction transaction)
        {
            if (openTransaction != null)
            {
                throw new InvalidOperationException("A transaction is already open in the document.");
            }
            openTransaction = transaction;
            postedFailures.Clear();
        }

        /// <summary>Ends the open transaction (and any sub-transaction left open in it).</summary>
        internal void EndTransaction(Transaction transaction)
        {
            if (openTransaction == transaction)
            {
                openTransaction = null;
                postedFailures.Clear();
                foreach (SubTransaction sub in openSubTransactions)
                {
                    sub.Started = false;
                }
                openSubTransactions.Clear();
            }
        }

        internal void BeginSubTransaction(SubTransaction subTransaction)
        {
            if (openTransaction == null)
            {
                throw new InvalidOperationException("A sub-transaction can only be started inside an open transaction.");
            }
            openSubTransactions.Add(subTransaction);
        }

        /// <summary>Ends the sub-transaction, which must be the innermost one open.</summary>
        internal void EndSubTransaction(SubTransaction subTransaction)
        {
            if (openSubTransactions.LastOrDefault() != subTransaction)
            {
                throw new InvalidOperationException("Only the innermost open sub-transaction can end.");
            }
            openSubTransactions.RemoveAt(openSubTransactions.Count - 1);
        }

        internal bool HasOpenSubTransactions => openSubTransactions.Count > 0;

        internal void BeginGroup(TransactionGroup group)
        {
            if (openTransaction != null)
            {
                throw new InvalidOperationException("A transaction group cannot start while a transaction is open.");
            }
            openGroups.Add(group);
        }

        /// <summary>Ends the group, which must be the innermost one open, with no transaction open.</summary>
        internal void EndGroup(TransactionGroup group)
        {
            if (openTransaction != null)
            {
                throw new InvalidOperationException("A transaction group cannot end while a transaction is open.");
            }
            if (openGroups.LastOrDefault() != group)
            {
                throw new InvalidOperationException("Only the innermost open transaction group can end.");
            }
            openGroups.RemoveAt(openGroups.Count - 1);
        }

        /// <summary>Keeps the warnings left by a committed transaction.</summary>
        internal void AddWarnings(IEnumerable<FailureMessage> messages)
        {
            warnings.AddRange(messages);
        }
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A type of a loadable family; must be active before instances are placed. It carries its type parameters,
    /// and the instance parameters (with their default values) that each new instance of it gets.
    /// </summary>
    public class FamilySymbol : ElementType
    {
        internal FamilySymbol()
        {
        }

        /// <summary>The family the type belongs to.</summary>
        public Family Family
        {
            get { return Document?.GetElement(FamilyId) as Family; }
        }

        internal ElementId FamilyId { get => Get(ElementId.InvalidElementId); set => Set(value); }

        /// <summary>The instance parameters of the family, with the values new instances start with.</summary>
        internal List<Parameter> InstanceParameters { get; } = new List<Parameter>();

        /// <summary>The connectors the family puts on each new instance (see <see cref="MEPModel.For"/>).</summary>
        internal List<ConnectorDefinition> ConnectorDefinitions { get; } = new List<ConnectorDefinition>();

        public bool IsActive { get => Get<bool>(); private set => Set(value); }

        public void Activate()
        {
            if (!IsActive)
            {
                Document?.EnsureModifiable();
                IsActive = true;
            }
        }

        internal override bool DependsOn(ElementId id)
        {
            return base.DependsOn(id) || FamilyId == id;
        }
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A parameter definition of a shared parameter file.</summary>
    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(ExternalDefinitionCreationOptions options)
            : base(options.Name, options.Type)
        {
            Visible = options.Visible;
            UserModifiable = options.UserModifiable;
        }

        /// <summary>The id that identifies the parameter in every document it is bound in.</summary>
        internal Guid GUID { get; } = Guid.NewGuid();

        internal bool Visible { get; }

        internal bool UserModifiable { get; }
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>The host application; the host (example or test) makes it.</summary>
    public class Application
    {
        public Application()
        {
        }

        /// <summary>The factory of plain objects (category sets, bindings, geometry options).</summary>
        public Creation.Application Create { get; } = new Creation.Application();

        /// <summary>The path of the shared parameter file.</summary>
        public string SharedParametersFilename { get; set; } = string.Empty;

        /// <summary>Raised after a transaction changed a document.</summary>
        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;

        /// <summary>The shared parameter file at <see cref="SharedParametersFilename"/>; null when there is none.</summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            return DefinitionFile.Open(SharedParametersFilename);
        }

        /// <summary>Opens a model file of the stand-in's own JSON form (see <see cref="ModelFile"/>) as a new document.</summary>
        public Document OpenDocumentFile(string filename)
        {
            return ModelFile.Read(this, filename);
        }

        internal void OnDocumentChanged(DocumentChangedEventArgs args)
        {
            DocumentChanged?.Invoke(this, args);
        }
    }
}

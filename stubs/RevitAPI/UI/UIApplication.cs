// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    public class UIApplication
    {
        public UIApplication(Application application)
        {
            Application = application;
        }

        public Application Application { get; }

        /// <summary>The document shown in the host's window, null when none is open.</summary>
        public UIDocument ActiveUIDocument { get; set; }

        /// <summary>Opens the model file (see <see cref="Application.OpenDocumentFile"/>) and makes it the active document.</summary>
        public UIDocument OpenAndActivateDocument(string fileName)
        {
            ActiveUIDocument = new UIDocument(Application.OpenDocumentFile(fileName));
            return ActiveUIDocument;
        }

        /// <summary>The commands posted, in order, for the host to run once the current command has ended.</summary>
        internal List<RevitCommandId> PostedCommands { get; } = new List<RevitCommandId>();

        /// <summary>Asks the host to run the command once the current one has ended (the stand-in records it).</summary>
        public void PostCommand(RevitCommandId commandId)
        {
            PostedCommands.Add(commandId ?? throw new ArgumentNullException(nameof(commandId)));
        }
    }
}

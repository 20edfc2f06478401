// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A dialog: it prints its title and text to standard output and returns the default answer, which is the
    /// first command link when it has any, else Close.
    /// </summary>
    public class TaskDialog
    {
        private readonly List<KeyValuePair<TaskDialogCommandLinkId, string>> links =
            new List<KeyValuePair<TaskDialogCommandLinkId, string>>();

        public TaskDialog(string title)
        {
            Title = title;
        }

        internal string Title { get; }

        public string MainContent { get; set; }

        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent)
        {
            links.Add(new KeyValuePair<TaskDialogCommandLinkId, string>(id, mainContent));
        }

        public TaskDialogResult Show()
        {
            Console.WriteLine("[" + Title + "] " + MainContent);
            foreach (KeyValuePair<TaskDialogCommandLinkId, string> link in links)
            {
                Console.WriteLine("  (" + link.Key + ") " + link.Value);
            }
            return links.Count > 0 ? (TaskDialogResult)(int)links[0].Key : TaskDialogResult.Close;
        }

        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            Console.WriteLine("[" + title + "] " + mainInstruction);
            return TaskDialogResult.Close;
        }
    }
}

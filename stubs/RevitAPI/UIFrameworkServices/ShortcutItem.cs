// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace UIFrameworkServices
{
    /// <summary>A keyboard shortcut for a command: its name, id, keys and ribbon path.</summary>
    public class ShortcutItem
    {
        public ShortcutItem(string commandName, string commandId, string shortcuts, string paths)
        {
            CommandName = commandName;
            CommandId = commandId;
            Shortcuts = shortcuts;
            Paths = paths;
        }

        internal string CommandName { get; }

        internal string CommandId { get; }

        internal string Shortcuts { get; }

        internal string Paths { get; }

        public StType ShortcutType { get; set; }
    }
}

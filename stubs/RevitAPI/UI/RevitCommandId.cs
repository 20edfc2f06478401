// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.UI
{
    /// <summary>The id of a host command, to post it.</summary>
    public class RevitCommandId
    {
        private RevitCommandId(PostableCommand command)
        {
            PostableCommand = command;
        }

        internal PostableCommand PostableCommand { get; }

        public static RevitCommandId LookupPostableCommandId(PostableCommand postableCommand)
        {
            return new RevitCommandId(postableCommand);
        }
    }
}

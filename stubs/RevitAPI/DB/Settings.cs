// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The settings of a document.</summary>
    public class Settings : APIObject
    {
        internal Settings()
        {
        }

        public Categories Categories { get; } = new Categories();
    }
}

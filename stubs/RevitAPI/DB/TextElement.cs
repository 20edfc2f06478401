// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>An element that shows text.</summary>
    public class TextElement : Element
    {
        internal TextElement()
        {
        }

        public string Text { get => Get<string>(); internal set => Set(value); }
    }
}

// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A text note style: its size, font, colour, background and width factor.</summary>
    public class TextNoteType : LineAndTextAttrSymbol
    {
        internal TextNoteType()
        {
            AddParameter(BuiltInParameter.TEXT_SIZE, 2.5 / 304.8);
            AddParameter(BuiltInParameter.TEXT_FONT, "Arial");
            AddParameter(BuiltInParameter.LINE_COLOR, 0);
            AddParameter(BuiltInParameter.TEXT_BACKGROUND, 0);
            AddParameter(BuiltInParameter.TEXT_WIDTH_SCALE, 1.0);
            AddParameter(BuiltInParameter.LINE_PEN_WIDTH, 1);
        }
    }
}

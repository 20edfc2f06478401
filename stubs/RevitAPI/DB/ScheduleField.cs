// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A field (column) of a schedule.</summary>
    public class ScheduleField
    {
        private readonly SchedulableField source;

        internal ScheduleField(SchedulableField source)
        {
            this.source = source;
        }

        /// <summary>The column heading.</summary>
        internal string Name => source.Name;

        /// <summary>Whether the field's values can be totalled: the count and numeric parameters.</summary>
        public bool CanTotal()
        {
            return source.FieldType == ScheduleFieldType.Count
                || source.StorageType == StorageType.Double || source.StorageType == StorageType.Integer;
        }

        /// <summary>The text of the field in the element's row: 1 for the count, else the parameter's value as shown.</summary>
        internal string ValueText(Element element)
        {
            if (source.FieldType == ScheduleFieldType.Count)
            {
                return "1";
            }
            Element owner = source.FieldType == ScheduleFieldType.ElementType ? element.Document.Lookup(element.TypeId) : element;
            Parameter parameter = owner?.ParameterList.Find(p => p.Id == source.ParameterId && p.Definition.Name == source.Name);
            return parameter?.AsValueString() ?? string.Empty;
        }
    }
}

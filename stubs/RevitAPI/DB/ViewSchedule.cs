// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A schedule: a table listing the elements of a category, one row per element. Its header holds its name; its
    /// body holds a row of column headings (the field names) and then one row per element of the category, in the
    /// order of their ids, read from the model when asked.
    /// </summary>
    public class ViewSchedule : TableView
    {
        internal ViewSchedule()
        {
        }

        /// <summary>
        /// A new schedule of the elements of the category (areaSchemeId is for area schedules), named after the
        /// category (房间明细表), without fields.
        /// </summary>
        public static ViewSchedule CreateSchedule(Document document, ElementId categoryId, ElementId areaSchemeId)
        {
            if (document == null || categoryId == null || areaSchemeId == null)
            {
                throw new ArgumentNullException(document == null ? nameof(document) : categoryId == null ? nameof(categoryId) : nameof(areaSchemeId));
            }
            Category category = Enum.IsDefined(typeof(BuiltInCategory), categoryId.IntegerValue)
                ? document.Settings.Categories.get_Item((BuiltInCategory)categoryId.IntegerValue)
                : null;
            if (category == null)
            {
                throw new ArgumentException("The id is not a category of the document.", nameof(categoryId));
            }
            var schedule = new ViewSchedule { Name = category.Name + "明细表" };
            schedule.Definition = new ScheduleDefinition(schedule, categoryId);
            return document.AddElement(schedule);
        }

        /// <summary>The fields (columns) of the schedule.</summary>
        public ScheduleDefinition Definition { get => Get<ScheduleDefinition>(); internal set => Set(value); }

        /// <summary>The sections of the table.</summary>
        public TableData GetTableData()
        {
            return new TableData(this);
        }

        /// <summary>The elements the body lists, one a row after the headings.</summary>
        internal List<Element> Rows()
        {
            return Document.Elements.Where(e => !(e is ElementType) && e.Category != null && e.Category.Id == Definition.CategoryId)
                .OrderBy(e => e.Id.IntegerValue).ToList();
        }

        internal override int RowCount(SectionType sectionType)
        {
            return sectionType == SectionType.Header ? 1 : 1 + Rows().Count;
        }

        internal override int ColumnCount(SectionType sectionType)
        {
            return sectionType == SectionType.Header ? 1 : Definition.Fields.Count;
        }

        internal override string CellText(SectionType sectionType, int row, int column)
        {
            CheckCell(sectionType, row, column);
            if (sectionType == SectionType.Header)
            {
                return Name;
            }
            ScheduleField field = Definition.Fields[column];
            return row == 0 ? field.Name : field.ValueText(Rows()[row - 1]);
        }

        internal override CellType CellTypeOf(SectionType sectionType, int row, int column)
        {
            CheckCell(sectionType, row, column);
            return sectionType == SectionType.Body && row > 0 ? CellType.Parameter : CellType.Text;
        }

        /// <summary>Removing an element's row from the body deletes the element, as deleting it from the schedule in the host does.</summary>
        internal override void RemoveRow(SectionType sectionType, int row)
        {
            if (sectionType != SectionType.Body || row < 1 || row >= RowCount(sectionType))
            {
                throw new ArgumentOutOfRangeException(nameof(row), "Only the rows of elements in the body can be removed.");
            }
            Document.Delete(Rows()[row - 1].Id);
        }

        private void CheckCell(SectionType sectionType, int row, int column)
        {
            if (row < 0 || row >= RowCount(sectionType))
            {
                throw new ArgumentOutOfRangeException(nameof(row));
            }
            if (column < 0 || column >= ColumnCount(sectionType))
            {
                throw new ArgumentOutOfRangeException(nameof(column));
            }
        }
    }
}

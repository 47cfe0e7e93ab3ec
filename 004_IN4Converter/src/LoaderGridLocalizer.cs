/*
 * Replaces four column-menu texts of the grid with Ukrainian ones and leaves every other id to the
 * base localizer.
 */
using System;
using DevExpress.XtraGrid.Localization;

namespace IN4Converter
{
    /// <summary>
    /// Українські тексти інтерфейсу таблиць помилок.
    /// </summary>
    public class LoaderGridLocalizer : GridLocalizer
    {
        public override string GetLocalizedString(GridStringId id)
        {
            switch (id)
            {
                case GridStringId.MenuColumnSortAscending: return "Сортувати за зростанням";
                case GridStringId.MenuColumnSortDescending: return "Сортувати за спаданням";
                case GridStringId.MenuColumnClearSorting: return "Скасувати сортування";
                case GridStringId.MenuColumnBestFit: return "Підібрати ширину";
                // Ids not handled above keep the base localizer's text.
                default: return base.GetLocalizedString(id);
            }
        }
    }
}

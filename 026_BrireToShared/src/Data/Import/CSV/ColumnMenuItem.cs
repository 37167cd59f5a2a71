using System;
using System.Collections.Generic;
using DevExpress.XtraBars;

namespace BrireTo.Shared.Data.Import.CSV
{
    /// <summary>
    /// A column menu item
    /// </summary>
    class ColumnMenuItem : BarButtonItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="barManager">A bar manager</param>
        /// <param name="columnType">Type of column</param>
        /// <param name="columnFormat">Format of column</param>
        /// <param name="subItems">Sub menu items</param>
        /// <param name="handler">Event handler for the menu item click event</param>
        public ColumnMenuItem(BarManager barManager, ColumnType columnType, string columnFormat, BarButtonItem [] subItems, ItemClickEventHandler handler)
        {
            // Initialize
            this.columnType = columnType;
            // An empty format makes the caption show the column type name. A null format is not
            // treated as empty, so it gives a null caption.
            this.columnFormat = columnFormat;
            // Sub items turn the item into a drop-down. The popup is built on barManager, so any
            // caller passing sub items must also pass a bar manager. The overloads without one
            // always pass null sub items.
            if (subItems != null)
            {
                // Configure
                ButtonStyle = BarButtonStyle.DropDown;

                // Add sub items
                PopupMenu popupMenu = new PopupMenu(barManager);
                // The popup holds links to the given items, so the same items must not be disposed
                // while the menu is in use.
                popupMenu.ItemLinks.AddRange(subItems);
                DropDownControl = popupMenu;
            }

            // Configure item
            Caption = (columnFormat == "" ? Column.ToString(columnType): columnFormat);
            // The handler is optional. Drop-down parents built by the three-argument overload have
            // no click handler of their own.
            if (handler != null)
            {
                ItemClick += handler;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="barManager">A bar manager</param>
        /// <param name="columnType">Type of column</param>
        /// <param name="subItems">Sub menu items</param>
        public ColumnMenuItem(BarManager barManager, ColumnType columnType, BarButtonItem [] subItems)
            : this(barManager, columnType, "", subItems, null)
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="columnType">Type of column</param>
        /// <param name="handler">Event handler for the menu item click event</param>
        public ColumnMenuItem(ColumnType columnType, ItemClickEventHandler handler)
            : this(null, columnType, "", null, handler)
        { }
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="columnType">Type of column</param>
        /// <param name="format">Expected format of the column</param>
        /// <param name="handler">Event handler for the menu item click event</param>
        public ColumnMenuItem(ColumnType columnType, string format, ItemClickEventHandler handler)
            : this(null, columnType, format, null, handler)
        { }

        /// <summary>
        /// Gets the type of data that the column should represent
        /// </summary>
        public ColumnType ColumnType
        {
            get { return columnType; }
        }

        /// <summary>
        /// Gets the expected format of the column
        /// </summary>
        public string ColumnFormat
        {
            get { return columnFormat; }
        }

        /// <summary>
        /// Type of column
        /// </summary>
        private ColumnType columnType;
        /// <summary>
        /// Format of column
        /// </summary>
        private string columnFormat;
    }
}

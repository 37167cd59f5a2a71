/*
 * Builds a DataGridView row of plain text cells and supplies its display data through virtual
 * members that return empty, null or false defaults here. Subclasses override these members and
 * may change columnCount and the colour fields the getters return.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrireTo.Controls.Portfolios
{
    public class TransactionBaseItem : DataGridViewRow
    {
        #region Members
        public bool IsExpanded;
        /// <summary>
        /// Read only by CreateCellsInstance, so a change affects only a cell collection created
        /// after it.
        /// </summary>
        protected int columnCount = 12;
        protected Color backColor = Color.Black, foreColor = Color.White;
        #endregion

        #region Properties
        public virtual bool Expandable
        {
            get
            {
                return false;
            }
        }
        public virtual Color BackColor
        {
            get
            {
                return backColor;
            }
        }
        public virtual Color ForeColor
        {
            get
            {
                return foreColor;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Called when the row needs its cells; adds columnCount text cells, e.g. 12 by default, or
        /// 11 after a subclass decrements the count.
        /// </summary>
        protected override System.Windows.Forms.DataGridViewCellCollection CreateCellsInstance()
        {
            DataGridViewCellCollection RetVal = new DataGridViewCellCollection(this);

            for (int i = 0; i < columnCount; i++)
            {
                RetVal.Add(new DataGridViewTextBoxCell());
            }

            return RetVal;
        }
        public virtual void Update()
        {
            
        }
        public virtual object Object
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Defaults to null for every index; subclasses map the column index to a cell value.
        /// </summary>
        public virtual object this[int index] 
        {
            get 
            {
                return null;
            }
        }
        public virtual string Format(int index)
        {
            return string.Empty;
        }
        #endregion
    }
}

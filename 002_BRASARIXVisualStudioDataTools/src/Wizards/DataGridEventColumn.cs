/*
 * Read-only grid column whose cell text comes from subscribers to EventGetText rather than from
 * formatting the cell value. Painting asks the handler for text, passing the row source, the row
 * number and the bound value. It then fills the cell with the table's normal or selection colors
 * and draws the text on one line. Editing and committing do nothing.
 */
using System.Windows.Forms;
using System.Drawing;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    public class DataGridEventColumn : DataGridColumnStyle
    {

        public DataGridEventColumn() : base() { }

        private event DataGridEventColumnEvent eGetText;

        public event DataGridEventColumnEvent EventGetText
        {
            add { eGetText += value; }
            remove { eGetText -= value; }
        }


        private string OnGetText(CurrencyManager rowSource, int rowNum, object rowData)
        {
            try
            {
                // With no subscriber the delegate is null and the call throws, so the cell shows
                // empty text; a handler that throws gives the same result. With several
                // subscribers, only the last one's return value is used.
                return eGetText(rowSource, rowNum, rowData);
            }
            catch
            {
                return string.Empty;
            }
        }

        protected override void Abort(int rowNum)
        {
            // do nothing
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // do nothing            
        }

        /// <summary>
        /// Commit always reports success, so the grid accepts the row without storing anything from
        /// this column.
        /// </summary>
        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            return true;
        }

        protected override int GetMinimumHeight()
        {
            // return the minimum height of a row
            return 2;
        }

        protected override int GetPreferredHeight(Graphics g, object val)
        {
            // Preferred height is the font height plus 2, which matches the 2-pixel top offset
            // used when painting. For example, a 13-pixel font gives 15.
            return FontHeight + 2;
        }

        protected override Size GetPreferredSize(Graphics g, object val)
        {
            return new Size(50, FontHeight + 2);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            Paint(g, bounds, source, rowNum, alignToRight);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            string text = OnGetText(source, rowNum, GetColumnValueAtRow(source, rowNum));
            Brush backBrush = new SolidBrush(this.DataGridTableStyle.BackColor);
            Brush foreBrush = new SolidBrush(this.DataGridTableStyle.ForeColor);

            Rectangle r = bounds;

            StringFormat stringFormat = new StringFormat();

            if (this.DataGridTableStyle.DataGrid.IsSelected(rowNum))
            {
                backBrush.Dispose();
                foreBrush.Dispose();
                backBrush = new SolidBrush(this.DataGridTableStyle.SelectionBackColor);
                foreBrush = new SolidBrush(this.DataGridTableStyle.SelectionForeColor);
            }


            if (alignToRight)
            {
                stringFormat.FormatFlags = StringFormatFlags.DirectionRightToLeft;
            }

            switch (this.Alignment)
            {
                case System.Windows.Forms.HorizontalAlignment.Left:
                    stringFormat.Alignment = StringAlignment.Near;
                    break;
                case System.Windows.Forms.HorizontalAlignment.Right:
                    stringFormat.Alignment = StringAlignment.Far;
                    break;
                case System.Windows.Forms.HorizontalAlignment.Center:
                    stringFormat.Alignment = StringAlignment.Center;
                    break;
            }

            stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
            g.FillRectangle(backBrush, r);
            // You should align vertically if you need to!
            r.Offset(0, 2);
            // The text rectangle starts 2 pixels below the cell top and is shortened by the same
            // amount, so it stays inside the cell.
            r.Height -= 2;
            g.DrawString(text, DataGridTableStyle.DataGrid.Font, foreBrush, r, stringFormat);
            stringFormat.Dispose();
            backBrush.Dispose();
            foreBrush.Dispose();
        }


    }
}

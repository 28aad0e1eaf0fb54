/*
 * Combo box for wizard grids that swallows key-up messages and looks up an item's value or display
 * text by index or by value. Each lookup changes the selection briefly inside BeginUpdate and
 * EndUpdate. It reads SelectedValue, or reads the property named by DisplayMember on SelectedItem
 * through reflection, then restores the earlier selection. Errors during a lookup are swallowed
 * and yield empty text.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    /// <summary>
    /// Provides methods to add the behavior of a combo box to an existing DataGridTextBoxColumn.
    /// </summary>
    /// <remarks>
    /// <para>You must use the GetValueText methods when dealing with enum and get value.</para>
    /// </remarks>
    public class DataGridComboBox : ComboBox
    {
        private const Int32 WM_KEYUP = 0x0101;

        protected override void WndProc(ref Message message)
        {
            // Key-up messages are dropped before the base control's message handling sees them.
            if (message.Msg == WM_KEYUP) return;
            base.WndProc(ref message);
        }


        /// <summary>
        /// Get the value at the specified index of the combo box items.
        /// </summary>
        /// <param name="index">Index of the items in the collection. This is the index of 
        /// the list, not the combo box list content.
        /// </param>
        /// <returns>The text of the value at the specified index.
        /// </returns>
        /// <remarks>
        /// It uses the SelectedValue property, which can draw the
        /// combo box. If this is a problem, you can ->BeginUpdate before, and ->EndUpdate after.
        /// </remarks>
        public string GetValueText(Int32 index)
        {
            if (index < 0 || index >= Items.Count)
            {
                throw new IndexOutOfRangeException("Invalid index.");
            }
            String text = String.Empty;
            Int32 orgIndex = -1;
            try
            {
                this.BeginUpdate();
                // Setting SelectedIndex raises the control's selection events. The saved index is
                // put back afterwards, and a saved -1 restores no selection.
                orgIndex = this.SelectedIndex;
                this.SelectedIndex = index;
                // If any step throws, the catch leaves the result empty; the finally block still
                // restores the earlier selection.
                text = this.SelectedValue.ToString();
            }
            catch
            {
            }
            finally
            {
                this.SelectedIndex = orgIndex;
                this.EndUpdate();
            }
            return text;
        }




        /// <summary>
        /// Get the text at the specified index of the combo box items
        /// </summary>
        /// <param name="index">Index of the items in the collection. This is the index of 
        /// the list, not the combo box list content.</param>
        /// <returns>The text of the displayed indexed value. This is if the combo box is 
        /// using a DataSource and Displayed and Value members.</returns>
        /// <remarks>
        /// It uses the SelectedItem property, wich requeries the original list o items, and can draw the combo box.
        /// If is this a problem, you can ->BeginUpdate before, and ->EndUpdate after
        /// </remarks>
        public string GetDisplayText(Int32 index)
        {
            if (index < 0 || index >= Items.Count)
            {
                throw new IndexOutOfRangeException("Invalid index.");
            }

            String text = String.Empty;
            int orgIndex = -1;

            try
            {
                this.BeginUpdate();
                orgIndex = this.SelectedIndex;
                this.SelectedIndex = index;
                // The property named by DisplayMember is looked up on the item's runtime type. An
                // empty DisplayMember, or an item without that property, therefore throws.
                text = this.SelectedItem.GetType().GetProperty(this.DisplayMember).GetValue(SelectedItem, null).ToString();
            }
            catch
            {
                // On any failure this returns the value text of the requested index. The finally
                // block then restores the earlier selection and runs EndUpdate.
                return this.GetValueText(index);
            }
            finally
            {
                this.SelectedIndex = orgIndex;
                this.EndUpdate();
            }
            return text;
        }


        /// <summary>
        /// Retrieve the display member at from value specified
        /// </summary>
        /// <param name="value">the value to select and map with the dsiplay member</param>
        public string GetDisplayText(object value)
        {
            String text = String.Empty;

            int orgIndex = -1;
            try
            {
                this.BeginUpdate();
                orgIndex = this.SelectedIndex;
                // Any exception from selecting by value or from reading the display property
                // leaves the result empty.
                this.SelectedValue = value;
                text = this.SelectedItem.GetType().GetProperty(this.DisplayMember).GetValue(SelectedItem, null).ToString();
            }
            catch
            {

            }
            finally
            {
                // Restoring in the finally block puts the original selection back even after a
                // failed lookup, as the index-based overloads do.
                this.SelectedIndex = orgIndex;
                this.EndUpdate();
            }
            return text;
        }




        /// <summary>
        /// Returns one entry per item, in item order. If reading an item fails, that entry and all
        /// later entries stay null, while earlier entries keep their text.
        /// </summary>
        public string[] GetDisplayText()
        {
            String[] texts = new String[this.Items.Count];
            int orgIndex = -1;

            try
            {
                this.BeginUpdate();
                orgIndex = this.SelectedIndex;

                int i = 0;
                for (i = 0; i < Items.Count; i++)
                {
                    this.SelectedIndex = i;
                    texts[i] = this.SelectedItem.GetType().GetProperty(this.DisplayMember).GetValue(SelectedItem, null).ToString();
                }
            }
            catch
            {
            }
            finally
            {
                this.SelectedIndex = orgIndex;
                this.EndUpdate();
            }

            return texts;
        }
    }
}

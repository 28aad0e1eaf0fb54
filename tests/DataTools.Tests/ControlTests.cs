/*
 * Checks two DataGrid helper controls. DataGridComboBox must turn item indexes or values into
 * value and display texts. DataGridEventColumn must paint whatever its EventGetText handler
 * returns for each cell. The column test draws a grid into a bitmap and counts dark pixels, so it
 * compares the amount of ink instead of reading text back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.Wizards;
using Xunit;

namespace DataTools.Tests
{
    public class ControlTests
    {
        /// <summary>
        /// Row type for the combo's data source: Id serves as the value member and Name as the
        /// display member.
        /// </summary>
        public class Item
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }

        [Fact]
        public void ComboBoxLooksUpValuesAndDisplayTexts()
        {
            using (Form form = new Form())
            {
                DataGridComboBox combo = new DataGridComboBox();
                form.Controls.Add(combo);
                combo.DataSource = new List<Item> { new Item { Id = 7, Name = "seven" }, new Item { Id = 8, Name = "eight" } };
                combo.DisplayMember = "Name";
                combo.ValueMember = "Id";
                form.Show();
                // An int argument is an item index: index 1 gives value text "8" and display text
                // "eight". A boxed object argument is looked up as a value instead, so 7 gives
                // "seven". With no argument, all display texts come back in item order.
                Assert.Equal("8", combo.GetValueText(1));
                Assert.Equal("eight", combo.GetDisplayText(1));
                Assert.Equal("seven", combo.GetDisplayText((object)7));
                Assert.Equal(new[] { "seven", "eight" }, combo.GetDisplayText());
                // Indexes outside 0 to Count-1 throw, both above the range (2) and below it (-1).
                Assert.Throws<IndexOutOfRangeException>(() => combo.GetValueText(2));
                Assert.Throws<IndexOutOfRangeException>(() => combo.GetDisplayText(-1));
                combo.SelectedIndex = 0;
                // With a display member that matches no property, the display text falls back to
                // the value text, so item 1 reads "8". Changing the member leaves the selection
                // alone.
                combo.DisplayMember = "Missing";
                Assert.Equal("8", combo.GetDisplayText(1));
                Assert.Equal(0, combo.SelectedIndex);

                DataGridComboBox plain = new DataGridComboBox();
                form.Controls.Add(plain);
                plain.Items.AddRange(new object[] { "a", "b" });
                plain.SelectedIndex = 1;
                // Plain strings with no value member give an empty value text, and the lookup
                // doesn't disturb the selection at index 1.
                Assert.Equal(string.Empty, plain.GetValueText(0));
                Assert.Equal(1, plain.SelectedIndex);
            }
        }

        [Fact]
        public void EventColumnPaintsTheTextItsHandlerGives()
        {
            // Six wide letters must leave more dark pixels than an empty string, which shows the
            // column paints the handler's text.
            Assert.True(InkIn("WWWWWW") > InkIn(string.Empty));
        }

        /// <summary>
        /// Binds a two-row table to a grid styled with a DataGridEventColumn whose handler returns
        /// text for every cell. It draws the grid into a 200 by 100 bitmap and returns the number
        /// of pixels with brightness under 0.3.
        /// </summary>
        private static int InkIn(string text)
        {
            DataTable table = new DataTable("Rows");
            table.Columns.Add("Value", typeof(int));
            table.Rows.Add(1);
            table.Rows.Add(2);
            List<int> rows = new List<int>();
            DataGridEventColumn column = new DataGridEventColumn();
            column.MappingName = "Value";
            // rowData is the cell's int value; the handler records it so the test can check both
            // rows were asked for.
            column.EventGetText += (source, rowNum, rowData) => { rows.Add((int)rowData); return text; };
            DataGridTableStyle style = new DataGridTableStyle();
            // The style's MappingName must equal the table name "Rows", or the grid won't apply
            // this column style.
            style.MappingName = "Rows";
            style.GridColumnStyles.Add(column);
            using (Form form = new Form())
            using (DataGrid grid = new DataGrid { Bounds = new Rectangle(0, 0, 200, 100) })
            using (Bitmap bitmap = new Bitmap(200, 100))
            {
                grid.TableStyles.Add(style);
                grid.DataSource = table;
                form.Controls.Add(grid);
                form.Show();
                grid.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 100));
                // Painting may call the handler more than once per row, so duplicates are dropped
                // and the values sorted before comparing with rows 1 and 2.
                Assert.Equal(new[] { 1, 2 }, rows.Distinct().OrderBy(row => row));
                int ink = 0;
                for (int x = 0; x < bitmap.Width; x++)
                {
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        ink += bitmap.GetPixel(x, y).GetBrightness() < 0.3 ? 1 : 0;
                    }
                }

                return ink;
            }
        }
    }
}

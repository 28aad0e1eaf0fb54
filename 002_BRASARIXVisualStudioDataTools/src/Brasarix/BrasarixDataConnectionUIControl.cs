/*
 * The provider's panel of the Add Connection dialog: one text box for each connection property,
 * loaded from the properties the host hands over and written back to them as the user types.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data;

namespace BRASARIX.VisualStudio.DataTools.Brasarix
{
    internal class BrasarixDataConnectionUIControl : DataConnectionUIControl
    {
        private static readonly string[] propertyNames = { "Host", "Port", "Server Name", "Database Name", "User ID", "Password" };
        private readonly TextBox[] textBoxes = new TextBox[propertyNames.Length];
        private bool loading;

        public BrasarixDataConnectionUIControl()
        {
            SuspendLayout();
            for (int i = 0; i < propertyNames.Length; i++)
            {
                Label label = new Label();
                label.AutoSize = true;
                label.Location = new Point(3, 6 + (i * 27));
                label.Text = propertyNames[i] + ":";
                TextBox textBox = new TextBox();
                textBox.AccessibleName = propertyNames[i];
                textBox.Location = new Point(100, 3 + (i * 27));
                textBox.Name = "textBox" + propertyNames[i].Replace(" ", string.Empty);
                textBox.Size = new Size(230, 20);
                textBox.UseSystemPasswordChar = propertyNames[i] == "Password";
                textBox.TextChanged += new EventHandler(this.textBox_TextChanged);
                textBoxes[i] = textBox;
                Controls.Add(label);
                Controls.Add(textBox);
            }

            Size = new Size(340, 6 + (propertyNames.Length * 27));
            ResumeLayout(false);
        }

        public override void LoadProperties()
        {
            loading = true;
            for (int i = 0; i < propertyNames.Length; i++)
            {
                textBoxes[i].Text = Convert.ToString(ConnectionProperties[propertyNames[i]]);
            }

            loading = false;
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            if (loading || ConnectionProperties == null)
            {
                return;
            }

            int i = Array.IndexOf(textBoxes, sender);
            string value = textBoxes[i].Text.Trim();
            ConnectionProperties[propertyNames[i]] = value.Length == 0 ? null : value;
        }
    }
}

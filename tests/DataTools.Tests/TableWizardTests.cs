/*
 * Runs the table wizard end to end against a throwaway database, and calls its model and SQL
 * classes directly. Most tests run a data-view command through TestDatabase.Execute and steer the
 * wizard that command opens with a drive callback. Run collects the text of every message box
 * raised along the way. Next, Find, AddColumn, Choose and AddForeignKey act on named controls
 * inside named steps, so a drive callback must click Next in step order before it uses a later
 * step's controls. Assertions then read the resulting schema back through Schema and flatten it
 * with Rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.Common;
using BRASARIX.VisualStudio.DataTools.Wizards;
using Microsoft.VisualStudio.Data;
using Xunit;

namespace DataTools.Tests
{
    public class TableWizardTests
    {
        const string Parent = "CREATE TABLE Parent (Id INTEGER NOT NULL, CONSTRAINT Parent_PK PRIMARY KEY (Id))";
        /// <summary>
        /// Child has one key of each kind: a primary key on Id, a unique key on Code and a foreign
        /// key from ParentId to Parent. The open and copy tests therefore find every key step
        /// populated.
        /// </summary>
        const string Child = "CREATE TABLE Child (Id INTEGER NOT NULL, Code CHAR(8) NOT NULL, ParentId INTEGER NULL, "
            + "CONSTRAINT Child_PK PRIMARY KEY (Id), CONSTRAINT Child_UK UNIQUE (Code), "
            + "CONSTRAINT Child_FK FOREIGN KEY (ParentId) REFERENCES Parent (Id))";

        [Fact]
        public void CreateMakesTableWithKeys()
        {
            using (TestDatabase db = new TestDatabase(Parent))
            {
                // Each Next moves one step, so the order of calls below matters: name, columns,
                // primary key, unique key and foreign key are filled in turn, and the last two
                // clicks pass review and finish.
                List<string> boxes = Run(() => db.Execute(CommonDataViewCommands.cmdidCreateTable, DataViewHierarchyAccessor.RootItemId), wizard =>
                {
                    Next(wizard);
                    Find<TextBox>(wizard, "TableName", "textBoxTableName").Text = "Child";
                    Next(wizard);
                    AddColumn(wizard, "Id", "Integer", null, false);
                    AddColumn(wizard, "Code", "Char", "8", false);
                    AddColumn(wizard, "ParentId", "Integer", null, true);
                    Next(wizard);
                    Choose(wizard, "AddPrimaryKey", "Id");
                    Next(wizard);
                    // A unique key has to exist before a column can be chosen into it. The Indexes
                    // assertion below shows that this first key gets a _1 suffix.
                    Find<Button>(wizard, "AddUniqueKey", "buttonAddUK").PerformClick();
                    Choose(wizard, "AddUniqueKey", "Code");
                    Next(wizard);
                    AddForeignKey(wizard, "Parent", "ParentId", "Id");
                    Next(wizard);
                    Next(wizard);
                });

                // An empty list means no message box appeared, so no step refused to advance.
                Assert.Empty(boxes);
                Assert.Equal(new[] { "Id:INTEGER:False", "Code:Char:False", "ParentId:INTEGER:True" },
                    Rows(db.Schema("VS.Columns", null, "Child"), "Name", "UserDataType", "Nullable"));
                Assert.Equal(new[] { "Child_PK:Id" }, Rows(db.Schema("PrimaryKeys", null, "Child"), "PK_NAME", "COLUMN_NAME"));
                // Generated unique and foreign key names carry a numeric suffix (Child_UK_1,
                // Child_FK_1), while the primary key is expected as Child_PK.
                Assert.Equal(new[] { "Child_UK_1:Code" }, Rows(db.Schema("Indexes", null, "Child"), "INDEX_NAME", "COLUMN_NAME"));
                Assert.Equal(new[] { "Child_FK_1:Parent:Id:ParentId" }, Rows(db.Schema("ForeignKeys", null, "Child"), "FK_NAME", "FK_TABLE_NAME", "FK_COLUMN_NAME", "PK_COLUMN_NAME"));
                // Node fails through First if no hierarchy item is named Child, so this checks
                // that the new table is reachable as a node.
                db.Node("Child");
            }
        }

        [Fact]
        public void OpenShowsTableAndCloses()
        {
            using (TestDatabase db = new TestDatabase(Parent, Child))
            {
                string nextText = null;
                string columns = null;
                DialogResult result = DialogResult.None;
                Run(() => db.Execute(CommonDataViewCommands.cmdidOpenDefinition, db.Node("Child")), wizard =>
                {
                    Next(wizard);
                    Next(wizard);
                    // Opening an existing table fills the AddColumn list with its columns in table
                    // order.
                    columns = string.Join(",", Find<ListBox>(wizard, "AddColumn", "listBoxColumns").Items.Cast<object>());
                    Next(wizard);
                    Next(wizard);
                    Next(wizard);
                    // This value is read on the last step. There the next button must show the
                    // Close_Text resource, and clicking it must end the dialog with OK.
                    nextText = Find<Button>(wizard, null, "next").Text;
                    Next(wizard);
                    result = wizard.DialogResult;
                });

                Assert.Equal("Id,Code,ParentId", columns);
                Assert.Equal(BRASARIX.VisualStudio.DataTools.Wizards.Resources.Close_Text, nextText);
                Assert.Equal(DialogResult.OK, result);
            }
        }

        [Fact]
        public void EditChangesColumnsAndKeysAndKeepsRows()
        {
            // T combines a column to drop (Old), one to make NOT NULL (Keep), one to key (Code)
            // and an existing foreign key. It also holds one row, which must survive the ALTER
            // statements.
            using (TestDatabase db = new TestDatabase(Parent, "CREATE TABLE T (Id INTEGER NOT NULL, Old CHAR(4), Keep INTEGER, Code CHAR(8) NULL, "
                + "PId INTEGER NULL, CONSTRAINT T_FK FOREIGN KEY (PId) REFERENCES Parent (Id))", "INSERT INTO T VALUES (1, 'o', 2, 'c', NULL)"))
            {
                string sql = null;
                List<string> boxes = Run(() => db.Execute(CommonDataViewCommands.cmdidUpdateDefinition, db.Node("T")), wizard =>
                {
                    Next(wizard);
                    Next(wizard);
                    ListBox columns = Find<ListBox>(wizard, "AddColumn", "listBoxColumns");
                    // Index 1 is Old. Once Old is removed, index 1 becomes Keep, whose nullability
                    // is switched off next.
                    columns.SelectedIndex = 1;
                    Find<Button>(wizard, "AddColumn", "buttonRemove").PerformClick();
                    columns.SelectedIndex = 1;
                    Find<CheckBox>(wizard, "AddColumn", "checkBoxAllowNull").Checked = false;
                    AddColumn(wizard, "Added", "Integer", null, true);
                    Next(wizard);
                    Next(wizard);
                    Find<Button>(wizard, "AddUniqueKey", "buttonAddUK").PerformClick();
                    Choose(wizard, "AddUniqueKey", "Code");
                    Next(wizard);
                    // Index 0 selects the existing T_FK, which the following click removes.
                    Find<ComboBox>(wizard, "AddForeignKey", "comboBoxForeignKeys").SelectedIndex = 0;
                    Find<Button>(wizard, "AddForeignKey", "buttonRemoveFK").PerformClick();
                    Next(wizard);
                    // The review step's SQL is read before the final Next applies it.
                    sql = Find<TextBox>(wizard, "ReviewSqlEdit", "textBoxSql").Text;
                    Next(wizard);
                });

                // The expected script orders its statements as follows: drop foreign key, drop
                // column, alter column, add column, add unique key. Each statement ends in a
                // semicolon and they are joined by CRLF.
                Assert.Equal("ALTER TABLE T DROP CONSTRAINT T_FK;\r\nALTER TABLE T DROP COLUMN Old;\r\nALTER TABLE T ALTER COLUMN Keep Integer NOT NULL;\r\n"
                    + "ALTER TABLE T ADD Added Integer NULL;\r\nALTER TABLE T ADD CONSTRAINT T_UK_1 UNIQUE (Code);", sql);
                Assert.Empty(boxes);
                Assert.Equal(new[] { "Id:False", "Keep:False", "Code:True", "PId:True", "Added:True" }, Rows(db.Schema("VS.Columns", null, "T"), "Name", "Nullable"));
                Assert.Equal(new[] { "T_UK_1:Code" }, Rows(db.Schema("Indexes", null, "T"), "INDEX_NAME", "COLUMN_NAME"));
                Assert.Empty(db.Schema("ForeignKeys", null, "T").Rows);
                DbCommand command = ((DbConnection)db.Connection.ConnectionSupport.ProviderObject).CreateCommand();
                command.CommandText = "SELECT count(*) FROM T WHERE Id = 1 AND Keep = 2 AND Code = 'c'";
                // count(*) comes back as a long, so 1L means exactly the seeded row kept its Id,
                // Keep and Code values.
                Assert.Equal(1L, command.ExecuteScalar());
            }
        }

        [Fact]
        public void CopyMakesUnderscore2Table()
        {
            using (TestDatabase db = new TestDatabase(Parent, Child))
            {
                List<string> boxes = Run(() => db.Execute(CommonDataViewCommands.cmdidCopyDefinition, db.Node("Child")), wizard =>
                {
                    // Seven clicks pass every step without changes, so the copy takes the source
                    // definition as loaded.
                    for (int i = 0; i < 7; i++)
                    {
                        Next(wizard);
                    }
                });

                Assert.Empty(boxes);
                // SQLite keeps the type names as written: CHAR in Child, Char in the copy.
                Assert.Equal(Rows(db.Schema("VS.Columns", null, "Child"), "Name", "UserDataType", "Nullable", "Length").Select(row => row.ToUpperInvariant()),
                    Rows(db.Schema("VS.Columns", null, "Child_2"), "Name", "UserDataType", "Nullable", "Length").Select(row => row.ToUpperInvariant()));
                // Copied constraint names get the new table name as a prefix, so Child_PK becomes
                // Child_2_Child_PK.
                Assert.Equal(new[] { "Child_2_Child_PK:Id" }, Rows(db.Schema("PrimaryKeys", null, "Child_2"), "PK_NAME", "COLUMN_NAME"));
                Assert.Equal(new[] { "Child_2_Child_FK:Parent:Id:ParentId" }, Rows(db.Schema("ForeignKeys", null, "Child_2"), "FK_NAME", "FK_TABLE_NAME", "FK_COLUMN_NAME", "PK_COLUMN_NAME"));
                db.Node("Child_2");
            }
        }

        [Fact]
        public void ForeignKeyGridShowsEachKeysOwnMappings()
        {
            using (TestDatabase db = new TestDatabase(Parent, "CREATE TABLE Other (Id INTEGER NOT NULL)"))
            {
                List<string> shown = new List<string>();
                Run(() => db.Execute(CommonDataViewCommands.cmdidCreateTable, DataViewHierarchyAccessor.RootItemId), wizard =>
                {
                    Next(wizard);
                    Find<TextBox>(wizard, "TableName", "textBoxTableName").Text = "Kid";
                    Next(wizard);
                    AddColumn(wizard, "ParentId", "Integer", null, true);
                    Next(wizard);
                    Next(wizard);
                    Next(wizard);
                    // The first key picks only the parent column Id, leaving its foreign column
                    // empty. The second maps ParentId to Id, and then its table is switched to
                    // Other.
                    AddForeignKey(wizard, "Parent", null, "Id");
                    AddForeignKey(wizard, "Parent", "ParentId", "Id");
                    Find<ComboBox>(wizard, "AddForeignKey", "comboBoxTableNameFK").SelectedItem = "Other";
                    ComboBox keys = Find<ComboBox>(wizard, "AddForeignKey", "comboBoxForeignKeys");
                    DataGridView grid = Find<DataGridView>(wizard, "AddForeignKey", "dataGridViewForeignKeyMapping");
                    // Each key is selected in turn so that the grid is read back for that key
                    // alone.
                    for (int key = 0; key < 2; key++)
                    {
                        keys.SelectedIndex = key;
                        // IsNewRow skips the grid's empty append row. Cell 0 holds the foreign
                        // column and cell 1 the parent column, joined as foreign>parent.
                        shown.Add(string.Join(",", grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).Select(row => row.Cells[0].Value + ">" + row.Cells[1].Value)));
                    }
                });

                // A parent column picked first, before its foreign column; a mapping to Parent
                // dropped when the key's table became Other.
                Assert.Equal(new[] { ">Id", "" }, shown);
            }
        }

        [Fact]
        public void CopyNamesOfLongTableStayApartAndEnd()
        {
            // The table name is twenty characters long and prefixes all three of its constraint
            // names.
            const string Long = "ABCDEFGHIJKLMNOPQRST";
            using (TestDatabase db = new TestDatabase("CREATE TABLE " + Long + " (Id INTEGER NOT NULL, Code INTEGER, Name CHAR(8), CONSTRAINT "
                + Long + "_PK PRIMARY KEY (Id), CONSTRAINT " + Long + "_UK1 UNIQUE (Code), CONSTRAINT " + Long + "_UK2 UNIQUE (Name))"))
            {
                // With copy set and Create state, PopulateTable builds the copy's model without
                // any UI. Its chosen name is then taken by a real table, so a second copy has to
                // pick another name.
                Table first = Utilities.PopulateTable("Pervasive", db.Accessor, db.Node(Long), true, WizardState.Create);
                db.Connection.Command.ExecuteWithoutResults("CREATE TABLE " + first.TableName + " (Id INTEGER)", (int)CommandType.Text, null, 0);
                Table second = null;
                // The second copy runs on a background thread. If it loops forever, the Join times
                // out after ten seconds and fails the test instead of hanging the run.
                Thread copy = new Thread(() => second = Utilities.PopulateTable("Pervasive", db.Accessor, db.Node(Long), true, WizardState.Create)) { IsBackground = true };
                copy.Start();

                Assert.True(copy.Join(10000), "copying a second time did not end");
                // The names are compared ignoring case, so a name differing only in letter case
                // counts as a clash.
                Assert.NotEqual(first.TableName, second.TableName, StringComparer.OrdinalIgnoreCase);
                string[] keys = { second.PrimaryKeyDetail.PrimaryKeyName, second.UniqueKeys[0].UniqueKeyName, second.UniqueKeys[1].UniqueKeyName };
                // The primary key and both unique key names are all derived from the same long
                // name, yet all three must differ.
                Assert.Equal(3, keys.Distinct().Count());
            }
        }

        [Fact]
        public void CreateTableSqlWritesSizesDefaultsAndNullability()
        {
            List<DataType> types = DataTypes.GetDataTypes("Pervasive", WizardState.Create);
            Table table = new Table(WizardState.Create);
            table.TableName = "T";
            // Name has a length and a default containing a quote. The expected SQL doubles the
            // quote ('it''s') and writes DEFAULT before NOT NULL.
            table.AddColumn(new Column { ColumnName = "Name", ColumnDataType = Type(types, "Char"), IsLengthField = true, Length = 10, IsAllowNull = false, DefaultValue = "it's" });
            table.AddColumn(new Column { ColumnName = "Price", ColumnDataType = Type(types, "Decimal"), IsPrecisionField = true, Precision = 10, Scale = 2 });
            // Total sets neither the length flag nor the precision flag, so no size is written.
            // Its nullability is left at the default, which yields NULL.
            table.AddColumn(new Column { ColumnName = "Total", ColumnDataType = Type(types, "Numeric") });
            // Identity with an empty default and IsAllowNull false is expected to get neither a
            // DEFAULT nor a null clause.
            table.AddColumn(new Column { ColumnName = "Id", ColumnDataType = Type(types, "Identity"), IsAllowNull = false, DefaultValue = "" });

            // Each column sits on its own four-space-indented line. Columns are separated by a
            // comma and CRLF, and the provider enum is cast to int for the call.
            Assert.Equal("CREATE TABLE T (\r\n    Name Char(10) DEFAULT 'it''s' NOT NULL,\r\n    Price Decimal(10,2) NULL,\r\n    Total Numeric NULL,\r\n    Id Identity\r\n)",
                ReviewSql.CreateTableSql(table, (int)ProviderType.Pervasive));
        }

        [Fact]
        public void TableNameStopsOnExistingName()
        {
            using (TestDatabase db = new TestDatabase(Parent))
            {
                bool stayed = false;
                List<string> boxes = Run(() => db.Execute(CommonDataViewCommands.cmdidCreateTable, DataViewHierarchyAccessor.RootItemId), wizard =>
                {
                    Next(wizard);
                    // PARENT differs from the existing Parent only in case. It must still be
                    // rejected: the TableName step stays visible and one message box names the
                    // table.
                    Find<TextBox>(wizard, "TableName", "textBoxTableName").Text = "PARENT";
                    Next(wizard);
                    stayed = wizard.GetStep("TableName").Visible;
                });

                Assert.True(stayed);
                Assert.Single(boxes);
                Assert.Contains("PARENT", boxes[0]);
            }
        }

        [Fact]
        public void AddForeignKeyStopsOnMissingKeyMapping()
        {
            using (TestDatabase db = new TestDatabase(Parent))
            {
                bool stayed = false;
                List<string> boxes = Run(() => db.Execute(CommonDataViewCommands.cmdidCreateTable, DataViewHierarchyAccessor.RootItemId), wizard =>
                {
                    Next(wizard);
                    Find<TextBox>(wizard, "TableName", "textBoxTableName").Text = "Child";
                    Next(wizard);
                    AddColumn(wizard, "ParentId", "Integer", null, true);
                    Next(wizard);
                    Next(wizard);
                    Next(wizard);
                    // Both columns are null, so the key is added with a table but no column
                    // mapping.
                    AddForeignKey(wizard, "Parent", null, null);
                    Next(wizard);
                    stayed = wizard.GetStep("AddForeignKey").Visible;
                });

                // AddForeignKey checks a key without mappings twice, and says so each time.
                Assert.True(stayed);
                Assert.NotEmpty(boxes);
                // Every box raised must carry this same message.
                Assert.All(boxes, box => Assert.Equal("Foreign key Child_FK_1 has no column mapping.", box));
            }
        }

        /// <summary>
        /// Runs action; the table wizard it opens is driven by drive, posted to the wizard's message
        /// loop so that message boxes it raises are answered (OK) and their texts returned. The
        /// wizard is cancelled if drive leaves it open.
        /// </summary>
        static List<string> Run(Action action, Action<AddTableWizard> drive)
        {
            List<string> boxes = new List<string>();
            ExceptionDispatchInfo failure = null;
            // Ui.Run calls the handler once for each distinct form that becomes visible. Any form
            // that is not the wizard is treated as a message box: its text is recorded and it is
            // closed with OK.
            Ui.Run(action, form =>
            {
                AddTableWizard wizard = form as AddTableWizard;
                if (wizard == null)
                {
                    boxes.Add(BoxText(form));
                    Ui.Click(form, "OK");
                    return;
                }

                // BeginInvoke queues drive to run after the handler returns and Ui.Run restarts
                // its timer. Message boxes raised while drive is blocked in them are then answered
                // by later timer ticks.
                wizard.BeginInvoke((Action)(() =>
                {
                    // An exception from drive is captured rather than thrown into the wizard's
                    // message loop. It is rethrown with its original stack once action returns.
                    try { drive(wizard); }
                    catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
                    // Cancelling a wizard that drive left open lets ShowDialog return, so action,
                    // and with it Ui.Run, can finish.
                    if (wizard.Visible) wizard.DialogResult = DialogResult.Cancel;
                }));
            });
            failure?.Throw();
            return boxes;
        }

        /// <summary>
        /// The message of a message box: Mono draws it, keeping it in the form's msgbox_text.
        /// </summary>
        static string BoxText(Form box)
        {
            // The field is read through reflection. When it does not exist, the box's text falls
            // back to the joined texts of its child controls.
            FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return text == null ? Ui.Texts(box) : (string)text.GetValue(box);
        }

        static T Find<T>(AddTableWizard wizard, string step, string name) where T : Control
        {
            // A null step searches the whole wizard, which is how the shared next button is found.
            return Ui.Find<T>(step == null ? (Control)wizard : wizard.GetStep(step), name);
        }

        static void Next(AddTableWizard wizard)
        {
            Find<Button>(wizard, null, "next").PerformClick();
        }

        static void AddColumn(AddTableWizard wizard, string name, string type, string length, bool allowNull)
        {
            Find<Button>(wizard, "AddColumn", "buttonAdd").PerformClick();
            Find<TextBox>(wizard, "AddColumn", "textBoxColumnName").Text = name;
            ComboBox types = Find<ComboBox>(wizard, "AddColumn", "comboBoxDataType");
            // First throws when no item's text equals the type name, so a misspelt type fails the
            // test at once.
            types.SelectedItem = types.Items.Cast<object>().First(item => item.ToString() == type);
            if (length != null)
            {
                Find<TextBox>(wizard, "AddColumn", "textBoxLength").Text = length;
            }
            Find<CheckBox>(wizard, "AddColumn", "checkBoxAllowNull").Checked = allowNull;
        }

        static void Choose(AddTableWizard wizard, string step, string column)
        {
            ListBox available = Find<ListBox>(wizard, step, "listBoxAvailableColumns");
            // Clearing first makes the given column the only selected item, so buttonSelect moves
            // just that one.
            available.SelectedItems.Clear();
            available.SelectedItem = available.Items.Cast<object>().First(item => item.ToString() == column);
            Find<Button>(wizard, step, "buttonSelect").PerformClick();
        }

        /// <summary>
        /// Adds a foreign key to parent and, where given, picks column and parentColumn in the
        /// grid's first row as a user's pick in its combo cells does.
        /// </summary>
        static void AddForeignKey(AddTableWizard wizard, string parent, string column, string parentColumn)
        {
            Find<Button>(wizard, "AddForeignKey", "buttonAddFK").PerformClick();
            Find<ComboBox>(wizard, "AddForeignKey", "comboBoxTableNameFK").SelectedItem = parent;
            DataGridView grid = Find<DataGridView>(wizard, "AddForeignKey", "dataGridViewForeignKeyMapping");
            string[] values = { column, parentColumn };
            for (int cell = 0; cell < 2; cell++)
            {
                if (values[cell] == null) continue;
                // Making the cell current and calling BeginEdit makes the grid create its
                // combo-box editing control for that cell.
                grid.CurrentCell = grid.Rows[0].Cells[cell];
                grid.BeginEdit(false);
                DataGridViewComboBoxEditingControl editor = (DataGridViewComboBoxEditingControl)grid.EditingControl;
                editor.SelectedItem = values[cell];
                // A click on an item raises SelectionChangeCommitted, which EditingControlShowing hooked.
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { EventArgs.Empty });
                // EndEdit commits the picked value into the cell before the next cell is edited.
                grid.EndEdit();
            }
        }

        static DataType Type(List<DataType> types, string name)
        {
            return types[Utilities.GetDataTypeIndex(types, name)];
        }

        static string[] Rows(DataTable table, params string[] columns)
        {
            // Each row becomes the named columns' values joined by colons, for example
            // Child_PK:Id. Convert.ToString turns DBNull into an empty string.
            return table.Rows.Cast<DataRow>().Select(row => string.Join(":", columns.Select(column => Convert.ToString(row[column])))).ToArray();
        }
    }
}

/*
 * Lets the user build a view's table and column list by moving items from a tree of the
 * connection's tables into a second tree of chosen tables and columns. On load it takes the View
 * object that the ViewName step created, so both steps edit one shared instance. It fills the left
 * tree with table names, each with a placeholder child that is replaced by real column names only
 * when the table is expanded or added whole. The right tree is the working state: showing the step
 * rebuilds it from View.SelectedTables, and Next writes it back as one TableForView per table
 * node. Next stays enabled only while the right tree holds at least one table.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.WizardFramework;



namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    internal class SelectTables : BaseStep
    {
        #region member variable
        /// <summary>
        /// Text of the placeholder child; PopulateTableColumns treats a first child with this text,
        /// compared case-insensitively, as a sign that the columns are not loaded yet.
        /// </summary>
        private const string c_LazyLoadColumns = "Please Wait...";
        /// <summary>
        /// Shared with the ViewName step and null until OnLoad runs.
        /// </summary>
        private View viewInstance = null;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelViewNameSelectTable;
        private System.Windows.Forms.TextBox textBoxViewName;
        private System.Windows.Forms.Label labelTableColumns;
        private System.Windows.Forms.TreeView treeViewTableColumns;
        private System.Windows.Forms.Button buttonSelectTables;
        private System.Windows.Forms.Button buttonRemoveSelection;
        private System.Windows.Forms.Label labelSelectedColumn;
        private System.Windows.Forms.TreeView treeViewSelectedColumns;
        #endregion

        #region Constructor
        public SelectTables()
            : base()
        {
            Name = "SelectTables";
            NextStep = "ReviewSqlView";
            PreviousStep = "ViewName";
            InitializeComponent();

        }
        #endregion

        #region Overrides

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            StepTitle = Resources.SelectTableStepTitle_Text;
            // Relies on the ViewName step having loaded first, since its OnLoad creates the View;
            // a missing step, or one of another type, leaves viewName null and the next line
            // throws.
            ViewName viewName = Wizard.GetStep("ViewName") as ViewName;
            viewInstance = viewName.ViewDetail;


            PopulateTableNamesTree();
        }

        protected override void OnNext()
        {
            // Clearing keeps the same list instance and stops repeated Next and Back trips from
            // adding the same tables again.
            if (viewInstance.SelectedTables != null)
            {
                viewInstance.SelectedTables.Clear();
                // reset the collection
            }
            // Each top node is a table and its children are its columns, so Orders with Id and
            // Total becomes TableName Orders plus AddColumn Id, then Total, in tree order.
            for (int i = 0; i < treeViewSelectedColumns.Nodes.Count; i++)
            {
                TableForView aTableInfo = new TableForView();
                aTableInfo.TableName = treeViewSelectedColumns.Nodes[i].Text;
                foreach (TreeNode col in treeViewSelectedColumns.Nodes[i].Nodes)
                {
                    aTableInfo.AddColumn(col.Text);
                }
                // The list is created only when the first table is added, so an empty tree leaves
                // a null SelectedTables as it was.
                if (viewInstance.SelectedTables == null)
                {
                    viewInstance.SelectedTables = new List<TableForView>();
                }
                viewInstance.SelectedTables.Add(aTableInfo);
            }

            
            base.OnNext();
        }
        protected override void OnShowStep(ShowStepEventArgs e)
        {
            base.OnShowStep(e);
            // The name was fixed on the previous step, so it is only shown here in a read-only
            // box.
            textBoxViewName.Text = viewInstance.ViewName;

            // Restores the earlier choices when the user returns from a later step.
            PopulateViewItems();
            EnableDisableNextButton();
        }
        #endregion


        #region private methods

        private void PopulateViewItems()
        {
            // On the first show SelectedTables is null, so the right tree is left as it is rather
            // than cleared.
            if (viewInstance.SelectedTables != null)
            {
                treeViewSelectedColumns.Nodes.Clear();
                for (int i = 0; i < viewInstance.SelectedTables.Count; i++)
                {
                    TreeNode node = new TreeNode();
                    node.Text = viewInstance.SelectedTables[i].TableName;
                    foreach (string s in viewInstance.SelectedTables[i].SelectedColumns)
                    {
                        node.Nodes.Add(s);
                    }

                    treeViewSelectedColumns.Nodes.Add(node);
                }
            }
        }

        void PopulateTableColumns(TreeNode node)
        {
            // Queries each table at most once: after loading, the first child is a real column, so
            // later expansions skip the query.
            if (node.FirstNode.Text.Equals(c_LazyLoadColumns, StringComparison.InvariantCultureIgnoreCase))
            {
                Cursor.Current = Cursors.WaitCursor;
                // The placeholder goes first so it does not stay among the column names.
                node.Nodes.RemoveAt(0);   // Remove dummy node
                // Asks for the columns of the table named by the node's text within the view's
                // schema, and adds each row's Name value as a child.
                DataTable columnData = Utilities.GetColumnCollection(viewInstance.ViewSchema, node.Text, Wizard.DataViewHierarchyAccessor.Connection);
                for (int i = 0; i < columnData.Rows.Count; i++)
                {
                    DataRow row = columnData.Rows[i];
                    node.Nodes.Add(row["Name"].ToString());
                }
                Cursor.Current = Cursors.Default;
            }
        }
       
        private void PopulateTableNamesTree()
        {
            Cursor.Current = Cursors.WaitCursor;

            DataTable dt = Utilities.GetTableCollection(viewInstance.ViewSchema, Wizard.DataViewHierarchyAccessor.Connection);
            treeViewTableColumns.Nodes.Clear();
            foreach (DataRow dr in dt.Rows)
            {
                treeViewTableColumns.Nodes.Add(dr["TABLE_NAME"].ToString());
            }
            for (int i = 0; i < treeViewTableColumns.Nodes.Count; i++)
            {
                // A child node makes the tree draw an expand marker, and expanding raises
                // BeforeExpand, where the real columns are loaded.
                treeViewTableColumns.Nodes[i].Nodes.Add(c_LazyLoadColumns);
            }
            Cursor.Current = Cursors.Default;
        }

        private void EnableDisableNextButton()
        {
            if (treeViewSelectedColumns.Nodes.Count == 0)
            {
                Wizard.NextEnabled = false;

            }
            else
            {
                Wizard.NextEnabled = true;

            }
        }

        #endregion



        #region Event Handler


        private void buttonSelectTables_Click(object sender, EventArgs e)
        {
            TreeNode nodeToDel = treeViewTableColumns.SelectedNode;
            if (nodeToDel != null)
            {
                TreeNode parentNode = nodeToDel.Parent;
                TreeNode colNode = new TreeNode();
                // A node with a parent is a column; a node without one is a whole table.
                if (parentNode != null)
                {
                    //To add column node
                    //Check to see if we need to add the parent node first.
                    int i = Utilities.FindNodeIndex(treeViewSelectedColumns.Nodes, nodeToDel.Parent.Text);
                    if (i != -1)
                    {
                        // top node already  exists, just add this child node
                        // check to see if column has already being added
                        int j = Utilities.FindNodeIndex(treeViewSelectedColumns.Nodes[i].Nodes, nodeToDel.Text);
                        if (j == -1)
                        {
                            treeViewSelectedColumns.Nodes[i].Nodes.Add(nodeToDel.Text);
                        }
                    }
                    else
                    {
                        // The table is not on the right yet, so a new table node is made holding
                        // only this column; picking Orders.Total alone yields Orders with one
                        // child, Total.
                        colNode.Text = parentNode.Text;
                        colNode.Nodes.Add(nodeToDel.Text);
                        treeViewSelectedColumns.Nodes.Add(colNode);
                    }
                }
                else
                {  // We're going to " select * " So add the whole table
                    // but expand node dynamically to describe all columns

                    PopulateTableColumns(nodeToDel);
                    // Don't add it if it already exists in the list
                    int i = Utilities.FindNodeIndex(treeViewSelectedColumns.Nodes, nodeToDel.Text);
                    // Any earlier entry for this table, full or partial, is dropped so the table
                    // appears once, now with every column.
                    if (i != -1)
                    {
                        treeViewSelectedColumns.Nodes.RemoveAt(i);
                    }

                    // Clone copies the node together with its loaded column children, so the left
                    // tree keeps its own nodes.
                    treeViewSelectedColumns.Nodes.Add((TreeNode) nodeToDel.Clone());
                }
            }
            EnableDisableNextButton();
        }

        private void buttonRemoveSelection_Click(object sender, EventArgs e)
        {
            TreeNode nodeToDel = treeViewSelectedColumns.SelectedNode;
            if (nodeToDel != null)
            {
                // A table node is removed together with all its columns.
                if (nodeToDel.Parent == null)
                {
                    treeViewSelectedColumns.Nodes.Remove(nodeToDel);
                    
                }
                else
                {
                    // Removing a table's last column removes the table too, so every table on the
                    // right keeps at least one column; with A and B, removing A leaves B, and then
                    // removing B removes the table.
                    if (nodeToDel.Parent.Nodes.Count == 1)
                    {
                        treeViewSelectedColumns.Nodes.Remove(nodeToDel.Parent);
                    }
                    else
                    {
                        nodeToDel.Remove();
                    }
                }
            }
            // Removing the last table disables Next.
            EnableDisableNextButton();
        }

     
       


        private void treeViewTableColumns_AfterSelect(object sender, TreeViewEventArgs e)
        {
             
            EnableDisableAddToSelectedViewItemsButton();
        }

        private void treeViewTableColumns_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Loads the table's columns just before its placeholder would be shown.
            PopulateTableColumns(e.Node);
        }

        private void treeViewSelectedColumns_AfterSelect(object sender, TreeViewEventArgs e)
        {
            EnableDisableRemoveSelectedViewItemsButton();
        }

        /// <summary>
        /// Remove is usable only while something on the right is selected; the Add button follows
        /// the same rule for the left tree.
        /// </summary>
        private void EnableDisableRemoveSelectedViewItemsButton()
        {
            if (treeViewSelectedColumns.SelectedNode != null)
            {
                buttonRemoveSelection.Enabled = true;
            }
            else
            {
                buttonRemoveSelection.Enabled = false;
            }
        }

        private void EnableDisableAddToSelectedViewItemsButton()
        {
            if (treeViewTableColumns.SelectedNode != null)
            {
                buttonSelectTables.Enabled = true;
            }
            else
            {
                buttonSelectTables.Enabled = false;
            }
        }

        #endregion

        #region Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelViewNameSelectTable = new System.Windows.Forms.Label();
            this.textBoxViewName = new System.Windows.Forms.TextBox();
            this.labelTableColumns = new System.Windows.Forms.Label();
            this.treeViewTableColumns = new System.Windows.Forms.TreeView();
            this.buttonSelectTables = new System.Windows.Forms.Button();
            this.buttonRemoveSelection = new System.Windows.Forms.Button();
            this.labelSelectedColumn = new System.Windows.Forms.Label();
            this.treeViewSelectedColumns = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // Description
            // 
            this.Description.Size = new System.Drawing.Size(589, 72);
            this.Description.Text = Resources.SelectTableStepDescription_Text;
            // 
            // labelViewNameSelectTable
            // 
            this.labelViewNameSelectTable.AccessibleName = "labelViewNameSelectTable";
            this.labelViewNameSelectTable.AutoSize = true;
            this.labelViewNameSelectTable.Location = new System.Drawing.Point(32, 15);
            this.labelViewNameSelectTable.Name = "labelViewNameSelectTable";
            this.labelViewNameSelectTable.Size = new System.Drawing.Size(61, 13);
            this.labelViewNameSelectTable.TabIndex = 1;
            this.labelViewNameSelectTable.Text = Resources.ViewName_Text;
            // 
            // textBoxViewName
            // 
            this.textBoxViewName.AccessibleName = "textBoxViewName";
            this.textBoxViewName.Location = new System.Drawing.Point(120, 13);
            this.textBoxViewName.Name = "textBoxViewName";
            this.textBoxViewName.Size = new System.Drawing.Size(481, 20);
            this.textBoxViewName.ReadOnly = true;
            this.textBoxViewName.TabIndex = 2;
            // 
            // labelTableColumns
            // 
            this.labelTableColumns.AccessibleName = "labelTableColumns";
            this.labelTableColumns.AutoSize = true;
            this.labelTableColumns.Location = new System.Drawing.Point(32, 49);
            this.labelTableColumns.Name = "labelTableColumns";
            this.labelTableColumns.Size = new System.Drawing.Size(133, 13);
            this.labelTableColumns.TabIndex = 3;
            this.labelTableColumns.Text = Resources.ListOfTable_Text;
            // 
            // treeViewTableColumns
            // 
            this.treeViewTableColumns.AccessibleName = "treeViewTableColumns";
            this.treeViewTableColumns.Location = new System.Drawing.Point(32, 78);
            this.treeViewTableColumns.Name = "treeViewTableColumns";
            this.treeViewTableColumns.Size = new System.Drawing.Size(205, 302);
            this.treeViewTableColumns.TabIndex = 4;
            this.treeViewTableColumns.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewTableColumns_AfterSelect);
            this.treeViewTableColumns.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewTableColumns_BeforeExpand);
            // 
            // buttonSelectTables
            // 
            this.buttonSelectTables.AccessibleName = "buttonSelectTables";
            this.buttonSelectTables.Location = new System.Drawing.Point(271, 147);
            this.buttonSelectTables.Name = "buttonSelectTables";
            this.buttonSelectTables.Size = new System.Drawing.Size(88, 23);
            this.buttonSelectTables.TabIndex = 5;
            this.buttonSelectTables.BackgroundImage = Resources.Rightarrow;
            this.buttonSelectTables.BackgroundImageLayout = ImageLayout.Center;
            this.buttonSelectTables.UseVisualStyleBackColor = true;
            this.buttonSelectTables.Click += new System.EventHandler(this.buttonSelectTables_Click);
            // 
            // buttonRemoveSelection
            // 
            this.buttonRemoveSelection.AccessibleName = "buttonRemoveSelection";
            this.buttonRemoveSelection.Location = new System.Drawing.Point(271, 226);
            this.buttonRemoveSelection.Name = "buttonRemoveSelection";
            this.buttonRemoveSelection.Size = new System.Drawing.Size(88, 23);
            this.buttonRemoveSelection.TabIndex = 7;
            this.buttonRemoveSelection.BackgroundImageLayout = ImageLayout.Center;
            this.buttonRemoveSelection.BackgroundImage = Resources.Leftarrow;
            this.buttonRemoveSelection.UseVisualStyleBackColor = true;
            this.buttonRemoveSelection.Click += new System.EventHandler(this.buttonRemoveSelection_Click);
            // 
            // labelSelectedColumn
            // 
            this.labelSelectedColumn.AccessibleName = "labelSelectedColumn";
            this.labelSelectedColumn.AutoSize = true;
            this.labelSelectedColumn.Location = new System.Drawing.Point(396, 49);
            this.labelSelectedColumn.Name = "labelSelectedColumn";
            this.labelSelectedColumn.Size = new System.Drawing.Size(92, 13);
            this.labelSelectedColumn.TabIndex = 8;
            this.labelSelectedColumn.Text = Resources.SelectedColumns_Text;
            // 
            // treeViewSelectedColumns
            // 
            this.treeViewSelectedColumns.AccessibleName = "treeViewSelectedColumns";
            this.treeViewSelectedColumns.Location = new System.Drawing.Point(396, 78);
            this.treeViewSelectedColumns.Name = "treeViewSelectedColumns";
            this.treeViewSelectedColumns.Size = new System.Drawing.Size(205, 302);
            this.treeViewSelectedColumns.TabIndex = 6;
            this.treeViewSelectedColumns.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewSelectedColumns_AfterSelect);
            // 
            // SelectTables
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelSelectedColumn);
            this.Controls.Add(this.treeViewSelectedColumns);
            this.Controls.Add(this.buttonSelectTables);
            this.Controls.Add(this.buttonRemoveSelection);
            this.Controls.Add(this.treeViewTableColumns);
            this.Controls.Add(this.labelTableColumns);
            this.Controls.Add(this.textBoxViewName);
            this.Controls.Add(this.labelViewNameSelectTable);
            this.Size = new System.Drawing.Size(605, 387);
            this.StepDescription = Resources.SelectTableStepDescription_Text;
            this.Controls.SetChildIndex(this.labelViewNameSelectTable, 0);
            this.Controls.SetChildIndex(this.textBoxViewName, 0);
            this.Controls.SetChildIndex(this.labelTableColumns, 0);
            this.Controls.SetChildIndex(this.treeViewTableColumns, 0);
            this.Controls.SetChildIndex(this.buttonRemoveSelection, 0);
            this.Controls.SetChildIndex(this.buttonSelectTables, 0);
            this.Controls.SetChildIndex(this.treeViewSelectedColumns, 0);
            this.Controls.SetChildIndex(this.labelSelectedColumn, 0);
            this.Controls.SetChildIndex(this.Description, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        

    }
}

/*
 * Exercises the provider's connection pieces with xUnit facts. Connection properties parse and
 * compare connection strings, and the UI control and the prompt dialog edit those strings. A
 * connection's support object hands out the provider's service implementations, and the root
 * enumerator and identifier resolver read the open connection. Facts that need a live connection
 * open a TestDatabase in a using block, so it is disposed when the fact ends. Facts with dialogs
 * drive them through Ui.Run, whose callback gets the opened form to fill in and close.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.Brasarix;
using Microsoft.VisualStudio.Data;
using Xunit;

namespace DataTools.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void PropertiesAreCompleteAndEquivalentAsWritten()
        {
            // An empty property set is incomplete, while a string giving only Host already counts
            // as complete.
            Assert.False(new BrasarixConnectionProperties().IsComplete);
            Assert.True(new BrasarixConnectionProperties("Host=db1").IsComplete);
            BrasarixConnectionProperties first = new BrasarixConnectionProperties("Host=db1;Port=1583;User ID=sa;Database Name=demo");
            // Equivalence ignores keyword case and the Password entry: these two strings differ
            // only in letter case and an added Password=x, yet compare equal, while changing Port
            // from 1583 to 1584 breaks equivalence.
            Assert.True(first.EquivalentTo(new BrasarixConnectionProperties("host=db1;port=1583;user id=sa;database name=demo;Password=x")));
            Assert.False(first.EquivalentTo(new BrasarixConnectionProperties("Host=db1;Port=1584;User ID=sa;Database Name=demo")));
            // Port=0 and an empty Host are treated the same as leaving them out, so a fresh
            // property set matches this string.
            Assert.True(new BrasarixConnectionProperties().EquivalentTo(new BrasarixConnectionProperties("Port=0;Host=")));
        }

        [Fact]
        public void AddConnectionEditsThePropertiesAndThePromptAsksForThePassword()
        {
            BrasarixConnectionProperties properties = new BrasarixConnectionProperties("Port=1583");
            BrasarixDataConnectionUIControl control = new BrasarixDataConnectionUIControl();
            // Initialize binds the control to this properties object and LoadProperties copies its
            // values into the text boxes; the Port box reads 1583 only after both calls.
            control.Initialize(properties);
            control.LoadProperties();
            Assert.Equal("1583", Ui.Find<TextBox>(control, "textBoxPort").Text);
            // Typing into the boxes writes straight back into the same properties object, so it
            // becomes complete, and its full string lists Port, Database Name and User ID in the
            // order they were set.
            Ui.Find<TextBox>(control, "textBoxDatabaseName").Text = "demo.db";
            Ui.Find<TextBox>(control, "textBoxUserID").Text = "sa";
            Assert.True(properties.IsComplete);
            Assert.Equal("Port=1583;Database Name=demo.db;User ID=sa", properties.ToFullString(), ignoreCase: true);

            BrasarixDataConnectionSupport support = new BrasarixDataConnectionSupport();
            support.ConnectionString = properties.ToFullString();
            // The dialog opens with the User ID taken from the support object's connection string;
            // clicking OK is what commits the typed password.
            Ui.Run(() => new BrasarixDataConnectionPromptDialog().ShowDialog(support), form =>
            {
                Assert.Equal("sa", Ui.Find<TextBox>(form, "textBoxUserId").Text);
                Ui.Find<TextBox>(form, "textBoxPassword").Text = "secret";
                Ui.Click(form, "OK");
            });
            // The check lowercases the string because only the key and value matter, not how the
            // keyword is cased.
            Assert.Contains("password=secret", support.ConnectionString.ToLowerInvariant());
            // Cancel leaves the connection string untouched, so the password committed by the
            // earlier OK is still there.
            Ui.Run(() => new BrasarixDataConnectionPromptDialog().ShowDialog(support), form => Ui.Click(form, "Cancel"));
            Assert.Contains("password=secret", support.ConnectionString.ToLowerInvariant());
        }

        [Fact]
        public void ConnectionSupportHandsOutTheProviderServices()
        {
            using (TestDatabase db = new TestDatabase())
            {
                // Each request names an abstract base type and must come back as the provider's
                // own subclass.
                DataConnectionSupport support = db.Connection.ConnectionSupport;
                Assert.IsType<BrasarixDataSourceInformation>(support.GetService(typeof(DataSourceInformation)));
                Assert.IsType<BrasarixDataObjectIdentifierResolver>(support.GetService(typeof(DataObjectIdentifierResolver)));
                Assert.IsType<BrasarixDataObjectItemComparer>(support.GetService(typeof(DataObjectItemComparer)));
                Assert.IsType<BrasarixDataObjectSupport>(support.GetService(typeof(DataObjectSupport)));
                Assert.IsType<BrasarixDataViewSupport>(support.GetService(typeof(DataViewSupport)));
            }
        }

        [Fact]
        public void SourceInformationAndRootNodeReadTheConnection()
        {
            using (TestDatabase db = new TestDatabase())
            {
                DataSourceInformation information = db.Connection.SourceInformation;
                // Catalog and database both read "main", the host reads "localhost", and
                // identifiers are quoted with a double quote.
                Assert.Equal("main", information["DefaultCatalog"]);
                Assert.Equal("main", information["Database"]);
                Assert.Equal("localhost", information["Host"]);
                Assert.Equal("\"", information["IdentifierOpenQuote"]);

                BrasarixRootObjectEnumerator enumerator = new BrasarixRootObjectEnumerator();
                enumerator.Connection = db.Connection;
                // An empty type name asks for the root object: the reader yields exactly one row
                // carrying the same three values, and a named type such as Table is rejected.
                DataReader reader = enumerator.EnumerateObjects(string.Empty, null, null, null, null);
                Assert.True(reader.Read());
                Assert.Equal(new object[] { "main", "localhost", "main" }, new[] { reader.GetItem("DefaultCatalog"), reader.GetItem("Host"), reader.GetItem("Database") });
                Assert.False(reader.Read());
                Assert.Throws<NotSupportedException>(() => enumerator.EnumerateObjects("Table", null, null, null, null));
            }
        }

        [Fact]
        public void IdentifiersExpandAndContract()
        {
            using (TestDatabase db = new TestDatabase())
            {
                DataObjectIdentifierResolver resolver = db.Connection.ObjectIdentifierResolver;
                // Expanding a two-part column identifier puts a null catalog in front of the given
                // parts.
                Assert.Equal(new object[] { null, "Orders", "Id" }, resolver.ExpandIdentifier("Column", new object[] { "Orders", "Id" }));
                // Contracting blanks the catalog only when it is exactly "main"; "Main" in another
                // case is kept, so the comparison is case-sensitive.
                Assert.Equal(new object[] { null, "Orders" }, resolver.ContractIdentifier("Table", new object[] { "main", "Orders" }));
                Assert.Equal(new object[] { "Main", "Orders" }, resolver.ContractIdentifier("Table", new object[] { "Main", "Orders" }));
                // An unknown type throws NotSupportedException, three parts for a table throws
                // InvalidOperationException, and a null type throws ArgumentNullException.
                Assert.Throws<NotSupportedException>(() => resolver.ExpandIdentifier("Synonym", null));
                Assert.Throws<InvalidOperationException>(() => resolver.ExpandIdentifier("Table", new object[] { "a", "b", "c" }));
                Assert.Throws<ArgumentNullException>(() => resolver.ContractIdentifier(null, null));
            }
        }
    }
}

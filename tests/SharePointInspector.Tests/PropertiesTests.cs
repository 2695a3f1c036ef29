/*
 * Checks the property grid of the main window and the property table behind it. The first two
 * tests select tree nodes and read the grid through GridValue, including the menu option that
 * hides rows with empty values. The last two call AddProperty and RemoveProperty on a standalone
 * SharePointObjectProperties and show that both act on a row only when exactly one row has the
 * name: otherwise adding appends and removing does nothing.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static SharePointInspector.Tests.FormDriver;

namespace SharePointInspector.Tests
{
    public class PropertiesTests
    {
        private static object GridValue(FSharePointInspector form, string property)
        {
            // Single fails the test when no row, or more than one, has this name in its Property
            // cell.
            return Get<DataGridView>(form, "dataGridView1").Rows.Cast<DataGridViewRow>()
                .Single(r => (string)r.Cells["Property"].Value == property).Cells["Value"].Value;
        }

        [Fact]
        public void SelectingANodeShowsThePropertiesOfItsObject()
        {
            using (FSharePointInspector form = OpenFarm(SampleFarm))
            {
                TreeView tree = Get<TreeView>(form, "treeView1");
                DataGridView grid = Get<DataGridView>(form, "dataGridView1");
                tree.SelectedNode = Expand(form, Child(tree.Nodes[0], "Servers")).Nodes[0];
                Assert.Equal("SPAPP01", GridValue(form, "Name"));
                // The public table dtProperties behind the grid also records each property's type
                // name.
                Assert.Equal("String", form.dtProperties.Select("Property = 'Name'").Single()["Type"]);

                // Asking for the Active Features child and taking its parent asserts that the node
                // two levels above the site collection has that child.
                TreeNode webApp = Child(BrowseTests.Site(form, "http://portal").Parent.Parent, "Active Features").Parent;
                tree.SelectedNode = webApp;
                Assert.Equal("SharePoint - 80", GridValue(form, "Name"));

                tree.SelectedNode = Child(webApp, "Job Definitions");
                // A Job Definitions node shows no properties at all.
                Assert.Equal(0, grid.Rows.Count);
            }
        }

        [Fact]
        public void HideUselessPropertiesHidesTheEmptyValuesAndShowsThemAgain()
        {
            using (FSharePointInspector form = OpenFarm(SampleFarm))
            {
                TreeView tree = Get<TreeView>(form, "treeView1");
                DataGridView grid = Get<DataGridView>(form, "dataGridView1");
                ToolStripMenuItem hide = Get<ToolStripMenuItem>(form, "hideUselessPropertiesToolStripMenuItem");
                TreeNode servers = Expand(form, Child(tree.Nodes[0], "Servers"));
                tree.SelectedNode = servers.Nodes[0];
                int all = grid.Rows.Count;
                // DisplayName holds DBNull here, and it is one of the rows the hide option
                // removes.
                Assert.Equal(DBNull.Value, GridValue(form, "DisplayName"));

                hide.PerformClick();
                // Hiding drops exactly two rows for this server, DisplayName and TypeName, as the
                // next line checks.
                Assert.Equal(all - 2, grid.Rows.Count);
                Assert.DoesNotContain(grid.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells["Property"].Value == "DisplayName" || (string)r.Cells["Property"].Value == "TypeName");

                // The option stays in force for the next object.
                tree.SelectedNode = servers.Nodes[1];
                Assert.Equal(all - 2, grid.Rows.Count);

                hide.PerformClick();
                // A second click turns the option off and brings back every row.
                Assert.Equal(all, grid.Rows.Count);
            }
        }

        [Fact]
        public void AddPropertyUpdatesASingleMatchAndAppendsOtherwise()
        {
            using (SharePointObjectProperties properties = new SharePointObjectProperties())
            {
                // The name holds a single quote, a character that ends a string literal in a
                // DataTable filter expression.
                properties.AddProperty("O'Brien", 1, "Int32", false);
                properties.AddProperty("O'Brien", 2, "Int64", true);
                DataRow row = properties.Data.Rows.Cast<DataRow>().Single();
                Assert.Equal(2, row["Value"]);
                Assert.Equal("Int64", row["Type"]);
                // The second add changed Value and Type of the one matching row but kept its
                // CanBeHidden of false.
                Assert.Equal(false, row["CanBeHidden"]);

                // With two rows of one name, a further add appends a third row.
                properties.Data.Rows.Add("Title", "a", "String", false);
                // Rows go straight into Data so that two rows share a name, a state that
                // AddProperty alone does not produce.
                properties.Data.Rows.Add("Title", "b", "String", false);
                properties.AddProperty("Title", "c", "String", false);
                Assert.Equal(3, properties.Data.Select("Property = 'Title'").Length);
            }
        }

        [Fact]
        public void RemovePropertyRemovesOnlyASingleMatch()
        {
            using (SharePointObjectProperties properties = new SharePointObjectProperties())
            {
                properties.AddProperty("Url", "http://portal", "String", false);
                properties.Data.Rows.Add("Title", "a", "String", false);
                properties.Data.Rows.Add("Title", "b", "String", false);
                // With two Title rows, removal leaves both; the single Url row is removed.
                properties.RemoveProperty("Title");
                properties.RemoveProperty("Url");
                Assert.Equal(new object[] { "Title", "Title" }, properties.Data.Rows.Cast<DataRow>().Select(r => r["Property"]));
            }
        }
    }
}

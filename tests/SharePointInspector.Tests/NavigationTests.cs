/*
 * Checks the navigation window opened from the main tree: which navigation nodes it lists for a
 * site collection and for a web, what a double-click fills in, how delete and refresh act, and
 * that it stays empty for a node with no web. Each test opens the sample farm, selects a node, and
 * runs its assertions inside OpenNavigation's body, which closes the window afterwards and
 * rethrows any failed assertion on the test thread.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static SharePointInspector.Tests.FormDriver;

namespace SharePointInspector.Tests
{
    public class NavigationTests
    {
        private static void DoubleClick(FNavigation navigation, TreeNode node)
        {
            // The private handler is invoked by reflection with a click count of two in place of a
            // real double-click; the sender is the tree that owns the node.
            Call(navigation, "tvNavigationNodes_NodeMouseDoubleClick", node.TreeView, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0));
        }

        [Fact]
        public void ASiteCollectionAndAWebListTheirGlobalNodes()
        {
            using (FSharePointInspector form = OpenFarm(SampleFarm))
            {
                TreeNode portal = BrowseTests.Site(form, "http://portal");
                OpenNavigation(form, portal, navigation =>
                {
                    // Single also asserts that the window shows exactly one root node.
                    TreeNode root = Get<TreeView>(navigation, "tvNavigationNodes").Nodes.Cast<TreeNode>().Single();
                    // The root's text carries the UseShared flag: false for the site collection,
                    // true for the web checked below.
                    Assert.Equal("Navigation (UseShared = False)", root.Text);
                    Assert.Equal(new[] { "Home", "Departments", "Contoso" }, Texts(root));
                    Assert.Equal(new[] { "Human Resources", "Finance" }, Texts(Child(root, "Departments")));
                });

                // The web is reached by expanding the site collection's Websites node, which waits
                // for bwExpand before the child can be looked up.
                TreeNode news = Child(Expand(form, Child(portal, "Websites")), "News");
                OpenNavigation(form, news, navigation =>
                {
                    TreeNode root = Get<TreeView>(navigation, "tvNavigationNodes").Nodes[0];
                    Assert.Equal("Navigation (UseShared = True)", root.Text);
                    Assert.Equal(new[] { "Home", "Archive" }, Texts(root));
                });
            }
        }

        [Fact]
        public void DoubleClickShowsTheDetailsAndDeleteThenRefreshDropsTheNode()
        {
            using (FSharePointInspector form = OpenFarm(SampleFarm))
            {
                OpenNavigation(form, BrowseTests.Site(form, "http://portal"), navigation =>
                {
                    TreeView tree = Get<TreeView>(navigation, "tvNavigationNodes");
                    TreeNode departments = Child(tree.Nodes[0], "Departments");
                    // With no node opened yet, delete is disabled.
                    Assert.False(Get<Button>(navigation, "btDelete").Enabled);

                    DoubleClick(navigation, Child(departments, "Finance"));
                    Assert.Equal("1004", Get<TextBox>(navigation, "txtbxID").Text);
                    Assert.Equal("Finance", Get<TextBox>(navigation, "txtbxTitle").Text);
                    Assert.Equal("/departments/finance", Get<TextBox>(navigation, "txtbxURL").Text);
                    Assert.Equal(new DateTime(2026, 11, 5, 8, 45, 0).ToString(), Get<TextBox>(navigation, "txtbxLastModified").Text);
                    Assert.False(Get<CheckBox>(navigation, "chkbxIsExternal").Checked);
                    Assert.False(Get<CheckBox>(navigation, "chkbxVisible").Checked);
                    Assert.True(Get<Button>(navigation, "btRefresh").Enabled);

                    Get<Button>(navigation, "btDelete").PerformClick();
                    // Deleting leaves the tree as it was; the node is gone only after the parent
                    // is refreshed below.
                    Assert.Equal(new[] { "Human Resources", "Finance" }, Texts(departments));

                    // Refresh on the deleted node reports that it is gone; on its parent, selected
                    // with a single click, it reloads the parent's branch.
                    tree.SelectedNode = Child(departments, "Finance");
                    // Clearing first makes the next assertion see only the boxes shown by this
                    // refresh.
                    Captions.Clear();
                    Click(Get<Button>(navigation, "btRefresh"));
                    Assert.Equal(new[] { "Error" }, Captions);
                    tree.SelectedNode = departments;
                    Click(Get<Button>(navigation, "btRefresh"));
                    // Refreshing the parent reloads its branch without the deleted node, and the
                    // root's other children stay in place.
                    Assert.Equal(new[] { "Human Resources" }, Texts(departments));
                    Assert.Equal(new[] { "Home", "Departments", "Contoso" }, Texts(tree.Nodes[0]));
                });
            }
        }

        [Fact]
        public void ANodeWithoutAWebDisablesTheTree()
        {
            using (FSharePointInspector form = OpenFarm(SampleFarm))
            {
                TreeNode webApp = BrowseTests.Site(form, "http://portal").Parent.Parent;
                OpenNavigation(form, webApp, navigation =>
                {
                    TreeView tree = Get<TreeView>(navigation, "tvNavigationNodes");
                    // The tree is disabled and empty when the selected node, two levels above the
                    // site collection, has no web to read navigation from.
                    Assert.False(tree.Enabled);
                    Assert.Empty(tree.Nodes);
                });
            }
        }
    }
}

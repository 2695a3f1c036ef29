/*
 * Drives the inspector form against farm XML files and checks what its tree and tables show. Every
 * test opens a farm through OpenFarm, expands folder nodes with Expand, and compares child texts,
 * tags or image keys with what the file holds. WebApplication and Site walk a fixed path from the
 * farm node, so the tests that reach a site depend on the sample farm's service and web
 * application names. Two tests write their own small farm to a temp file; the rest use SampleFarm.
 * The feature tests pass DialogResult answers to Expand and compare the collected Captions.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SharePoint.Administration;
using Xunit;
using static SharePointInspector.Tests.FormDriver;

namespace SharePointInspector.Tests
{
    public class BrowseTests
    {
        /// <summary>
        /// Only Services and Web Applications are expanded; the web service node is not, so its Web
        /// Applications folder must already exist under it before any expand.
        /// </summary>
        private static TreeNode WebApplication(FSharePointInspector form)
        {
            TreeNode services = Expand(form, Child(Get<TreeView>(form, "treeView1").Nodes[0], "Services"));
            TreeNode webApps = Expand(form, Child(Child(services, "Microsoft SharePoint Foundation Web Application"), "Web Applications"));
            return Child(webApps, "SharePoint - 80");
        }

        internal static TreeNode Site(FSharePointInspector form, string url)
        {
            return Child(Expand(form, Child(WebApplication(form), "Sites Collections")), url);
        }

        [Fact]
        public void OpenLocalShowsTheFarmWithItsFourFolders()
        {
            // A farm element with only Id and Name: no servers, services, solutions or feature
            // definitions, so all four folders are empty.
            string farmFile = Path.GetTempFileName();
            File.WriteAllText(farmFile, "<Farm Id=\"" + Guid.NewGuid() + "\" Name=\"Small\" />");
            using (FSharePointInspector form = OpenFarm(farmFile))
            {
                TreeView tree = Get<TreeView>(form, "treeView1");
                TreeNode farmNode = tree.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("SPFarm", farmNode.Tag);
                Assert.Equal(new[] { "Servers", "Services", "Solutions", "Feature Definitions" }, Texts(farmNode));
                Assert.Equal(new[] { "SPServers", "SPServices", "SPSolutions", "SPFeatureDefinitions" }, farmNode.Nodes.Cast<TreeNode>().Select(n => n.Tag));
                // Each folder holds one Loading... placeholder until expanded, which is what lets
                // the tree show it as expandable.
                Assert.All(farmNode.Nodes.Cast<TreeNode>(), n => Assert.Equal(new[] { "Loading..." }, Texts(n)));

                // An empty folder loses its placeholder and stays empty.
                Assert.Empty(Expand(form, farmNode.Nodes[0]).Nodes);

                // Without SHAREPOINT_FARM the machine is not joined to a farm: nothing is shown.
                Environment.SetEnvironmentVariable("SHAREPOINT_FARM", null);
                // SPFarm.Local is read again on this click, so the previous farm's node must not
                // survive it.
                Get<ToolStripMenuItem>(form, "openLocalToolStripMenuItem").PerformClick();
                Assert.Empty(tree.Nodes);

                Get<ToolStripMenuItem>(form, "closeToolStripMenuItem").PerformClick();
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void ServersListTheirServiceInstances()
        {
            using (FSharePointInspector form = OpenFarm(SampleFarm))
            {
                TreeNode farmNode = Get<TreeView>(form, "treeView1").Nodes[0];
                TreeNode servers = Expand(form, Child(farmNode, "Servers"));
                Assert.Equal(new[] { "SPAPP01", "SPSQL01" }, Texts(servers));
                // Nodes[1] is SPSQL01 by the order asserted just above; a change in server order
                // would point this lookup at another server.
                TreeNode instances = Expand(form, Child(servers.Nodes[1], "Service Instances"));
                Assert.Equal(new[] { "Microsoft SharePoint Foundation Database (SPSQL01)", "Microsoft SharePoint Foundation Timer" }, Texts(instances));
            }
        }

        [Fact]
        public void ServicesAreSortedAndTheWebServiceListsItsWebApplications()
        {
            using (FSharePointInspector form = OpenFarm(SampleFarm))
            {
                TreeNode services = Expand(form, Child(Get<TreeView>(form, "treeView1").Nodes[0], "Services"));
                // Expected in alphabetical order, as the test's name says; the Search service is
                // named with its instance in parentheses.
                Assert.Equal(new[] { "Microsoft SharePoint Foundation Timer", "Microsoft SharePoint Foundation Web Application", "Search Query and Site Settings Service (SearchQuery)" }, Texts(services));
                Assert.Equal("SPServiceNotInstalled", services.Nodes[2].ImageKey);
                // The Timer service gets no child at all, not even a placeholder, while Nodes[1]
                // has a Web Applications folder.
                Assert.Empty(services.Nodes[0].Nodes);

                TreeNode webApps = Expand(form, Child(services.Nodes[1], "Web Applications"));
                Assert.Equal(new[] { "SharePoint - 80", "SharePoint Central Administration v4" }, Texts(webApps));
            }
        }

        [Fact]
        public void AWebApplicationExpandsItsSixFolders()
        {
            using (FSharePointInspector form = OpenFarm(SampleFarm))
            {
                TreeNode webApp = WebApplication(form);
                // The six folders are present without an Expand call on the web application node
                // itself.
                Assert.Equal(new[] { "Content Databases", "Sites Collections", "Active Features", "Job Definitions", "Alternate Urls", "IIS Settings" }, Texts(webApp));

                TreeNode databases = Expand(form, Child(webApp, "Content Databases"));
                Assert.Equal(new[] { "WSS_Content", "WSS_Content_HR" }, Texts(databases));
                // Read without expanding the database node, so its site list is already filled;
                // note the lower-case "Site collections" here against "Sites Collections" on the
                // web application.
                Assert.Equal(new[] { "http://portal/sites/hr" }, Texts(Child(databases.Nodes[1], "Site collections")));

                TreeNode sites = Expand(form, Child(webApp, "Sites Collections"));
                // The folder gathers the sites of both content databases; the HR site is the one
                // listed under WSS_Content_HR above.
                Assert.Equal(new[] { "http://portal", "http://portal/sites/hr" }, Texts(sites));
                // A site node's first child is its content database name, ahead of its three
                // folders.
                Assert.Equal(new[] { "WSS_Content_HR", "Websites", "Active Features", "Recycle Bin" }, Texts(sites.Nodes[1]));

                Assert.Equal(new[] { "Enterprise Web Application Features", "Standard Web Application Features" }, Texts(Expand(form, Child(webApp, "Active Features"))));
                Assert.Equal(new[] { "Workflow", "Recycle Bin" }, Texts(Expand(form, Child(webApp, "Job Definitions"))));
                // Alternate URLs show as URL plus zone in parentheses; IIS settings show by zone
                // name alone.
                Assert.Equal(new[] { "http://portal (Default)", "http://portal.contoso.local (Intranet)" }, Texts(Expand(form, Child(webApp, "Alternate Urls"))));
                Assert.Equal(new[] { "Default", "Intranet" }, Texts(Expand(form, Child(webApp, "IIS Settings"))));
            }
        }

        [Fact]
        public void ASiteCollectionListsWebsFeaturesAndRecycleBin()
        {
            using (FSharePointInspector form = OpenFarm(SampleFarm))
            {
                TreeNode portal = Site(form, "http://portal");
                TreeNode webs = Expand(form, Child(portal, "Websites"));
                Assert.Equal(new[] { "Portal", "News" }, Texts(webs));
                Assert.Equal(new[] { "Old announcements", "Budget 2025.xlsx" }, Texts(Expand(form, Child(portal, "Recycle Bin"))));

                // A web's folder lists the web's own features, not its site collection's.
                Assert.Equal(new[] { "Standard Site Features" }, Texts(Expand(form, Child(Child(webs, "News"), "Active Features"))));

                // portal.Parent is the already expanded Sites Collections folder, so the HR site
                // is found as a sibling with no second expand.
                TreeNode hr = Child(portal.Parent, "http://portal/sites/hr");
                Assert.Equal(new[] { "Standard Site Collection Features" }, Texts(Expand(form, Child(hr, "Active Features"))));
            }
        }

        [Fact]
        public void SolutionsGetTheImageOfTheirStatus()
        {
            using (FSharePointInspector form = OpenFarm(SampleFarm))
            {
                TreeNode solutions = Expand(form, Child(Get<TreeView>(form, "treeView1").Nodes[0], "Solutions"));
                Assert.Equal(new[] { "contoso.branding.wsp", "contoso.webparts.wsp", "contoso.timerjobs.wsp" }, Texts(solutions));
                // The keys are Solution_ plus the SPObjectStatus name, so Status Disabled gives
                // Solution_Disabled; the list is not sorted, since timerjobs follows webparts.
                Assert.Equal(new[] { "Solution_Online", "Solution_Disabled", "Solution_Provisioning" }, solutions.Nodes.Cast<TreeNode>().Select(n => n.ImageKey));
            }
        }

        [Fact]
        public void FeatureDefinitionsAreGroupedByScopeAndTabled()
        {
            using (FSharePointInspector form = OpenFarm(SampleFarm))
            {
                TreeNode definitions = Expand(form, Child(Get<TreeView>(form, "treeView1").Nodes[0], "Feature Definitions"));
                // The folder order matches SPFeatureScope's order Farm, WebApplication, Site, Web.
                Assert.Equal(new[] { "Farm", "Web Application", "Site Collection", "Site" }, Texts(definitions));
                // Global Web Parts is listed even though its definition is Hidden, as the table
                // check below shows.
                Assert.Equal(new[] { "Spell Checking", "Global Web Parts" }, Texts(definitions.Nodes[0]));
                Assert.Equal(new[] { "Standard Site Features", "Wiki Page Home Page" }, Texts(definitions.Nodes[3]));

                DataTable available = Get<DataTable>(form, "availableFeatures");
                // Eight rows, hidden GlobalWebParts among them; Scope holds the enum name text
                // "Farm" and Hidden a boxed true.
                Assert.Equal(8, available.Rows.Count);
                DataRow hidden = available.Select("Name = 'GlobalWebParts'").Single();
                Assert.Equal("Farm", hidden["Scope"]);
                Assert.Equal(true, hidden["Hidden"]);
            }
        }

        [Fact]
        public void RepairRemovesTheFeatureWhoseDefinitionIsMissing()
        {
            using (FSharePointInspector form = OpenFarm(SampleFarm))
            {
                TreeNode portal = Site(form, "http://portal");
                Captions.Clear();
                // The portal's features include one whose definition the farm lacks; three answers
                // are passed and exactly three captions, Error, Information and Report, are
                // expected in that order.
                TreeNode features = Expand(form, Child(portal, "Active Features"), DialogResult.OK, DialogResult.Yes, DialogResult.OK);

                Assert.Equal(new[] { "Error", "Information", "Report" }, Captions);
                Assert.Equal(new[] { "Standard Site Collection Features", "Workflows" }, Texts(features));
                // The check reaches past the tree into the form's farm field, so the removal must
                // have changed the farm objects, not only the nodes.
                SPWebApplication webApp = Get<SPFarm>(form, "farm").Services.OfType<SPWebService>().Single().WebApplications[0];
                Assert.Equal(2, webApp.Sites[""].Features.Count);
                Assert.All(webApp.Sites[""].Features, f => Assert.NotNull(f.Definition));
            }
        }

        [Fact]
        public void FeaturesThatShareADisplayNameAreBothListed()
        {
            string farmFile = Path.GetTempFileName();
            string[] ids = { Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };
            // Two definitions with different ids and names share the display name Branding, and
            // the web application activates both.
            File.WriteAllText(farmFile, "<Farm Id=\"" + Guid.NewGuid() + "\" Name=\"Twins\">"
                + string.Concat(ids.Select(id => "<FeatureDefinition Id=\"" + id + "\" Name=\"" + id + "\" DisplayName=\"Branding\" Scope=\"WebApplication\" />"))
                + "<WebService Id=\"" + Guid.NewGuid() + "\" TypeName=\"Microsoft SharePoint Foundation Web Application\"><WebApplication Id=\"" + Guid.NewGuid() + "\" Name=\"SharePoint - 80\">"
                + string.Concat(ids.Select(id => "<Feature DefinitionId=\"" + id + "\" />")) + "</WebApplication></WebService></Farm>");
            using (FSharePointInspector form = OpenFarm(farmFile))
            {
                Captions.Clear();
                // Two answers are supplied yet no dialog may appear; both nodes must be listed, so
                // nodes are not merged by their display text.
                TreeNode features = Expand(form, Child(WebApplication(form), "Active Features"), DialogResult.OK, DialogResult.No);
                Assert.Empty(Captions);
                Assert.Equal(new[] { "Branding", "Branding" }, Texts(features));
            }
        }
    }
}

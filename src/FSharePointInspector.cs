using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint;

namespace SharePointInspector
{
    public partial class FSharePointInspector : System.Windows.Forms.Form
    {

        #region Global Members

        SPFarm farm;
        TreeNode currentSelectedNode = null;
        SharePointReferences spRef = null;
        public DataTable dtProperties;
        public object formReturnValue;

        private IContainer components;
        private ImageList sharePointImagesList;
        private BackgroundWorker bwExpand;
        private ToolStrip toolStrip1;
        private ToolStripProgressBar tspbLoading;
        private ToolStripLabel tslLoading;
        private ToolStripLabel tslVersion;
        private ToolStripSeparator toolStripSeparator1;
        private ContextMenuStrip contextMenuStrip1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem onlineHelpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private SplitContainer splitContainer1;
        private GroupBox groupBox1;
        private TreeView treeView1;
        private GroupBox gpbxProperties;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn Property;
        private DataGridViewTextBoxColumn Value;
        private DataGridViewTextBoxColumn Type;
        private ToolStripMenuItem openLocalToolStripMenuItem;
        private ToolStripMenuItem openRemoteToolStripMenuItem;
        private ToolStripMenuItem reportBugToolStripMenuItem;
        private OpenFileDialog openSolutionPackage;
        private BackgroundWorker bwAction;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem hideUselessPropertiesToolStripMenuItem;
        private ToolStripMenuItem hierarchicalDisplayOfContentTypesToolStripMenuItem;

        #endregion

        #region Nodes Expanding

        /// <summary>
        /// Fills availableFeatures and adds four scope folders under the current node. Unlike the
        /// other expanders, it adds nodes directly to the live tree instead of returning a detached
        /// root.
        /// </summary>
        private void ExpandFeaturesDefinition(SharePointReferences spRef)
        {
            if (spRef.currentFarm != null)
            {
                // The table is rebuilt from scratch on each expansion, so rows from an earlier
                // load never stay behind.
                availableFeatures.Clear();

                int total = spRef.currentFarm.FeatureDefinitions.Count;
                int count = 0;
                TreeNode farmFolderNode = new TreeNode("Farm");
                TreeNode wafFolderNode = new TreeNode("Web Application");
                TreeNode sitecollFolderNode = new TreeNode("Site Collection");
                TreeNode siteFolderNode = new TreeNode("Site");

                spRef.currentNode.Nodes.Add(farmFolderNode);
                spRef.currentNode.Nodes.Add(wafFolderNode);
                spRef.currentNode.Nodes.Add(sitecollFolderNode);
                spRef.currentNode.Nodes.Add(siteFolderNode);

                foreach (var featDef in spRef.currentFarm.FeatureDefinitions)
                {
                    count++;
                    // Progress is the percentage of items done, truncated toward zero. For
                    // example, 3 of 8 gives 37, and the last item always gives 100. When the
                    // collection is empty the loop never runs, so a zero total is never divided
                    // by.
                    var prog = (int)(((double)count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);

                    var featureNod = new TreeNode(featDef.DisplayName);
                    featureNod.Name = featDef.Id.ToString();
                    featureNod.Tag = "SPFeatureDefinition|" + featDef.Id.ToString();
                    featureNod.ImageKey = Resource.TreeNodeImage_SPFeatureDefinition;
                    featureNod.SelectedImageKey = Resource.TreeNodeSelectedImage_SPFeatureDefinition;
                    DataRow featDefRow = availableFeatures.NewRow();
                    featDefRow["Id"] = featDef.Id;
                    featDefRow["Name"] = featDef.Name;
                    featDefRow["DisplayName"] = featDef.DisplayName;
                    featDefRow["Scope"] = featDef.Scope;
                    featDefRow["Hidden"] = featDef.Hidden;
                    availableFeatures.Rows.Add(featDefRow);

                    // Every definition gets a table row, but a node only for the four listed
                    // scopes. A definition with any other scope is in the table but not in the
                    // tree.
                    switch (featDef.Scope)
                    {
                        case Microsoft.SharePoint.SPFeatureScope.Farm:
                            
                            farmFolderNode.Nodes.Add(featureNod);
                            break;

                        case Microsoft.SharePoint.SPFeatureScope.WebApplication:
                            
                            wafFolderNode.Nodes.Add(featureNod);
                            break;

                        case Microsoft.SharePoint.SPFeatureScope.Site:
                            
                            sitecollFolderNode.Nodes.Add(featureNod);
                            break;

                        case Microsoft.SharePoint.SPFeatureScope.Web:
                            
                            siteFolderNode.Nodes.Add(featureNod);
                            break;
                    }
                }
                // All rows are marked unchanged, so the table starts with no pending edits.
                availableFeatures.AcceptChanges();
            }

        }

        /// <summary>
        /// Returns a detached root whose children are the farm solutions. The caller is expected to
        /// move these children into the tree.
        /// </summary>
        private TreeNode ExpandSolutions(SharePointReferences spRef)
        {
            var root = new TreeNode();
            if (spRef.currentFarm != null)
            {
                int total = spRef.currentFarm.Solutions.Count;
                int count = 0;
                foreach (SPSolution solution in spRef.currentFarm.Solutions)
                {
                    count++;
                    var prog = (int)((count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);
                    string statustxt = solution.Status.ToString();
                    TreeNode node = new TreeNode(solution.DisplayName);
                    node.Tag = "SPSolution|" + solution.Id.ToString();
                    // The image key is looked up by name from the solution status text, for
                    // example "TreeNodeImage_Solution_" followed by the status. GetString returns
                    // null when no resource matches that name.
                    node.ImageKey =  Resource.ResourceManager.GetString(string.Format("TreeNodeImage_Solution_{0}",statustxt));
                    node.SelectedImageKey = Resource.ResourceManager.GetString(string.Format("TreeNodeSelectedImage_Solution_{0}",statustxt));
                    root.Nodes.Add(node);
                }
            }
            return root;
        }

        /// <summary>
        /// Builds the "Active Features" children for the current web, site collection or web
        /// application. Features whose definition cannot be read become error dialogs instead of
        /// nodes, and the user can then repair them.
        /// </summary>
        private TreeNode ExpandFeatures(SharePointReferences spRef)
        {
            SPFeatureCollection features = null;
            SortedList<string, TreeNode> lstFeatures = new SortedList<string, TreeNode>();
            TreeNode root = new TreeNode();

            try
            {
                
                // This picks the narrowest available scope: the web only when the reference is
                // flagged as web level, then the site collection, then the web application. The
                // repair below acts on whichever collection is chosen here.
                if (spRef.currentWeb != null && spRef.isAtWebLevel)
                {
                    features = spRef.currentWeb.Features;
                }
                else if (spRef.currentSite != null)
                {
                    features = spRef.currentSite.Features;
                }
                else if (spRef.currentWebApp != null)
                {
                    features = spRef.currentWebApp.Features;
                }

                int total = features.Count;
                int count = 0;

                List<Guid> lstMissingFeatures = new List<Guid>();

                foreach (SPFeature feature in features)
                {
                    count++;
                    var prog = (int)(((double)count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);
                    Guid gd = Guid.Empty;
                    try
                    {
                        // The id is read before the definition because reading the definition
                        // throws when it is missing. Then the caught exception still carries the
                        // id, which is kept for the repair step. If reading the id itself throws,
                        // Guid.Empty is what gets recorded.
                        gd = feature.DefinitionId;

                        string featureDisplayName= feature.Definition.DisplayName;
                        TreeNode node = new TreeNode(featureDisplayName);
                        node.Name = featureDisplayName;
                        node.Tag = "SPFeature|" + gd.ToString();
                        node.ImageKey = Resource.TreeNodeImage_SPFeature;
                        node.SelectedImageKey = Resource.TreeNodeSelectedImage_SPFeature;

                        // SortedList keeps the children ordered by display name. Add throws on a
                        // key that is already present, and that exception is caught below like a
                        // missing definition.
                        lstFeatures.Add(featureDisplayName, node);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(String.Format(ex.Message+"\r\nFeature {0} is not available",gd), Resource.Res_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        lstMissingFeatures.Add(gd);
                    }
                }


                // The Yes/No prompt appears only when at least one definition failed to load. If
                // there were no failures, the method skips the prompt and shows no dialog.
                if (lstMissingFeatures.Count>0 && MessageBox.Show(Resource.Res_FeatureDefinitionMissing, "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StringBuilder sb = new StringBuilder();
                    
                    for (int i = 0; i < lstMissingFeatures.Count; i++)
                    {
                        Guid missingFeatureId = lstMissingFeatures[i];
                        try
                        {
                            // Adding by id with force set to true tries to reactivate the feature
                            // in the scope whose collection was picked above. If that throws, the
                            // next step force-removes the same id, so each missing id ends up
                            // either reinstated or removed, and the report gets one line for it.
                            features.Add(missingFeatureId, true);
                            sb.AppendLine(string.Format(Resource.Res_FeatureReinstalled, missingFeatureId));
                        }
                        catch (Exception)
                        {
                            // This only runs when the forced add threw. Any exception from this
                            // remove is not caught here; it goes to the outer handler and skips
                            // the report.
                            features.Remove(missingFeatureId, true);
                            sb.AppendLine(string.Format(Resource.Res_FeatureRemoved, missingFeatureId));
                        }
                        
                       
                    }
                    MessageBox.Show(sb.ToString(), "Report", MessageBoxButtons.OK, MessageBoxIcon.Information);
               
                }

          
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resource.Res_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // This runs even after the outer catch, so every node built before a failure is still
            // returned, in display-name order.
            foreach (string item in lstFeatures.Keys)
            {
                root.Nodes.Add(lstFeatures[item]);
            }

            return root;
        }

        /// <summary>
        /// Each server gets a "Service Instances" child holding a placeholder node, so that child
        /// shows an expand arrow and its real content loads only when it is opened.
        /// </summary>
        private TreeNode ExpandServers(SharePointReferences spRef)
        {
            TreeNode node = new TreeNode();
            if (spRef.currentFarm != null)
            {

                int total = spRef.currentFarm.Servers.Count;
                int count = 0;

                //
                //Servers
                //
                foreach (SPServer server in spRef.currentFarm.Servers)
                {
                    count++;
                    var prog = (int)(((double)count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);
                    TreeNode childNode = new TreeNode(server.Name);
                    childNode.Tag = "SPServer|" + server.Id;
                    TreeNode si = new TreeNode("Service Instances");
                    si.Tag = "SPServiceInstances";
                    si.ImageKey = Resource.TreeNodeImage_SPServerInstances;
                    si.SelectedImageKey = Resource.TreeNodeSelectedImage_SPServerInstances;
                    childNode.Nodes.Add(si);
                    AddDummyNode(si);
                    node.Nodes.Add(childNode);
                }
            }

            return node;
        }

        /// <summary>
        /// Returns the service instances of the current server. Without a server, a single "No
        /// server" text node is returned in place of instance nodes.
        /// </summary>
        private TreeNode ExpandServiceInstances(SharePointReferences spRef)
        {
            TreeNode node = new TreeNode();

            if (spRef.currentServer != null)
            {
                int total = spRef.currentServer.ServiceInstances.Count;
                int count = 0;

                //
                //ServiceInstances
                //
                foreach (SPServiceInstance si in spRef.currentServer.ServiceInstances)
                {
                    count++;
                    var prog = (int)(((double)count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);
                    TreeNode childNode = new TreeNode(si.TypeName);
                    // The instance name is appended only when it is present, which keeps instances
                    // of the same type apart in the tree.
                    if (!string.IsNullOrEmpty(si.Name))
                    {
                        childNode.Text = childNode.Text + " (" + si.Name + ")";
                    }
                    childNode.Tag = "SPServiceInstance|" + si.Id.ToString();
                    childNode.ImageKey = Resource.TreeNodeImage_SPServerInstance;
                    childNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPServerInstance;
                    node.Nodes.Add(childNode);
                }
            }
            else
            {
                node.Nodes.Add("No server");
            }
            return node;
        }

        /// <summary>
        /// Services are sorted by their final text, meaning type name plus display name. That text
        /// must be unique, because SortedList.Add throws on a duplicate key.
        /// </summary>
        private TreeNode ExpandServices(SharePointReferences spRef)
        {
            TreeNode node = new TreeNode();

            SortedList<string, TreeNode> lstServices = new SortedList<string, TreeNode>();

            int total = spRef.currentFarm.Services.Count;
            int count = 0;

                //
                //Services sorting
                //
            foreach (SPService service in spRef.currentFarm.Services)
            {
                count++;
                var prog = (int)(((double)count / (double)total) * 100);
                bwExpand.ReportProgress(prog);
                TreeNode childNode = new TreeNode(service.TypeName);
                if (!string.IsNullOrEmpty(service.DisplayName))
                {
                    childNode.Text = childNode.Text + " (" + service.DisplayName + ")";
                }
                childNode.Tag = "SPService|" + service.Id;
                // Only a Disabled status gets the not-installed image. Every other status is shown
                // as installed.
                if (service.Status == SPObjectStatus.Disabled)
                {
                    childNode.ImageKey = Resource.TreeNodeImage_SPServiceNotInstalled;
                    childNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPServiceNotInstalled;
                }
                else
                {
                    childNode.ImageKey = Resource.TreeNodeImage_SPServiceInstalled;
                    childNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPServiceInstalled;
                }
                // Only web services get a lazily loaded "Web Applications" child. Other services
                // are leaves.
                if (service is SPWebService)
                {
                    TreeNode webAppsNode = new TreeNode("Web Applications");
                    webAppsNode.ImageKey = Resource.TreeNodeImage_SPWebApplications;
                    webAppsNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPWebApplications;
                    webAppsNode.Tag = "SPWebApplications";
                    childNode.Nodes.Add(webAppsNode);
                    AddDummyNode(webAppsNode);
                    childNode.Tag = "SPService|" + service.Id;
                }
                lstServices.Add(childNode.Text, childNode);
            }


            foreach (string item in lstServices.Keys)
            {
                node.Nodes.Add(lstServices[item]);
            }

            return node;
        }

        /// <summary>
        /// Expands only when the current service is an SPWebService. For any other service, or for
        /// none, an empty root is returned.
        /// </summary>
        private TreeNode ExpandWebApplications(SharePointReferences spRef)
        {
            TreeNode node = new TreeNode();

            if (spRef.currentService != null)
            {
                if (spRef.currentService is SPWebService)
                {
                    SPWebService wsApp = (SPWebService)spRef.currentService;
                    int total = wsApp.WebApplications.Count;
                    int count = 0;

                    //
                    //Web Applications
                    //
                    foreach (SPWebApplication waf in wsApp.WebApplications)
                    {
                        count++;
                        var prog = (int)(((double)count / (double)total) * 100);
                        bwExpand.ReportProgress(prog);
                        TreeNode childNode = new TreeNode(waf.Name);
                        childNode.Tag = "SPWebApplication|" + waf.Id;
                        childNode.ImageKey = Resource.TreeNodeImage_SPWebApplication;
                        childNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPWebApplication;


                        // Each web application gets six lazily loaded category children. Their Tag
                        // strings are what drive the next expansion, so the tag text has to match
                        // what the expand handler looks for.
                        TreeNode dbNode = new TreeNode("Content Databases");

                        dbNode.Tag = "SPContentDatabases";
                        dbNode.ImageKey = Resource.TreeNodeImage_SPContentDatabases;
                        dbNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPContentDatabases;
                        childNode.Nodes.Add(dbNode);
                        AddDummyNode(dbNode);

                        TreeNode sitesNode = new TreeNode("Sites Collections");
                        sitesNode.Tag = "SPSites";
                        sitesNode.ImageKey = Resource.TreeNodeImage_SPSites;
                        sitesNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPSites;
                        childNode.Nodes.Add(sitesNode);
                        AddDummyNode(sitesNode);

                        TreeNode featsNode = new TreeNode("Active Features");
                        featsNode.Tag = "SPFeatures";
                        featsNode.ImageKey = Resource.TreeNodeImage_SPFeatures;
                        featsNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPFeatures;
                        childNode.Nodes.Add(featsNode);
                        AddDummyNode(featsNode);

                        TreeNode jobsNode = new TreeNode("Job Definitions");
                        jobsNode.Tag = "SPJobDefinitions";
                        jobsNode.ImageKey = Resource.TreeNodeImage_SPFeatures;
                        jobsNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPFeatures;
                        childNode.Nodes.Add(jobsNode);
                        AddDummyNode(jobsNode);
                        
                        TreeNode auNode = new TreeNode("Alternate Urls");
                        auNode.Tag = "SPAlternateUrls";
                        auNode.ImageKey = Resource.TreeNodeImage_SPAlternateUrls;
                        auNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPAlternateUrls;
                        childNode.Nodes.Add(auNode);
                        AddDummyNode(auNode);

                        TreeNode isNode = new TreeNode("IIS Settings");
                        isNode.Tag = "SPIisSettings";
                        isNode.ImageKey = Resource.TreeNodeImage_SPIisSettings;
                        isNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPIisSettings;
                        childNode.Nodes.Add(isNode);
                        AddDummyNode(isNode);

                        

                        node.Nodes.Add(childNode);
                    }
                }
            }

            return node;
        }

        private TreeNode ExpandJobDefinitions(SharePointReferences spRef)
        {

            TreeNode node = new TreeNode();

            if (spRef.currentWebApp != null)
            {
                int total = spRef.currentWebApp.JobDefinitions.Count;
                int count = 0;

                //
                //Job definitions
                //
                foreach (SPJobDefinition job in spRef.currentWebApp.JobDefinitions)
                {
                    count++;
                    var prog = (int)(((double)count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);
                    TreeNode childNode = new TreeNode(job.DisplayName);
                    // The tag is "SPJobDefinition|" followed by the job id. The tags of other node
                    // types use the same "Type|key" form.
                    childNode.Tag = string.Format("SPJobDefinition|{0}", job.Id);
                    childNode.ImageKey = Resource.TreeNodeImage_SPIisSetting;
                    childNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPIisSetting;
                    node.Nodes.Add(childNode);
                }
            }

            return node;
        }

        private TreeNode ExpandIisSettings(SharePointReferences spRef)
        {

            TreeNode node = new TreeNode();

            if (spRef.currentWebApp != null)
            {
                int total = spRef.currentWebApp.IisSettings.Count;
                int count = 0;

                //
                //IIS settings
                //
                foreach (SPUrlZone urlZone in spRef.currentWebApp.IisSettings.Keys)
                {
                    count++;
                    var prog = (int)(((double)count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);
                    SPIisSettings iss = spRef.currentWebApp.IisSettings[urlZone];
                    TreeNode childNode = new TreeNode(urlZone.ToString());
                    childNode.Tag = "SPIisSetting|" + urlZone;
                    childNode.ImageKey = Resource.TreeNodeImage_SPIisSetting;
                    childNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPIisSetting;
                    node.Nodes.Add(childNode);
                }
            }

            return node;
        }

        private TreeNode ExpandContentDatabases(SharePointReferences spRef)
        {
            TreeNode node = new TreeNode();
            // Nothing is listed for a node without a parent.
            if (spRef.currentNode.Parent != null)
            {
                if (spRef.currentWebApp != null)
                {
                    int total = spRef.currentWebApp.ContentDatabases.Count;
                    int count = 0;

                    //
                    //Content Databases
                    //
                    foreach (SPContentDatabase db in spRef.currentWebApp.ContentDatabases)
                    {
                        count++;
                        var prog = (int)(((double)count / (double)total) * 100);
                        bwExpand.ReportProgress(prog);
                        TreeNode childNode = new TreeNode(db.Name);
                        childNode.Tag = "SPContentDatabase|" + db.Id;
                        childNode.ImageKey = Resource.TreeNodeImage_SPContentDatabase;
                        childNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPContentDatabase;

                        TreeNode colNode = new TreeNode("Site collections");
                        colNode.Tag = "SPSites";
                        colNode.ImageKey = Resource.TreeNodeImage_SPSites;
                        colNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPSites;
                        childNode.Nodes.Add(colNode);

                        // Here the site collections are filled in immediately rather than lazily,
                        // and each one is disposed right after its URL is read so it does not keep
                        // holding resources.
                        foreach (SPSite site in db.Sites)
                        {
                            TreeNode siteNode = new TreeNode(site.Url);
                            siteNode.ImageKey = Resource.TreeNodeImage_SPSite;
                            siteNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPSite;
                            colNode.Nodes.Add(siteNode);
                            site.Dispose();
                        }
                        node.Nodes.Add(childNode);
                    }
                }
            }
            return node;
        }

        private TreeNode ExpandSites(SharePointReferences spRef)
        {
            TreeNode node = new TreeNode();
            if (spRef.currentWebApp != null)
            {
                int total = spRef.currentWebApp.Sites.Count;
                int count = 0;
                //
                //Sites
                //
                foreach (SPSite site in spRef.currentWebApp.Sites)
                {
                    count++;
                    var prog = (int)(((double)count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);
                    TreeNode childNode = new TreeNode(site.Url);
                    // The tag keeps the server-relative URL without its leading slash. The root
                    // collection "/" therefore gives an empty key.
                    childNode.Tag = "SPSite|" + site.ServerRelativeUrl.Substring(1);
                    childNode.ImageKey = Resource.TreeNodeImage_SPSite;
                    childNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPSite;

                    // The content database node is built straight from the site, so it has no
                    // placeholder child.
                    TreeNode cttNode = new TreeNode(site.ContentDatabase.Name);
                    cttNode.Tag = "SPContentDatabase|" + site.ContentDatabase.Id;
                    cttNode.ImageKey = Resource.TreeNodeImage_SPContentDatabase;
                    cttNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPContentDatabase;
                    childNode.Nodes.Add(cttNode);


                    TreeNode websNode = new TreeNode("Websites");
                    websNode.Tag = "SPWebs";
                    websNode.ImageKey = Resource.TreeNodeImage_SPWebs;
                    websNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPWebs;
                    // The placeholder is added before the node is attached, and the effect is the
                    // same as adding it after.
                    AddDummyNode(websNode);
                    childNode.Nodes.Add(websNode);

                    TreeNode featsNode = new TreeNode("Active Features");
                    featsNode.Tag = "SPFeatures";
                    featsNode.ImageKey = Resource.TreeNodeImage_SPFeatures;
                    featsNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPFeatures;
                    childNode.Nodes.Add(featsNode);
                    AddDummyNode(featsNode);

                    TreeNode rbNode = new TreeNode("Recycle Bin");
                    rbNode.Tag = "SPRecycleBin";
                    rbNode.ImageKey = Resource.TreeNodeImage_SPRecycleBin;
                    rbNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPRecycleBin;
                    childNode.Nodes.Add(rbNode);
                    AddDummyNode(rbNode);

                    node.Nodes.Add(childNode);
                    // RootWeb and the site are disposed once all the values they provide have been
                    // copied into nodes. Nothing in the tree keeps a reference to either object.
                    site.RootWeb.Dispose();
                    site.Dispose();
                }
            }

            return node;
        }

        #endregion
    }
}

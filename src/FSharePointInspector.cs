/*
 * Browses a SharePoint farm as a tree and shows the public properties of the selected object in a
 * grid. Each tree node carries a string tag. It is either a folder name such as "SPSites" or a
 * "Type|key" pair that identifies one farm object. Folders start with a placeholder child.
 * Expanding a folder starts the bwExpand worker, which builds the real children on a detached root
 * node, and the completion handler then moves them under the folder. GetReferences rebuilds the
 * farm, server, service, web application, site and web for any node by walking its ancestors'
 * tags. Selecting a node resolves its object through those references and reads its properties by
 * reflection. The spRef field carries the node being expanded from BeforeExpand to
 * RunWorkerCompleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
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

        /// <summary>
        /// Farm opened by the Open Local menu item. GetReferences and GetSharePointObject resolve
        /// every object from it, so the tree stays empty until it is set.
        /// </summary>
        SPFarm farm;
        /// <summary>
        /// Last node selected in the tree, kept so the navigation menu item can act on it.
        /// </summary>
        TreeNode currentSelectedNode = null;
        /// <summary>
        /// References of the node currently being expanded. BeforeExpand sets it and
        /// RunWorkerCompleted reads currentNode from it. Only one expansion runs at a time, so it
        /// is never overwritten while a worker is running.
        /// </summary>
        SharePointReferences spRef = null;
        /// <summary>
        /// Property table of the selected object, rebuilt on each selection and filtered by
        /// DisplayProperties.
        /// </summary>
        public DataTable dtProperties;
        /// <summary>
        /// One row per farm feature definition, refilled each time the Feature Definitions folder
        /// is expanded.
        /// </summary>
        DataTable availableFeatures;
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
        private ToolStripMenuItem manageNavigationNodesToolStripMenuItem;

        #endregion

        #region Constructor

        public FSharePointInspector()
        {
            InitializeComponent();
            // With this off, binding dtProperties adds no columns beyond those declared on the
            // grid.
            dataGridView1.AutoGenerateColumns = false;

            // The column types match what ExpandFeaturesDefinition stores: a Guid id, text names
            // and scope, and a bool Hidden flag.
            availableFeatures = new DataTable("availableFeatures");
            availableFeatures.Columns.Add("Id", typeof(Guid));
            availableFeatures.Columns.Add("Name");
            availableFeatures.Columns.Add("DisplayName");
            availableFeatures.Columns.Add("Scope");
            availableFeatures.Columns.Add("Hidden", typeof(bool));
        }

        #endregion

        #region Nodes Expanding

        /// <summary>
        /// Expands the Feature Definitions folder. Unlike the other Expand methods, it adds its
        /// four scope folders directly to the expanded node and returns nothing, so the worker
        /// result stays null. Those folders are appended after the placeholder, so the completion
        /// handler still finds the placeholder at index 0 and removes only that.
        /// </summary>
        private void ExpandFeaturesDefinition(SharePointReferences spRef)
        {
            if (spRef.currentFarm != null)
            {
                // Clearing first keeps a second expansion of another Feature Definitions folder
                // from adding duplicate rows.
                availableFeatures.Clear();

                // The loop only runs when total is above zero, so the progress division below
                // never divides by zero.
                int total = spRef.currentFarm.FeatureDefinitions.Count;
                int count = 0;
                TreeNode farmFolderNode = new TreeNode("Farm");
                TreeNode wafFolderNode = new TreeNode("Web Application");
                TreeNode sitecollFolderNode = new TreeNode("Site Collection");
                TreeNode siteFolderNode = new TreeNode("Site");

                // The folders are created up front, so all four appear even when no definition has
                // that scope.
                spRef.currentNode.Nodes.Add(farmFolderNode);
                spRef.currentNode.Nodes.Add(wafFolderNode);
                spRef.currentNode.Nodes.Add(sitecollFolderNode);
                spRef.currentNode.Nodes.Add(siteFolderNode);

                foreach (var featDef in spRef.currentFarm.FeatureDefinitions)
                {
                    count++;
                    // Progress is the share of items processed, truncated. For example, the 3rd of
                    // 8 definitions gives 3/8.0 = 0.375, times 100 is 37.5, reported as 37.
                    var prog = (int)((count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);

                    var featureNode = new TreeNode(featDef.DisplayName);
                    featureNode.Name = featDef.Id.ToString();
                    // The id after the bar is what GetSharePointObject looks up in
                    // farm.FeatureDefinitions when this node is selected.
                    featureNode.Tag = "SPFeatureDefinition|" + featDef.Id.ToString();
                    featureNode.ImageKey = Resource.TreeNodeImage_SPFeatureDefinition;
                    featureNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPFeatureDefinition;
                    DataRow featDefRow = availableFeatures.NewRow();
                    featDefRow["Id"] = featDef.Id;
                    featDefRow["Name"] = featDef.Name;
                    featDefRow["DisplayName"] = featDef.DisplayName;
                    featDefRow["Scope"] = featDef.Scope;
                    featDefRow["Hidden"] = featDef.Hidden;
                    availableFeatures.Rows.Add(featDefRow);

                    // A scope outside these four still gets its row in availableFeatures, but its
                    // node is not added to the tree.
                    switch (featDef.Scope)
                    {
                        case Microsoft.SharePoint.SPFeatureScope.Farm:
                            
                            farmFolderNode.Nodes.Add(featureNode);
                            break;

                        case Microsoft.SharePoint.SPFeatureScope.WebApplication:
                            
                            wafFolderNode.Nodes.Add(featureNode);
                            break;

                        case Microsoft.SharePoint.SPFeatureScope.Site:
                            
                            sitecollFolderNode.Nodes.Add(featureNode);
                            break;

                        case Microsoft.SharePoint.SPFeatureScope.Web:
                            
                            siteFolderNode.Nodes.Add(featureNode);
                            break;
                    }
                }
                // Marks all rows just added as unchanged, so the table holds no pending changes.
                availableFeatures.AcceptChanges();
            }

        }

        /// <summary>
        /// Lists the farm's solutions on a detached root node. Each child is tagged with the
        /// solution id, which GetSharePointObject looks up in farm.Solutions.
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
                    // The image key is looked up by a resource name built from the status text.
                    // For example, a status whose text is Deployed reads
                    // "TreeNodeImage_Solution_Deployed". A status needs a matching resource entry
                    // to get its own image.
                    node.ImageKey =  Resource.ResourceManager.GetString(string.Format("TreeNodeImage_Solution_{0}",statustxt));
                    node.SelectedImageKey = Resource.ResourceManager.GetString(string.Format("TreeNodeSelectedImage_Solution_{0}",statustxt));
                    root.Nodes.Add(node);
                }
            }
            return root;
        }

        /// <summary>
        /// Lists the activated features of the narrowest scope known from the node's ancestors,
        /// sorted by display name. Features whose definition cannot be read are collected, and the
        /// user may then re-add or remove them.
        /// </summary>
        private TreeNode ExpandFeatures(SharePointReferences spRef)
        {
            SPFeatureCollection features = null;
            SortedList<string, TreeNode> lstFeatures = new SortedList<string, TreeNode>();
            TreeNode root = new TreeNode();

            try
            {
                
                // A site node also sets currentWeb to its root web, but only a web node sets
                // isAtWebLevel. As a result, a site's Active Features folder lists site collection
                // features, and a web's folder lists that web's features.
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

                // Ids of features whose display name could not be built, handled after the loop.
                List<Guid> lstMissingFeatures = new List<Guid>();

                foreach (SPFeature feature in features)
                {
                    count++;
                    var prog = (int)((count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);
                    // Stays Guid.Empty in the error message if reading DefinitionId itself throws.
                    Guid definitionId = Guid.Empty;
                    try
                    {
                        // Read before Definition, so a feature whose definition is gone still
                        // reports its own id.
                        definitionId = feature.DefinitionId;

                        string featureDisplayName= feature.Definition.DisplayName;
                        TreeNode node = new TreeNode(featureDisplayName);
                        node.Name = featureDisplayName;
                        node.Tag = "SPFeature|" + definitionId.ToString();
                        node.ImageKey = Resource.TreeNodeImage_SPFeature;
                        node.SelectedImageKey = Resource.TreeNodeSelectedImage_SPFeature;

                        // SortedList keeps the children ordered by display name. A display name
                        // that is already present gets the definition id added to its key, as Add
                        // throws on a duplicate key.
                        lstFeatures.Add(lstFeatures.ContainsKey(featureDisplayName) ? featureDisplayName + "|" + definitionId : featureDisplayName, node);
                    }
                    catch (Exception ex)
                    {
                        // The id is formatted into the message text. Each failing feature shows
                        // its own box while the loop goes on.
                        MessageBox.Show(String.Format(ex.Message+"\r\nFeature {0} is not available",definitionId), Resource.Res_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        lstMissingFeatures.Add(definitionId);
                    }
                }


                // The Yes/No question is asked once for all missing features, and only if at least
                // one was found.
                if (lstMissingFeatures.Count>0 && MessageBox.Show(Resource.Res_FeatureDefinitionMissing, "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StringBuilder sb = new StringBuilder();
                    
                    for (int i = 0; i < lstMissingFeatures.Count; i++)
                    {
                        Guid missingFeatureId = lstMissingFeatures[i];
                        try
                        {
                            // Re-adds each missing feature with the force flag. If that throws,
                            // the catch removes it with force instead. Each outcome adds one line
                            // to the report shown at the end.
                            features.Add(missingFeatureId, true);
                            sb.AppendLine(string.Format(Resource.Res_FeatureReinstalled, missingFeatureId));
                        }
                        catch (Exception)
                        {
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
            // Runs after the try block, so the features read before any outer error are still
            // listed, in the sorted key order.
            foreach (string item in lstFeatures.Keys)
            {
                root.Nodes.Add(lstFeatures[item]);
            }

            return root;
        }

        /// <summary>
        /// Lists the farm's servers. Each server gets a lazily loaded Service Instances folder, and
        /// its "SPServer|id" tag lets GetReferences set currentServer for everything below it.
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
                    var prog = (int)((count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);
                    // Server nodes get no image keys, so they use the tree view's default image.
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
        /// Lists the service instances of the server found among the node's ancestors. Without one,
        /// a single "No server" child is returned instead.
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
                    var prog = (int)((count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);
                    TreeNode childNode = new TreeNode(si.TypeName);
                    if (!string.IsNullOrEmpty(si.Name))
                    {
                        // Shows the type name with the instance name in brackets. For example,
                        // type "X" named "Y" becomes "X (Y)". An empty name leaves the type name
                        // alone.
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
                // This untagged child resolves to no object when selected.
                node.Nodes.Add("No server");
            }
            return node;
        }

        /// <summary>
        /// Services are sorted by their final text, meaning type name plus display name. A text
        /// that is already present gets the service id added to its key, because SortedList.Add
        /// throws on a duplicate key.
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
                var prog = (int)((count / (double)total) * 100);
                bwExpand.ReportProgress(prog);
                TreeNode childNode = new TreeNode(service.TypeName);
                if (!string.IsNullOrEmpty(service.DisplayName))
                {
                    childNode.Text = childNode.Text + " (" + service.DisplayName + ")";
                }
                childNode.Tag = "SPService|" + service.Id;
                // Only the Disabled status gets the not-installed image; every other status shows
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
                // Only web services can hold web applications, so only they get the lazily loaded
                // Web Applications folder, which ExpandWebApplications fills.
                if (service is SPWebService)
                {
                    TreeNode webAppsNode = new TreeNode("Web Applications");
                    webAppsNode.ImageKey = Resource.TreeNodeImage_SPWebApplications;
                    webAppsNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPWebApplications;
                    webAppsNode.Tag = "SPWebApplications";
                    childNode.Nodes.Add(webAppsNode);
                    AddDummyNode(webAppsNode);
                }
                lstServices.Add(lstServices.ContainsKey(childNode.Text) ? childNode.Text + "|" + service.Id : childNode.Text, childNode);
            }


            foreach (string item in lstServices.Keys)
            {
                node.Nodes.Add(lstServices[item]);
            }

            return node;
        }

        /// <summary>
        /// Lists the web applications of the service found among the node's ancestors. Each gets
        /// six lazily loaded folders for its databases, site collections, features, jobs, alternate
        /// URLs and IIS settings.
        /// </summary>
        private TreeNode ExpandWebApplications(SharePointReferences spRef)
        {
            TreeNode node = new TreeNode();

            if (spRef.currentService != null)
            {
                // Any other service type yields an empty root, so only the placeholder is removed.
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
                        var prog = (int)((count / (double)total) * 100);
                        bwExpand.ReportProgress(prog);
                        TreeNode childNode = new TreeNode(waf.Name);
                        // GetReferences resolves this id through the ancestor service cast to
                        // SPWebService, so these nodes must stay below the web service node that
                        // listed them.
                        childNode.Tag = "SPWebApplication|" + waf.Id;
                        childNode.ImageKey = Resource.TreeNodeImage_SPWebApplication;
                        childNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPWebApplication;


                        // Each folder tag below matches a case in bwExpand_DoWork, which decides
                        // which Expand method fills it.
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

                        // This folder reuses the feature images, as it has no image keys of its
                        // own.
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

        /// <summary>
        /// Lists the timer job definitions of the ancestor web application. Each tag holds the job
        /// id, which GetSharePointObject looks up in the same JobDefinitions collection.
        /// </summary>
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
                    var prog = (int)((count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);
                    TreeNode childNode = new TreeNode(job.DisplayName);
                    childNode.Tag = string.Format("SPJobDefinition|{0}", job.Id);
                    // Job nodes reuse the IIS setting images.
                    childNode.ImageKey = Resource.TreeNodeImage_SPIisSetting;
                    childNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPIisSetting;
                    node.Nodes.Add(childNode);
                }
            }

            return node;
        }

        /// <summary>
        /// Lists one node per URL zone that has IIS settings in the ancestor web application.
        /// </summary>
        private TreeNode ExpandIisSettings(SharePointReferences spRef)
        {

            TreeNode node = new TreeNode();

            if (spRef.currentWebApp != null)
            {
                // The settings are keyed by SPUrlZone, so the loop goes over the zones and not the
                // settings themselves.
                int total = spRef.currentWebApp.IisSettings.Count;
                int count = 0;

                //
                //IIS settings
                //
                foreach (SPUrlZone urlZone in spRef.currentWebApp.IisSettings.Keys)
                {
                    count++;
                    var prog = (int)((count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);
                    TreeNode childNode = new TreeNode(urlZone.ToString());
                    // The tag holds the zone's enum name. GetSharePointObject turns it back into
                    // SPUrlZone with Enum.Parse to index IisSettings.
                    childNode.Tag = "SPIisSetting|" + urlZone;
                    childNode.ImageKey = Resource.TreeNodeImage_SPIisSetting;
                    childNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPIisSetting;
                    node.Nodes.Add(childNode);
                }
            }

            return node;
        }

        /// <summary>
        /// Lists the content databases of the ancestor web application. Each database's site
        /// collections are filled in at once rather than lazily.
        /// </summary>
        private TreeNode ExpandContentDatabases(SharePointReferences spRef)
        {
            TreeNode node = new TreeNode();
            // Returns an empty root for a node without a parent, so a top-level node gets no
            // databases.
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
                        var prog = (int)((count / (double)total) * 100);
                        bwExpand.ReportProgress(prog);
                        TreeNode childNode = new TreeNode(db.Name);
                        childNode.Tag = "SPContentDatabase|" + db.Id;
                        childNode.ImageKey = Resource.TreeNodeImage_SPContentDatabase;
                        childNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPContentDatabase;

                        // This folder is tagged "SPSites" but gets no placeholder. HasDummyNode
                        // therefore never matches it, and expanding it never starts a reload.
                        TreeNode colNode = new TreeNode("Site collections");
                        colNode.Tag = "SPSites";
                        colNode.ImageKey = Resource.TreeNodeImage_SPSites;
                        colNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPSites;
                        childNode.Nodes.Add(colNode);

                        foreach (SPSite site in db.Sites)
                        {
                            // These site nodes carry no tag, so selecting one shows no properties
                            // and GetReferences adds nothing for it.
                            TreeNode siteNode = new TreeNode(site.Url);
                            siteNode.ImageKey = Resource.TreeNodeImage_SPSite;
                            siteNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPSite;
                            colNode.Nodes.Add(siteNode);
                            // Each site is disposed once its URL has been copied into the node
                            // text.
                            site.Dispose();
                        }
                        node.Nodes.Add(childNode);
                    }
                }
            }
            return node;
        }

        /// <summary>
        /// Lists the ancestor web application's site collections. Each gets a node for its content
        /// database and lazily loaded folders for its webs, features and recycle bin.
        /// </summary>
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
                    var prog = (int)((count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);
                    TreeNode childNode = new TreeNode(site.Url);
                    // Drops the leading slash of the server-relative URL. For example, "/sites/hr"
                    // becomes "sites/hr" and the root "/" becomes an empty key. GetReferences
                    // passes this text to the web application's Sites indexer.
                    childNode.Tag = "SPSite|" + site.ServerRelativeUrl.Substring(1);
                    childNode.ImageKey = Resource.TreeNodeImage_SPSite;
                    childNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPSite;

                    // This node has no children or placeholder. Selecting it shows the database,
                    // resolved by id through the web application's ContentDatabases.
                    TreeNode cttNode = new TreeNode(site.ContentDatabase.Name);
                    cttNode.Tag = "SPContentDatabase|" + site.ContentDatabase.Id;
                    cttNode.ImageKey = Resource.TreeNodeImage_SPContentDatabase;
                    cttNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPContentDatabase;
                    childNode.Nodes.Add(cttNode);


                    TreeNode websNode = new TreeNode("Websites");
                    websNode.Tag = "SPWebs";
                    websNode.ImageKey = Resource.TreeNodeImage_SPWebs;
                    websNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPWebs;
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
                    // The root web and the site are disposed after their values are copied into
                    // the nodes. Later selection reopens them through GetReferences.
                    site.RootWeb.Dispose();
                    site.Dispose();
                }
            }

            return node;
        }

        /// <summary>
        /// Lists the ancestor web application's alternate URLs, shown as the incoming URL followed
        /// by its zone in brackets.
        /// </summary>
        private TreeNode ExpandAlternateUrls(SharePointReferences spRef)
        {
            TreeNode node = new TreeNode();

            if (spRef.currentWebApp != null)
            {
                int total = spRef.currentWebApp.AlternateUrls.Count;
                int count = 0;

                //
                //Alternate Urls
                //
                foreach (SPAlternateUrl au in spRef.currentWebApp.AlternateUrls)
                {
                    count++;
                    var prog = (int)((count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);
                    TreeNode childNode = new TreeNode(au.IncomingUrl + " (" + au.UrlZone + ")");
                    // GetSharePointObject looks the URL up again in the same AlternateUrls
                    // collection by this text.
                    childNode.Tag = "SPAlternateUrl|" + au.IncomingUrl;
                    childNode.ImageKey = Resource.TreeNodeImage_SPAlternateUrl;
                    childNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPAlternateUrl;
                    node.Nodes.Add(childNode);
                }
            }

            return node;
        }

        /// <summary>
        /// Each web gets a lazily loaded "Active Features" child; its references are flagged as
        /// web level, so ExpandFeatures lists the web's own features there.
        /// </summary>
        private TreeNode ExpandWebs(SharePointReferences spRef)
        {
            TreeNode node = new TreeNode();

            if (spRef.currentSite != null)
            {
                // AllWebs holds every web of the site collection, so subwebs appear in one flat
                // list and not nested under their parents.
                int total = spRef.currentSite.AllWebs.Count;
                int count = 0;

                //
                //Webs
                //
                foreach (SPWeb web in spRef.currentSite.AllWebs)
                {
                    count++;
                    var prog = (int)((count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);
                    TreeNode childNode = new TreeNode(web.Title);
                    // GetReferences finds the web again by this id in the site's AllWebs.
                    childNode.Tag = "SPWeb|" + web.Id;
                    childNode.ImageKey = Resource.TreeNodeImage_SPWeb;
                    childNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPWeb;

                    TreeNode featsNode = new TreeNode("Active Features");
                    featsNode.Tag = "SPFeatures";
                    featsNode.ImageKey = Resource.TreeNodeImage_SPFeatures;
                    featsNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPFeatures;
                    childNode.Nodes.Add(featsNode);
                    AddDummyNode(featsNode);

                    node.Nodes.Add(childNode);
                    // Disposed once its title and id are copied into the node.
                    web.Dispose();
                }
            }

            return node;
        }

        /// <summary>
        /// Lists the items of the ancestor site collection's recycle bin, each tagged with its id
        /// for lookup in the same RecycleBin.
        /// </summary>
        private TreeNode ExpandRecycleBin(SharePointReferences spRef)
        {
            TreeNode node = new TreeNode();

            if (spRef.currentSite != null)
            {
                int total = spRef.currentSite.RecycleBin.Count;
                int count = 0;

                //
                //Recycle bin items
                //
                foreach (SPRecycleBinItem item in spRef.currentSite.RecycleBin)
                {
                    count++;
                    var prog = (int)((count / (double)total) * 100);
                    bwExpand.ReportProgress(prog);
                    TreeNode childNode = new TreeNode(item.Title);
                    childNode.Tag = "SPRecycleBinItem|" + item.Id;
                    childNode.ImageKey = Resource.TreeNodeImage_SPRecycleBin;
                    childNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPRecycleBin;
                    node.Nodes.Add(childNode);
                }
            }

            return node;
        }

        #endregion

        #region Tree

        /// <summary>
        /// Adds the placeholder child that makes a node expandable; expanding the node replaces it
        /// with the node's real content.
        /// </summary>
        private void AddDummyNode(TreeNode node)
        {
            node.Nodes.Add(new TreeNode(Resource.Res_Loading));
        }

        /// <summary>
        /// True only while the node holds exactly one untagged child whose text is the loading
        /// text. Once an expansion has removed that child, later expansions of the node start no
        /// new load.
        /// </summary>
        private static bool HasDummyNode(TreeNode node)
        {
            return node.Nodes.Count == 1 && node.Nodes[0].Tag == null && node.Nodes[0].Text == Resource.Res_Loading;
        }

        /// <summary>
        /// Walks from the root down to the node, setting the object that each "Type|key" tag on
        /// the way stands for.
        /// </summary>
        private SharePointReferences GetReferences(TreeNode node)
        {
            // Recurses up to the root first, so ancestors fill the references and this node's own
            // tag is applied last. currentNode ends as this node. For example, for a web node the
            // chain sets currentService, then currentWebApp, then currentSite, then currentWeb.
            SharePointReferences refs = node.Parent == null ? new SharePointReferences() : GetReferences(node.Parent);
            refs.currentFarm = farm;
            refs.currentNode = node;
            // A folder tag has no bar, so tag[0] is the whole tag and matches no case, leaving the
            // inherited references as they are. An untagged node gives an empty string and matches
            // nothing either.
            string[] tag = (node.Tag as string ?? string.Empty).Split('|');
            switch (tag[0])
            {
                case "SPServer":
                    refs.currentServer = farm.Servers[new Guid(tag[1])];
                    break;
                case "SPService":
                    refs.currentService = farm.Services[new Guid(tag[1])];
                    break;
                case "SPWebApplication":
                    // Needs an SPService ancestor that is a web service. Otherwise currentService
                    // is null or of another type and this line throws.
                    refs.currentWebApp = ((SPWebService)refs.currentService).WebApplications[new Guid(tag[1])];
                    break;
                case "SPSite":
                    refs.currentSite = refs.currentWebApp.Sites[tag[1]];
                    refs.currentWeb = refs.currentSite.RootWeb;
                    break;
                case "SPWeb":
                    // Flagging the web level makes ExpandFeatures and the SPFeature lookup use
                    // this web's features and not the site's.
                    refs.currentWeb = refs.currentSite.AllWebs[new Guid(tag[1])];
                    refs.isAtWebLevel = true;
                    break;
            }
            return refs;
        }

        /// <summary>
        /// The object that the node's tag stands for, found from the node's references; null for
        /// a folder.
        /// </summary>
        private object GetSharePointObject(TreeNode node)
        {
            // Folder tags match no case here and return null, so selecting a folder shows an empty
            // property list.
            SharePointReferences refs = GetReferences(node);
            string[] tag = (node.Tag as string ?? string.Empty).Split('|');
            switch (tag[0])
            {
                case "SPFarm": return farm;
                case "SPServer": return refs.currentServer;
                case "SPServiceInstance": return refs.currentServer.ServiceInstances[new Guid(tag[1])];
                case "SPService": return refs.currentService;
                case "SPWebApplication": return refs.currentWebApp;
                case "SPJobDefinition": return refs.currentWebApp.JobDefinitions[new Guid(tag[1])];
                // Parses the zone name stored by ExpandIisSettings back into the dictionary key.
                case "SPIisSetting": return refs.currentWebApp.IisSettings[(SPUrlZone)Enum.Parse(typeof(SPUrlZone), tag[1])];
                case "SPContentDatabase": return refs.currentWebApp.ContentDatabases[new Guid(tag[1])];
                case "SPAlternateUrl": return refs.currentWebApp.AlternateUrls[tag[1]];
                case "SPSite": return refs.currentSite;
                case "SPWeb": return refs.currentWeb;
                case "SPFeatureDefinition": return farm.FeatureDefinitions[new Guid(tag[1])];
                case "SPSolution": return farm.Solutions[new Guid(tag[1])];
                case "SPRecycleBinItem": return refs.currentSite.RecycleBin[new Guid(tag[1])];
                case "SPFeature":
                    // The same scope as ExpandFeatures picked when it listed the feature.
                    SPFeatureCollection features = refs.isAtWebLevel ? refs.currentWeb.Features
                        : refs.currentSite != null ? refs.currentSite.Features : refs.currentWebApp.Features;
                    return features[new Guid(tag[1])];
            }
            return null;
        }

        /// <summary>
        /// Shows dtProperties in the grid, without the rows that can be hidden when the option is
        /// checked.
        /// </summary>
        private void DisplayProperties()
        {
            // The filter expression refers to the table's CanBeHidden column. An unchecked option
            // clears the filter, so all rows show.
            dtProperties.DefaultView.RowFilter = hideUselessPropertiesToolStripMenuItem.Checked ? "CanBeHidden = false" : string.Empty;
            dataGridView1.DataSource = dtProperties.DefaultView;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Rebuilds the tree for the local farm: one farm node with four lazily loaded folders.
        /// When SPFarm.Local is null, the tree stays cleared.
        /// </summary>
        private void openLocalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            treeView1.Nodes.Clear();
            farm = SPFarm.Local;
            if (farm != null)
            {
                TreeNode farmNode = new TreeNode("Farm");
                farmNode.Tag = "SPFarm";
                farmNode.ImageKey = Resource.TreeNodeImage_SPFarm;
                farmNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPFarm;

                TreeNode serversNode = new TreeNode("Servers");
                serversNode.Tag = "SPServers";
                serversNode.ImageKey = Resource.TreeNodeImage_SPServers;
                serversNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPServers;
                farmNode.Nodes.Add(serversNode);
                AddDummyNode(serversNode);

                TreeNode servicesNode = new TreeNode("Services");
                servicesNode.Tag = "SPServices";
                servicesNode.ImageKey = Resource.TreeNodeImage_SPServices;
                servicesNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPServices;
                farmNode.Nodes.Add(servicesNode);
                AddDummyNode(servicesNode);

                TreeNode solutionsNode = new TreeNode("Solutions");
                solutionsNode.Tag = "SPSolutions";
                solutionsNode.ImageKey = Resource.TreeNodeImage_SPSolutions;
                solutionsNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPSolutions;
                farmNode.Nodes.Add(solutionsNode);
                AddDummyNode(solutionsNode);

                TreeNode featDefsNode = new TreeNode("Feature Definitions");
                featDefsNode.Tag = "SPFeatureDefinitions";
                featDefsNode.ImageKey = Resource.TreeNodeImage_SPFeatureDefinitions;
                featDefsNode.SelectedImageKey = Resource.TreeNodeSelectedImage_SPFeatureDefinitions;
                farmNode.Nodes.Add(featDefsNode);
                AddDummyNode(featDefsNode);

                treeView1.Nodes.Add(farmNode);
                // The farm node has no placeholder, so expanding it only shows its four folders
                // without starting the worker.
                farmNode.Expand();
            }
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Starts a load only when the node still holds its placeholder and no other load is
        /// running. A node expanded while the worker is busy keeps its placeholder and loads on a
        /// later expansion.
        /// </summary>
        private void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (HasDummyNode(e.Node) && !bwExpand.IsBusy)
            {
                // Stored in the field because the completion handler needs the same node after the
                // worker ends.
                spRef = GetReferences(e.Node);
                bwExpand.RunWorkerAsync(spRef);
            }
        }

        /// <summary>
        /// Runs on the worker thread. It picks the Expand method by the folder's whole tag, and an
        /// unknown tag leaves the result null.
        /// </summary>
        private void bwExpand_DoWork(object sender, DoWorkEventArgs e)
        {
            SharePointReferences refs = (SharePointReferences)e.Argument;
            switch ((string)refs.currentNode.Tag)
            {
                case "SPServers": e.Result = ExpandServers(refs); break;
                case "SPServiceInstances": e.Result = ExpandServiceInstances(refs); break;
                case "SPServices": e.Result = ExpandServices(refs); break;
                case "SPWebApplications": e.Result = ExpandWebApplications(refs); break;
                case "SPSolutions": e.Result = ExpandSolutions(refs); break;
                // No result is set here, as this method adds its folders to the node itself.
                case "SPFeatureDefinitions": ExpandFeaturesDefinition(refs); break;
                case "SPFeatures": e.Result = ExpandFeatures(refs); break;
                case "SPContentDatabases": e.Result = ExpandContentDatabases(refs); break;
                case "SPSites": e.Result = ExpandSites(refs); break;
                case "SPJobDefinitions": e.Result = ExpandJobDefinitions(refs); break;
                case "SPIisSettings": e.Result = ExpandIisSettings(refs); break;
                case "SPAlternateUrls": e.Result = ExpandAlternateUrls(refs); break;
                case "SPWebs": e.Result = ExpandWebs(refs); break;
                case "SPRecycleBin": e.Result = ExpandRecycleBin(refs); break;
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, so the toolbar can be
        /// updated here.
        /// </summary>
        private void bwExpand_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            tspbLoading.Value = e.ProgressPercentage;
            tslLoading.Text = string.Format(Resource.Res_LoadingPercentage, e.ProgressPercentage);
        }

        /// <summary>
        /// Resets the progress display, removes the placeholder and then moves the built children
        /// under the expanded node.
        /// </summary>
        private void bwExpand_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            tspbLoading.Value = 0;
            tslLoading.Text = string.Empty;
            // Index 0 is the placeholder, as every Expand method adds its nodes elsewhere or after
            // it. It is removed even when the worker failed, so that node is not reloaded by a
            // later expansion.
            spRef.currentNode.Nodes[0].Remove();
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, Resource.Res_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (e.Result != null)
            {
                TreeNode root = (TreeNode)e.Result;
                // Each child must leave the detached root before it can be added to the tree.
                // Taking index 0 every time works because each Remove shifts the remaining
                // children down.
                while (root.Nodes.Count > 0)
                {
                    TreeNode child = root.Nodes[0];
                    child.Remove();
                    spRef.currentNode.Nodes.Add(child);
                }
            }
        }

        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A right click selects the node too, so the context menu acts on the node under the
            // mouse.
            treeView1.SelectedNode = e.Node;
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Kept for the navigation menu item, which works on the last selected node.
            currentSelectedNode = e.Node;
            SharePointObjectProperties properties = new SharePointObjectProperties();
            object spObject = GetSharePointObject(e.Node);
            if (spObject != null)
            {
                // Reads every public instance property live from the SharePoint object, so
                // selecting a node can be slow for objects with many properties.
                foreach (PropertyInfo property in spObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Write-only properties and indexers are skipped, because GetValue with no
                    // index arguments cannot read them.
                    if (!property.CanRead || property.GetIndexParameters().Length > 0)
                    {
                        continue;
                    }
                    try
                    {
                        object value = property.GetValue(spObject, null);
                        // The last argument is true when the value is null or its text is empty.
                        properties.AddProperty(property.Name, value, property.PropertyType.Name, value == null || value.ToString().Length == 0);
                    }
                    catch (Exception)
                    {
                        // A getter that throws leaves its property out; the others are still shown.
                    }
                }
            }
            // The new table replaces the old one even when no object was found, which clears the
            // grid for folders.
            dtProperties = properties.Data;
            DisplayProperties();
        }

        /// <summary>
        /// Reapplies the filter to the current table. Before any selection there is no table to
        /// filter.
        /// </summary>
        private void hideUselessPropertiesToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (dtProperties != null)
            {
                DisplayProperties();
            }
        }

        /// <summary>
        /// Opens the navigation dialog modally with the references of the last selected node. The
        /// using block disposes the dialog once it closes.
        /// </summary>
        private void manageNavigationNodesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (currentSelectedNode != null)
            {
                using (FNavigation fNavigation = new FNavigation())
                {
                    fNavigation.SpRef = GetReferences(currentSelectedNode);
                    fNavigation.ShowDialog(this);
                }
            }
        }

        #endregion
    }
}

/*
 * Shows the navigation of a SharePoint web as a tree and the details of one node at a time. OnLoad
 * builds a root tree node and fills it recursively from the web's global navigation nodes, storing
 * each node's id in its tree node's Tag. Double-clicking a node looks it up by that id, shows its
 * fields in read-only controls and enables Delete and Refresh. Delete reads the id from the ID
 * text box, while Refresh reloads either the whole tree or the selected branch. All lookups go
 * through spRef.currentWeb.
 */
using System;
using System.Windows.Forms;

using Microsoft.SharePoint;
using Microsoft.SharePoint.Navigation;

namespace SharePointInspector
{
    public partial class FNavigation : Form
    {
        /// <summary>
        /// Set by the caller through SpRef; OnLoad reads spRef.currentWeb, so it must be assigned
        /// before the form is shown.
        /// </summary>
        private SharePointReferences spRef;
        /// <summary>
        /// Root tree node with no Tag, so double-click ignores it; Refresh compares the selection
        /// against it to reload every global node.
        /// </summary>
        private TreeNode tnGlobal;

        #region Constructor/OnLoad
        public FNavigation()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Without a current web the tree stays empty and is disabled.
            if (spRef.currentWeb != null)
            {
                tnGlobal = new TreeNode("Navigation");
                tnGlobal.Name = "GlobalNodes";
                this.tvNavigationNodes.Nodes.Add(tnGlobal);
                // For example the root text becomes "Navigation (UseShared = True)".
                tnGlobal.Text += string.Format(" (UseShared = {0})", spRef.currentWeb.Navigation.UseShared);
                FillNavigationNodes(tnGlobal, spRef.currentWeb.Navigation.GlobalNodes);
            }
            else
            {
                this.tvNavigationNodes.Enabled = false;
            }
        }
        #endregion

        #region Properties
        public SharePointReferences SpRef
        {
            get { return this.spRef; }
            set { this.spRef = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Walks the collection depth first, adding each navigation node under tnRoot and recursing
        /// into its children, so the tree mirrors the site's nesting.
        /// </summary>
        private void FillNavigationNodes(TreeNode tnRoot, SPNavigationNodeCollection navNodes)
        {
            for (int i = 0; i < navNodes.Count; i++)
            {
                SPNavigationNode nav = navNodes[i];
                TreeNode tn = new TreeNode(nav.Title);
                tn.Name = nav.Id.ToString();
                // The id is stored as a boxed int; the double-click and Refresh handlers cast Tag
                // straight back to int.
                tn.Tag = nav.Id;
                tnRoot.Nodes.Add(tn);
       
                if (nav.Children != null && nav.Children.Count > 0)
                {
                    FillNavigationNodes(tn, nav.Children);
                }
            }
        }
        #endregion

        #region EventHandlers

        private void tvNavigationNodes_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only the root node has no Tag.
            if (e.Node.Tag == null)
            {
                return;
            }

            int nodeid = (int)e.Node.Tag;

            try
            {
                // get SPNavigationNode
                SPNavigationNode nav = spRef.currentWeb.Navigation.GetNodeById(nodeid);
 
                this.txtbxID.Text = nav.Id.ToString();
                this.txtbxTitle.Text = nav.Title;
                this.txtbxURL.Text = nav.Url;
                this.txtbxLastModified.Text = nav.LastModified.ToString();
                this.chkbxIsExternal.Checked = nav.IsExternal;
                this.chkbxVisible.Checked = nav.IsVisible;
                // Both buttons stay disabled, as the designer sets them, until a node's details
                // have been shown here.
                this.btDelete.Enabled = true;
                this.btRefresh.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resource.Res_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            if (this.txtbxID.Text.Length > 0)
            {
                try
                {
                    // Acts on the node last shown in the details, not on the tree's current
                    // selection; the tree is left as it is, and Refresh reloads a branch.
                    int nodeid = Convert.ToInt32(this.txtbxID.Text);
                    SPNavigationNode nav = spRef.currentWeb.Navigation.GetNodeById(nodeid);
                    nav.Delete();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Resource.Res_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private void btRefresh_Click(object sender, EventArgs e)
        {
            TreeNode tnSelected = null;
            if (tvNavigationNodes.SelectedNode != null)
            {
                tnSelected = tvNavigationNodes.SelectedNode;
                if (tnSelected == tnGlobal)
                {
                    // Clearing first keeps the reload from adding every node a second time.
                    tnSelected.Nodes.Clear();
                    FillNavigationNodes(tnGlobal, spRef.currentWeb.Navigation.GlobalNodes);
                    return;
                }

                if (this.txtbxID.Text.Length > 0)
                {
                    // The branch reloaded is the selected tree node's, whose Tag holds its id; a
                    // node deleted on the site is no longer found, and that error is shown.
                    try
                    {
                        int nodeid = (int)tnSelected.Tag;
                        SPNavigationNode nav = spRef.currentWeb.Navigation.GetNodeById(nodeid);
                        tnSelected.Nodes.Clear();
                        FillNavigationNodes(tnSelected, nav.Children);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, Resource.Res_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
        #endregion
    }
}

namespace SharePointInspector
{
    partial class FNavigation
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tvNavigationNodes = new System.Windows.Forms.TreeView();
            this.gbNavigationNode = new System.Windows.Forms.GroupBox();
            this.lbID = new System.Windows.Forms.Label();
            this.txtbxID = new System.Windows.Forms.TextBox();
            this.txtbxURL = new System.Windows.Forms.TextBox();
            this.lbUrl = new System.Windows.Forms.Label();
            this.txtbxTitle = new System.Windows.Forms.TextBox();
            this.lbTitle = new System.Windows.Forms.Label();
            this.txtbxLastModified = new System.Windows.Forms.TextBox();
            this.lbLastModified = new System.Windows.Forms.Label();
            this.lbIsExternal = new System.Windows.Forms.Label();
            this.lbVisible = new System.Windows.Forms.Label();
            this.chkbxIsExternal = new System.Windows.Forms.CheckBox();
            this.chkbxVisible = new System.Windows.Forms.CheckBox();
            this.gbActions = new System.Windows.Forms.GroupBox();
            this.btDelete = new System.Windows.Forms.Button();
            this.btRefresh = new System.Windows.Forms.Button();
            this.gbNavigationNode.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvNavigationNodes
            // 
            this.tvNavigationNodes.Location = new System.Drawing.Point(13, 12);
            this.tvNavigationNodes.Name = "tvNavigationNodes";
            this.tvNavigationNodes.Size = new System.Drawing.Size(446, 387);
            this.tvNavigationNodes.TabIndex = 0;
            this.tvNavigationNodes.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvNavigationNodes_NodeMouseDoubleClick);
            // 
            // gbNavigationNode
            // 
            this.gbNavigationNode.Controls.Add(this.btRefresh);
            this.gbNavigationNode.Controls.Add(this.btDelete);
            this.gbNavigationNode.Controls.Add(this.chkbxVisible);
            this.gbNavigationNode.Controls.Add(this.chkbxIsExternal);
            this.gbNavigationNode.Controls.Add(this.lbVisible);
            this.gbNavigationNode.Controls.Add(this.lbIsExternal);
            this.gbNavigationNode.Controls.Add(this.txtbxLastModified);
            this.gbNavigationNode.Controls.Add(this.lbLastModified);
            this.gbNavigationNode.Controls.Add(this.txtbxTitle);
            this.gbNavigationNode.Controls.Add(this.lbTitle);
            this.gbNavigationNode.Controls.Add(this.txtbxURL);
            this.gbNavigationNode.Controls.Add(this.lbUrl);
            this.gbNavigationNode.Controls.Add(this.txtbxID);
            this.gbNavigationNode.Controls.Add(this.lbID);
            this.gbNavigationNode.Location = new System.Drawing.Point(465, 13);
            this.gbNavigationNode.Name = "gbNavigationNode";
            this.gbNavigationNode.Size = new System.Drawing.Size(361, 184);
            this.gbNavigationNode.TabIndex = 1;
            this.gbNavigationNode.TabStop = false;
            this.gbNavigationNode.Text = "Navigation Node Details";
            // 
            // lbID
            // 
            this.lbID.AutoSize = true;
            this.lbID.Location = new System.Drawing.Point(7, 22);
            this.lbID.Name = "lbID";
            this.lbID.Size = new System.Drawing.Size(21, 17);
            this.lbID.TabIndex = 0;
            this.lbID.Text = "ID";
            // 
            // txtbxID
            // 
            this.txtbxID.Location = new System.Drawing.Point(74, 22);
            this.txtbxID.Name = "txtbxID";
            this.txtbxID.ReadOnly = true;
            this.txtbxID.Size = new System.Drawing.Size(281, 22);
            this.txtbxID.TabIndex = 1;
            // 
            // txtbxURL
            // 
            this.txtbxURL.Location = new System.Drawing.Point(74, 78);
            this.txtbxURL.Name = "txtbxURL";
            this.txtbxURL.ReadOnly = true;
            this.txtbxURL.Size = new System.Drawing.Size(281, 22);
            this.txtbxURL.TabIndex = 3;
            // 
            // lbUrl
            // 
            this.lbUrl.AutoSize = true;
            this.lbUrl.Location = new System.Drawing.Point(7, 78);
            this.lbUrl.Name = "lbUrl";
            this.lbUrl.Size = new System.Drawing.Size(36, 17);
            this.lbUrl.TabIndex = 2;
            this.lbUrl.Text = "URL";
            // 
            // txtbxTitle
            // 
            this.txtbxTitle.Location = new System.Drawing.Point(74, 50);
            this.txtbxTitle.Name = "txtbxTitle";
            this.txtbxTitle.ReadOnly = true;
            this.txtbxTitle.Size = new System.Drawing.Size(281, 22);
            this.txtbxTitle.TabIndex = 5;
            // 
            // lbTitle
            // 
            this.lbTitle.AutoSize = true;
            this.lbTitle.Location = new System.Drawing.Point(7, 50);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(35, 17);
            this.lbTitle.TabIndex = 4;
            this.lbTitle.Text = "Title";
            // 
            // txtbxLastModified
            // 
            this.txtbxLastModified.Location = new System.Drawing.Point(73, 104);
            this.txtbxLastModified.Name = "txtbxLastModified";
            this.txtbxLastModified.ReadOnly = true;
            this.txtbxLastModified.Size = new System.Drawing.Size(281, 22);
            this.txtbxLastModified.TabIndex = 7;
            // 
            // lbLastModified
            // 
            this.lbLastModified.AutoSize = true;
            this.lbLastModified.Location = new System.Drawing.Point(6, 104);
            this.lbLastModified.Name = "lbLastModified";
            this.lbLastModified.Size = new System.Drawing.Size(61, 17);
            this.lbLastModified.TabIndex = 6;
            this.lbLastModified.Text = "Modified";
            // 
            // lbIsExternal
            // 
            this.lbIsExternal.AutoSize = true;
            this.lbIsExternal.Location = new System.Drawing.Point(6, 131);
            this.lbIsExternal.Name = "lbIsExternal";
            this.lbIsExternal.Size = new System.Drawing.Size(61, 17);
            this.lbIsExternal.TabIndex = 8;
            this.lbIsExternal.Text = "External";
            // 
            // lbVisible
            // 
            this.lbVisible.AutoSize = true;
            this.lbVisible.Location = new System.Drawing.Point(6, 156);
            this.lbVisible.Name = "lbVisible";
            this.lbVisible.Size = new System.Drawing.Size(49, 17);
            this.lbVisible.TabIndex = 9;
            this.lbVisible.Text = "Visible";
            // 
            // chkbxIsExternal
            // 
            this.chkbxIsExternal.AutoSize = true;
            this.chkbxIsExternal.Enabled = false;
            this.chkbxIsExternal.Location = new System.Drawing.Point(74, 132);
            this.chkbxIsExternal.Name = "chkbxIsExternal";
            this.chkbxIsExternal.Size = new System.Drawing.Size(18, 17);
            this.chkbxIsExternal.TabIndex = 10;
            this.chkbxIsExternal.UseVisualStyleBackColor = true;
            // 
            // chkbxVisible
            // 
            this.chkbxVisible.AutoSize = true;
            this.chkbxVisible.Enabled = false;
            this.chkbxVisible.Location = new System.Drawing.Point(73, 157);
            this.chkbxVisible.Name = "chkbxVisible";
            this.chkbxVisible.Size = new System.Drawing.Size(18, 17);
            this.chkbxVisible.TabIndex = 11;
            this.chkbxVisible.UseVisualStyleBackColor = true;
            // 
            // gbActions
            // 
            this.gbActions.Location = new System.Drawing.Point(465, 204);
            this.gbActions.Name = "gbActions";
            this.gbActions.Size = new System.Drawing.Size(361, 195);
            this.gbActions.TabIndex = 2;
            this.gbActions.TabStop = false;
            this.gbActions.Text = "Navigation Node Actions";
            // 
            // btDelete
            // 
            this.btDelete.Enabled = false;
            this.btDelete.Location = new System.Drawing.Point(278, 133);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new System.Drawing.Size(75, 23);
            this.btDelete.TabIndex = 100;
            this.btDelete.Text = "&Delete";
            this.btDelete.UseVisualStyleBackColor = true;
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // btRefresh
            // 
            this.btRefresh.Enabled = false;
            this.btRefresh.Location = new System.Drawing.Point(165, 133);
            this.btRefresh.Name = "btRefresh";
            this.btRefresh.Size = new System.Drawing.Size(75, 23);
            this.btRefresh.TabIndex = 12;
            this.btRefresh.Text = "&Refresh";
            this.btRefresh.UseVisualStyleBackColor = true;
            this.btRefresh.Click += new System.EventHandler(this.btRefresh_Click);
            // 
            // FNavigation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(838, 411);
            this.Controls.Add(this.gbActions);
            this.Controls.Add(this.gbNavigationNode);
            this.Controls.Add(this.tvNavigationNodes);
            this.Name = "FNavigation";
            this.Text = "Navigation";
            this.gbNavigationNode.ResumeLayout(false);
            this.gbNavigationNode.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TreeView tvNavigationNodes;
        private System.Windows.Forms.GroupBox gbNavigationNode;
        private System.Windows.Forms.Label lbID;
        private System.Windows.Forms.TextBox txtbxTitle;
        private System.Windows.Forms.Label lbTitle;
        private System.Windows.Forms.TextBox txtbxURL;
        private System.Windows.Forms.Label lbUrl;
        private System.Windows.Forms.TextBox txtbxID;
        private System.Windows.Forms.CheckBox chkbxVisible;
        private System.Windows.Forms.CheckBox chkbxIsExternal;
        private System.Windows.Forms.Label lbVisible;
        private System.Windows.Forms.Label lbIsExternal;
        private System.Windows.Forms.TextBox txtbxLastModified;
        private System.Windows.Forms.Label lbLastModified;
        private System.Windows.Forms.GroupBox gbActions;
        private System.Windows.Forms.Button btDelete;
        private System.Windows.Forms.Button btRefresh;
    }
}

using System.Windows.Forms;

using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint;

namespace SharePointInspector
{
    /// <summary>
    /// The SharePoint objects that a tree node stands under, found by walking from the root down
    /// to the node.
    /// </summary>
    public class SharePointReferences
    {
        public SPFarm currentFarm;
        public SPServer currentServer;
        public SPService currentService;
        public SPWebApplication currentWebApp;
        public SPSite currentSite;
        public SPWeb currentWeb;
        public TreeNode currentNode;
        public bool isAtWebLevel;
    }
}

// Stand-in for SharePoint Server's Microsoft.SharePoint.Navigation namespace, which no registry
// serves and which can't run here: a web's navigation read from its Navigation element in the
// XML file named by SHAREPOINT_FARM. Only the members that the program calls are here.
using System;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint.Navigation
{
    /// <summary>Element Navigation with UseShared; its Node elements are the global nodes.</summary>
    public class SPNavigation
    {
        internal SPNavigation(XElement e)
        {
            UseShared = (bool?)e.Attribute("UseShared") ?? false;
            GlobalNodes = new SPNavigationNodeCollection(e);
        }

        public bool UseShared { get; private set; }
        public SPNavigationNodeCollection GlobalNodes { get; private set; }

        /// <summary>The node with this id at any depth, or null.</summary>
        public SPNavigationNode GetNodeById(int id)
        {
            return FindNode(GlobalNodes, id);
        }

        private static SPNavigationNode FindNode(SPNavigationNodeCollection nodes, int id)
        {
            foreach (SPNavigationNode node in nodes)
            {
                SPNavigationNode found = node.Id == id ? node : FindNode(node.Children, id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class SPNavigationNodeCollection : SPBaseCollection<SPNavigationNode>
    {
        internal SPNavigationNodeCollection(XElement parent)
            : base(Enumerable.Empty<SPNavigationNode>(), n => n.Id.ToString())
        {
            Items.AddRange(parent.Elements("Node").Select(x => new SPNavigationNode(x, this)));
        }
    }

    /// <summary>Element Node with Id, Title, Url, LastModified, IsExternal, IsVisible; nested Node elements are its children.</summary>
    public class SPNavigationNode
    {
        private readonly SPNavigationNodeCollection parent;

        internal SPNavigationNode(XElement e, SPNavigationNodeCollection parent)
        {
            this.parent = parent;
            Id = (int)e.Attribute("Id");
            Title = (string)e.Attribute("Title");
            Url = (string)e.Attribute("Url");
            LastModified = (DateTime)e.Attribute("LastModified");
            IsExternal = (bool?)e.Attribute("IsExternal") ?? false;
            IsVisible = (bool?)e.Attribute("IsVisible") ?? true;
            Children = new SPNavigationNodeCollection(e);
        }

        public int Id { get; private set; }
        public string Title { get; private set; }
        public string Url { get; private set; }
        public DateTime LastModified { get; private set; }
        public bool IsExternal { get; private set; }
        public bool IsVisible { get; private set; }
        public SPNavigationNodeCollection Children { get; private set; }

        /// <summary>Removes the node, with its children, from its parent's collection.</summary>
        public void Delete()
        {
            parent.Items.Remove(this);
        }
    }
}

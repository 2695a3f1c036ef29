// Stand-in for SharePoint Server's Microsoft.SharePoint namespace, which no registry serves and
// which can't run here: site collections, webs, features and the recycle bin of the farm read
// from the XML file named by SHAREPOINT_FARM. Only the members that the program calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.Navigation;

namespace Microsoft.SharePoint
{
    public enum SPFeatureScope { Farm, WebApplication, Site, Web }

    /// <summary>
    /// A list of farm items: counted, enumerated, and looked up by position, by id, or by the
    /// text key that the collection was given.
    /// </summary>
    public class SPBaseCollection<T> : IEnumerable<T>
    {
        internal readonly List<T> Items;
        private readonly Func<T, string> keyOf;

        internal SPBaseCollection(IEnumerable<T> items, Func<T, string> keyOf)
        {
            Items = items.ToList();
            this.keyOf = keyOf;
        }

        public int Count { get { return Items.Count; } }

        public T this[int index] { get { return Items[index]; } }

        public T this[Guid id] { get { return this[id.ToString()]; } }

        /// <summary>The item with this key, or null.</summary>
        public T this[string key] { get { return Items.Find(i => keyOf(i) == key); } }

        public IEnumerator<T> GetEnumerator() { return Items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The features activated at one scope: each element Feature with a DefinitionId.</summary>
    public class SPFeatureCollection : SPBaseCollection<SPFeature>
    {
        private readonly SPFarm farm;

        internal SPFeatureCollection(XElement e, SPFarm farm)
            : base(e.Elements("Feature").Select(x => new SPFeature((Guid)x.Attribute("DefinitionId"), farm)), f => f.DefinitionId.ToString())
        {
            this.farm = farm;
        }

        /// <summary>Activates the feature again; throws when the farm has no definition for it.</summary>
        public void Add(Guid featureId, bool force)
        {
            if (farm.FeatureDefinitions[featureId] == null)
            {
                throw new InvalidOperationException(string.Format("The farm has no definition for feature {0}.", featureId));
            }
            Remove(featureId, force);
            Items.Add(new SPFeature(featureId, farm));
        }

        public void Remove(Guid featureId, bool force)
        {
            Items.RemoveAll(f => f.DefinitionId == featureId);
        }
    }

    public class SPFeature
    {
        private readonly SPFarm farm;

        internal SPFeature(Guid definitionId, SPFarm farm)
        {
            DefinitionId = definitionId;
            this.farm = farm;
        }

        public Guid DefinitionId { get; private set; }

        /// <summary>Null when the farm has no such definition.</summary>
        public SPFeatureDefinition Definition { get { return farm.FeatureDefinitions[DefinitionId]; } }
    }

    /// <summary>A site collection: element Site with Url; its first Web is the root web.</summary>
    public class SPSite : IDisposable
    {
        internal SPSite(XElement e, SPContentDatabase contentDatabase, SPFarm farm)
        {
            Url = (string)e.Attribute("Url");
            ServerRelativeUrl = new Uri(Url).AbsolutePath;
            ContentDatabase = contentDatabase;
            AllWebs = new SPBaseCollection<SPWeb>(e.Elements("Web").Select(x => new SPWeb(x, farm)), w => w.Id.ToString());
            Features = new SPFeatureCollection(e, farm);
            RecycleBin = new SPBaseCollection<SPRecycleBinItem>(e.Elements("RecycleBinItem").Select(x => new SPRecycleBinItem(x)), i => i.Id.ToString());
        }

        public string Url { get; private set; }
        public string ServerRelativeUrl { get; private set; }
        public SPContentDatabase ContentDatabase { get; private set; }
        public SPWeb RootWeb { get { return AllWebs[0]; } }
        public SPBaseCollection<SPWeb> AllWebs { get; private set; }
        public SPFeatureCollection Features { get; private set; }
        public SPBaseCollection<SPRecycleBinItem> RecycleBin { get; private set; }

        /// <summary>Nothing to release: the site stays part of the loaded farm.</summary>
        public void Dispose() { }
    }

    public class SPWeb : IDisposable
    {
        internal SPWeb(XElement e, SPFarm farm)
        {
            Id = (Guid)e.Attribute("Id");
            Title = (string)e.Attribute("Title");
            Features = new SPFeatureCollection(e, farm);
            Navigation = new SPNavigation(e.Element("Navigation") ?? new XElement("Navigation"));
        }

        public Guid Id { get; private set; }
        public string Title { get; private set; }
        public SPFeatureCollection Features { get; private set; }
        public SPNavigation Navigation { get; private set; }

        /// <summary>Nothing to release: the web stays part of the loaded farm.</summary>
        public void Dispose() { }
    }

    public class SPRecycleBinItem
    {
        internal SPRecycleBinItem(XElement e)
        {
            Id = (Guid)e.Attribute("Id");
            Title = (string)e.Attribute("Title");
        }

        public Guid Id { get; private set; }
        public string Title { get; private set; }
    }
}

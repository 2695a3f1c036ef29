// Stand-in for SharePoint Server's Microsoft.SharePoint.Administration namespace, which no
// registry serves and which can't run here. The farm is read from the XML file named by the
// environment variable SHAREPOINT_FARM (README.md describes the file); only the members that
// the program calls are here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint.Administration
{
    public enum SPObjectStatus { Online, Disabled, Offline, Unprovisioning, Provisioning, Upgrading }

    public enum SPUrlZone { Default, Intranet, Internet, Custom, Extranet }

    /// <summary>
    /// What every farm object reads from its element: the attributes Id, Name, DisplayName,
    /// TypeName and Status (Online when absent).
    /// </summary>
    public class SPPersistedObject
    {
        internal SPPersistedObject(XElement e)
        {
            Id = (Guid)e.Attribute("Id");
            Name = (string)e.Attribute("Name");
            DisplayName = (string)e.Attribute("DisplayName");
            TypeName = (string)e.Attribute("TypeName");
            Status = (SPObjectStatus)Enum.Parse(typeof(SPObjectStatus), (string)e.Attribute("Status") ?? "Online");
        }

        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        public string TypeName { get; private set; }
        public SPObjectStatus Status { get; private set; }

        internal static SPBaseCollection<T> Children<T>(XElement e, string name, Func<XElement, T> create) where T : SPPersistedObject
        {
            return new SPBaseCollection<T>(e.Elements(name).Select(create), o => o.Id.ToString());
        }
    }

    public class SPFarm : SPPersistedObject
    {
        private SPFarm(XElement e) : base(e)
        {
            FeatureDefinitions = Children(e, "FeatureDefinition", x => new SPFeatureDefinition(x));
            Solutions = Children(e, "Solution", x => new SPSolution(x));
            Servers = Children(e, "Server", x => new SPServer(x));
            Services = new SPBaseCollection<SPService>(e.Elements("Service").Select(x => new SPService(x))
                .Concat(e.Elements("WebService").Select(x => new SPWebService(x, this))), s => s.Id.ToString());
        }

        /// <summary>The farm of the file named by SHAREPOINT_FARM; null when it is unset.</summary>
        public static SPFarm Local
        {
            get
            {
                // Unlike SharePoint, where Local finds the farm through the server's configuration
                // database, this stub parses the XML file again on every get, so two reads give
                // two separate farm graphs and a missing or malformed file throws from
                // XElement.Load.
                string path = Environment.GetEnvironmentVariable("SHAREPOINT_FARM");
                return string.IsNullOrEmpty(path) ? null : new SPFarm(XElement.Load(path));
            }
        }

        public SPBaseCollection<SPFeatureDefinition> FeatureDefinitions { get; private set; }
        public SPBaseCollection<SPSolution> Solutions { get; private set; }
        public SPBaseCollection<SPServer> Servers { get; private set; }
        public SPBaseCollection<SPService> Services { get; private set; }
    }

    public class SPFeatureDefinition : SPPersistedObject
    {
        internal SPFeatureDefinition(XElement e) : base(e)
        {
            Scope = (SPFeatureScope)Enum.Parse(typeof(SPFeatureScope), (string)e.Attribute("Scope"));
            Hidden = (bool?)e.Attribute("Hidden") ?? false;
        }

        public SPFeatureScope Scope { get; private set; }
        public bool Hidden { get; private set; }
    }

    public class SPSolution : SPPersistedObject
    {
        internal SPSolution(XElement e) : base(e) { }
    }

    public class SPServer : SPPersistedObject
    {
        internal SPServer(XElement e) : base(e)
        {
            ServiceInstances = Children(e, "ServiceInstance", x => new SPServiceInstance(x));
        }

        public SPBaseCollection<SPServiceInstance> ServiceInstances { get; private set; }
    }

    public class SPServiceInstance : SPPersistedObject
    {
        internal SPServiceInstance(XElement e) : base(e) { }
    }

    public class SPService : SPPersistedObject
    {
        internal SPService(XElement e) : base(e) { }
    }

    public class SPWebService : SPService
    {
        internal SPWebService(XElement e, SPFarm farm) : base(e)
        {
            WebApplications = Children(e, "WebApplication", x => new SPWebApplication(x, farm));
        }

        public SPBaseCollection<SPWebApplication> WebApplications { get; private set; }
    }

    public class SPWebApplication : SPPersistedObject
    {
        internal SPWebApplication(XElement e, SPFarm farm) : base(e)
        {
            Features = new SPFeatureCollection(e, farm);
            JobDefinitions = Children(e, "JobDefinition", x => new SPJobDefinition(x));
            IisSettings = e.Elements("IisSettings").ToDictionary(
                x => (SPUrlZone)Enum.Parse(typeof(SPUrlZone), (string)x.Attribute("Zone")), x => new SPIisSettings(x));
            ContentDatabases = Children(e, "ContentDatabase", x => new SPContentDatabase(x, farm));
            Sites = new SPBaseCollection<SPSite>(ContentDatabases.SelectMany(db => db.Sites), s => s.ServerRelativeUrl.Substring(1));
            AlternateUrls = new SPBaseCollection<SPAlternateUrl>(e.Elements("AlternateUrl").Select(x => new SPAlternateUrl(x)), u => u.IncomingUrl);
        }

        public SPFeatureCollection Features { get; private set; }
        public SPBaseCollection<SPJobDefinition> JobDefinitions { get; private set; }
        public Dictionary<SPUrlZone, SPIisSettings> IisSettings { get; private set; }
        public SPBaseCollection<SPContentDatabase> ContentDatabases { get; private set; }
        /// <summary>The site collections of all the content databases, keyed by server-relative URL without its leading slash.</summary>
        public SPBaseCollection<SPSite> Sites { get; private set; }
        public SPBaseCollection<SPAlternateUrl> AlternateUrls { get; private set; }
    }

    public class SPJobDefinition : SPPersistedObject
    {
        internal SPJobDefinition(XElement e) : base(e) { }
    }

    public class SPIisSettings
    {
        internal SPIisSettings(XElement e)
        {
            ServerComment = (string)e.Attribute("ServerComment");
            Path = (string)e.Attribute("Path");
        }

        public string ServerComment { get; private set; }
        public string Path { get; private set; }
    }

    public class SPContentDatabase : SPPersistedObject
    {
        internal SPContentDatabase(XElement e, SPFarm farm) : base(e)
        {
            Sites = new SPBaseCollection<SPSite>(e.Elements("Site").Select(x => new SPSite(x, this, farm)), s => s.Url);
        }

        public SPBaseCollection<SPSite> Sites { get; private set; }
    }

    public class SPAlternateUrl
    {
        internal SPAlternateUrl(XElement e)
        {
            IncomingUrl = (string)e.Attribute("IncomingUrl");
            UrlZone = (SPUrlZone)Enum.Parse(typeof(SPUrlZone), (string)e.Attribute("UrlZone"));
        }

        public string IncomingUrl { get; private set; }
        public SPUrlZone UrlZone { get; private set; }
    }
}

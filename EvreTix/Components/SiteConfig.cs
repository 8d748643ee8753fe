using System.IO;
using System.Web.Hosting;
using System.Xml.Serialization;

namespace EvreTix.Components
{
    /// <summary>
    /// The site's saved options.
    /// </summary>
    public class SiteOptionInfo
    {
        /// <summary>The token set on the WeChat official account platform.</summary>
        public string WxToken { get; set; }
        public string WxTxtBox { get; set; }
    }

    public class SiteConfigInfo
    {
        public SiteOptionInfo SiteOption { get; set; }

        public SiteConfigInfo()
        {
            SiteOption = new SiteOptionInfo();
        }
    }

    /// <summary>
    /// Reads and stores the site configuration in App_Data/SiteConfig.xml; a missing file reads as
    /// empty options.
    /// </summary>
    public class SiteConfig
    {
        static string FilePath
        {
            get { return HostingEnvironment.MapPath("~/App_Data/SiteConfig.xml"); }
        }

        public static SiteOptionInfo SiteOption
        {
            get { return ConfigInfo().SiteOption; }
        }

        /// <summary>
        /// A fresh copy of the stored configuration, to change and hand to Update.
        /// </summary>
        public static SiteConfigInfo ConfigInfo()
        {
            if (!File.Exists(FilePath))
                return new SiteConfigInfo();
            using (FileStream stream = File.OpenRead(FilePath))
                return (SiteConfigInfo)new XmlSerializer(typeof(SiteConfigInfo)).Deserialize(stream);
        }

        public void Update(SiteConfigInfo info)
        {
            using (FileStream stream = File.Create(FilePath))
                new XmlSerializer(typeof(SiteConfigInfo)).Serialize(stream, info);
        }
    }
}

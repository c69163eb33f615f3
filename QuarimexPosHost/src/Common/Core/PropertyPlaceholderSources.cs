using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Xml.Linq;

namespace jalneLio.Common
{
    /// <summary>
    /// A source of setting values that replace the configured ones before the database is touched.
    /// </summary>
    public interface IPropertyPlaceholderSource
    {
        IDictionary<string, string> GetProperties();
    }

    /// <summary>
    /// Reads &lt;sectionName&gt;.config from the product's app-data folder, formatted as
    /// &lt;appSettings&gt;&lt;add key="" value=""/&gt;&lt;/appSettings&gt;. Only keys of that section are taken,
    /// so settings of other sections cannot be overridden.
    /// </summary>
    public class AppSettingsFormattedXmlPropertyPlaceholderSource : IPropertyPlaceholderSource
    {
        private readonly string product;
        private readonly string sectionName;

        public AppSettingsFormattedXmlPropertyPlaceholderSource(string product, string sectionName)
        {
            this.product = product;
            this.sectionName = sectionName;
        }

        public IDictionary<string, string> GetProperties()
        {
            var result = new Dictionary<string, string>();
            var path = Path.Combine(CommonConstants.GetAppDataLocation(product), sectionName + ".config");
            var section = ConfigurationManager.GetSection(sectionName) as NameValueCollection;
            if (!File.Exists(path) || section == null)
                return result;

            foreach (var add in XDocument.Load(path).Root.Elements("add"))
            {
                var key = (string)add.Attribute("key");
                if (key != null && section[key] != null)
                    result[key] = (string)add.Attribute("value");
            }
            return result;
        }
    }
}

using System;
using System.ComponentModel;
using System.Resources;

namespace ObroVik.OE
{
    /// <summary>
    /// A description read from resources on first use: the resources named after the finder type,
    /// in its assembly, under the given key.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class OBDELIXDescriptionAttribute : DescriptionAttribute
    {
        private Type resFinder;
        private string key;
        private bool loaded;

        public OBDELIXDescriptionAttribute(Type resFinder, string key)
        {
            this.resFinder = resFinder;
            this.key = key;
        }

        public override string Description
        {
            get
            {
                if (!loaded)
                {
                    loaded = true;
                    DescriptionValue = OBDELIXDescriptionResFinder.GetString(resFinder, key);
                }
                return base.Description;
            }
        }
    }

    /// <summary>
    /// Names the resources that hold the descriptions. A missing resource or key gives the key.
    /// </summary>
    internal class OBDELIXDescriptionResFinder
    {
        internal static string GetString(Type finder, string key)
        {
            try
            {
                string value = new ResourceManager(finder).GetString(key);
                return value != null ? value : key;
            }
            catch (MissingManifestResourceException)
            {
                return key;
            }
        }
    }
}

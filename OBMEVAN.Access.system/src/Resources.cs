/*
 * Lazily created ResourceManager for the login program's embedded resources. Its typed getters
 * read a byte array and an image by key on each call.
 */
using System.Drawing;
using System.Resources;

namespace OBMEVAN.Access.system
{
    /// <summary>
    /// 登录程序资源(皮肤数据、标志图片)，读自 Resources.resx
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // The base name must match the embedded resources name, namespace plus file
                    // name, or lookups throw MissingManifestResourceException.
                    resourceMan = new ResourceManager("OBMEVAN.Access.system.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// A missing entry gives null and an entry of another type throws InvalidCastException.
        /// </summary>
        internal static byte[] ZKAccess_Blue
        {
            get { return (byte[])ResourceManager.GetObject("ZKAccess_Blue"); }
        }

        internal static Image LogoLarge
        {
            get { return (Image)ResourceManager.GetObject("LogoLarge"); }
        }
    }
}

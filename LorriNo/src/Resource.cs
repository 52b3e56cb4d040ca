/*
 * Typed access to an icon and images embedded under the resource name LorriNo.Resource, all read
 * through one lazily created ResourceManager. Each property looks up its entry by key on every
 * call, and close and close1 serve as the close button's normal and hover images in
 * FormWithControlBox.
 */
using System.Drawing;
using System.Resources;

namespace LorriNo
{
    /// <summary>
    /// 资源类(图标及窗口控制按钮图片)，读自 Resource.resx
    /// </summary>
    public class Resource
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get
            {
                // Created on first use and reused afterwards.
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("LorriNo.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }

        public static Icon ico
        {
            // Each getter casts what GetObject returns: a missing key gives null, and an entry of
            // another type throws InvalidCastException.
            get { return (Icon)ResourceManager.GetObject("ico"); }
        }

        public static Image close
        {
            get { return (Image)ResourceManager.GetObject("close"); }
        }

        public static Image close1
        {
            get { return (Image)ResourceManager.GetObject("close1"); }
        }

        public static Image minimize
        {
            get { return (Image)ResourceManager.GetObject("minimize"); }
        }

        public static Image minimize1
        {
            get { return (Image)ResourceManager.GetObject("minimize1"); }
        }

        public static Image maximize
        {
            get { return (Image)ResourceManager.GetObject("maximize"); }
        }

        public static Image maximize1
        {
            get { return (Image)ResourceManager.GetObject("maximize1"); }
        }
    }
}

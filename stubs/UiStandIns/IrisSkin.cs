// Stand-in for the commercial IrisSkin skin engine, which no registry serves: it keeps the
// members the project sets and skins nothing.
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Sunisoft.IrisSkin
{
    public class SkinCollectionItem
    {
        public string SkinPassword { get; set; }
        public Stream SkinSteam { get; set; }
    }

    public class SkinEngine
    {
        public bool __DrawButtonFocusRectangle { get; set; }
        public List<SkinCollectionItem> AddtionalBuiltInSkins { get; } = new List<SkinCollectionItem>();
        public Color DisabledButtonTextColor { get; set; }
        public Color DisabledMenuFontColor { get; set; }
        public Color InactiveCaptionColor { get; set; }
        public string SerialNumber { get; set; }
        public string SkinFile { get; set; }
        public bool SkinFormOnly { get; set; }
        public Stream SkinStream { get; set; }
        public string ResSysMenuClose { get; set; }
        public string ResSysMenuMax { get; set; }
        public string ResSysMenuMin { get; set; }
    }
}

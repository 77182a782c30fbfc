using System;
using System.Drawing;
using System.Text;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 样式(颜色、字体、行高), 默认值为定制方案
    /// </summary>
    public class Style
    {
        public Color[] DefineColors { get; set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Color ShadowColor { get; set; }
        public Color TagColor { get; set; }
        public Color UpColor { get; set; }
        public Color DownColor { get; set; }
        public Color KDownColor { get; set; }
        public Color EqualColor { get; set; }
        public Color VolumeColor { get; set; }
        public Color VolumeUpColor { get; set; }
        public Color VolumeDownColor { get; set; }
        public Color VolumeFreezeColor { get; set; }
        public Color OtherColor { get; set; }
        public Color IndexColor { get; set; }
        public Color FlagColor { get; set; }
        public Color HotColor { get; set; }
        public Color TitleColor { get; set; }
        public Color BullOpenColor { get; set; }
        public Color BearOpenColor { get; set; }
        public Color BullChangeColor { get; set; }
        public Color BearChangeColor { get; set; }
        public Color BullCloseColor { get; set; }
        public Color BearCloseColor { get; set; }
        public Color DoubleOpenColor { get; set; }
        public Color DoubleCloseColor { get; set; }
        public Font DefaultFont { get; set; }
        public Font DefaultNumberFont { get; set; }
        public int RowHeight { get; set; }

        public Style()
        {
            DefineColors = new Color[] { Color.FromArgb(255, 255, 0), Color.FromArgb(238, 130, 238), Color.FromArgb(50, 205, 50),
                Color.FromArgb(0, 0, 255), Color.FromArgb(255, 165, 0), Color.FromArgb(0, 128, 128), Color.FromArgb(64, 224, 208) };
            BackColor = Color.FromArgb(0, 0, 0);
            ForeColor = Color.FromArgb(165, 42, 42);
            ShadowColor = Color.FromArgb(128, 0, 0);
            TagColor = Color.FromArgb(224, 224, 224);
            UpColor = Color.FromArgb(255, 0, 0);
            DownColor = Color.FromArgb(0, 255, 0);
            KDownColor = Color.FromArgb(0, 255, 255);
            EqualColor = Color.FromArgb(192, 192, 192);
            VolumeColor = Color.FromArgb(192, 192, 0);
            VolumeUpColor = Color.FromArgb(255, 0, 0);
            VolumeDownColor = Color.FromArgb(0, 192, 0);
            VolumeFreezeColor = Color.FromArgb(192, 192, 192);
            OtherColor = Color.FromArgb(192, 192, 192);
            IndexColor = Color.FromArgb(255, 255, 0);
            FlagColor = Color.FromArgb(0, 128, 128);
            HotColor = Color.FromArgb(0, 0, 139);
            TitleColor = Color.FromArgb(255, 255, 0);
            BullOpenColor = Color.FromArgb(161, 66, 255);
            BearOpenColor = Color.FromArgb(0, 191, 0);
            BullChangeColor = Color.FromArgb(47, 47, 255);
            BearChangeColor = Color.FromArgb(246, 207, 18);
            BullCloseColor = Color.FromArgb(165, 255, 165);
            BearCloseColor = Color.FromArgb(255, 167, 255);
            DoubleOpenColor = Color.FromArgb(142, 232, 232);
            DoubleCloseColor = Color.FromArgb(255, 85, 85);
            DefaultFont = new Font("Arial", 12, FontStyle.Regular);
            DefaultNumberFont = new Font("Arial", 10, FontStyle.Regular);
            RowHeight = 20;
        }

        /// <summary>
        /// 保存为配色方案中的Style节点(StyleConfig的格式)
        /// </summary>
        public string SaveToXML()
        {
            StringBuilder sb = new StringBuilder("<Style><JColor><DefineColors>");
            foreach (Color c in DefineColors)
                AppendColor(sb, "Color", c);
            sb.Append("</DefineColors>");
            AppendColor(sb, "BackColor", BackColor);
            AppendColor(sb, "ForeColor", ForeColor);
            AppendColor(sb, "ShadowColor", ShadowColor);
            AppendColor(sb, "TagColor", TagColor);
            AppendColor(sb, "UpColor", UpColor);
            AppendColor(sb, "DownColor", DownColor);
            AppendColor(sb, "KDownColor", KDownColor);
            AppendColor(sb, "EqualColor", EqualColor);
            AppendColor(sb, "VolumeColor", VolumeColor);
            AppendColor(sb, "VolumeUpColor", VolumeUpColor);
            AppendColor(sb, "VolumeDownColor", VolumeDownColor);
            AppendColor(sb, "VolumeFreezeColor", VolumeFreezeColor);
            AppendColor(sb, "OtherColor", OtherColor);
            AppendColor(sb, "IndexColor", IndexColor);
            AppendColor(sb, "FlagColor", FlagColor);
            AppendColor(sb, "HotColor", HotColor);
            AppendColor(sb, "TitleColor", TitleColor);
            AppendColor(sb, "BullOpenColor", BullOpenColor);
            AppendColor(sb, "BearOpenColor", BearOpenColor);
            AppendColor(sb, "BullChangeColor", BullChangeColor);
            AppendColor(sb, "BearChangeColor", BearChangeColor);
            AppendColor(sb, "BullCloseColor", BullCloseColor);
            AppendColor(sb, "BearCloseColor", BearCloseColor);
            AppendColor(sb, "DoubleOpenColor", DoubleOpenColor);
            AppendColor(sb, "DoubleCloseColor", DoubleCloseColor);
            sb.Append("</JColor><JFont>");
            AppendFont(sb, "DefaultFont", DefaultFont);
            AppendFont(sb, "DefaultNumberFont", DefaultNumberFont);
            sb.AppendFormat("</JFont><JOther><RowHeight Value='{0}' /></JOther></Style>", RowHeight);
            return sb.ToString();
        }

        static void AppendColor(StringBuilder sb, string name, Color c)
        {
            sb.AppendFormat("<{0} A='{1}' R='{2}' G='{3}' B='{4}' />", name, c.A, c.R, c.G, c.B);
        }

        static void AppendFont(StringBuilder sb, string name, Font f)
        {
            sb.AppendFormat("<{0} Name='{1}' Size='{2}' Style='{3}' />", name, f.OriginalFontName ?? f.Name, f.Size, f.Style);
        }
    }
}

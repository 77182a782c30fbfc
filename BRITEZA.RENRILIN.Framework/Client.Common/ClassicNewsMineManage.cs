/*
 * Exposes three on/off switches, each stored as a string under its own DataConfig key. Reading
 * treats any value other than 'off' as on, so only an explicit 'off' turns a switch off. Every set
 * writes 'on' or 'off' and raises SwitchClicked, even when the value has not changed.
 */
using System;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 分时图信息地雷(公告、新闻、点评)的开关,保存在 DataConfig 中,默认打开
    /// </summary>
    public static class ClassicNewsMineManage
    {
        /// <summary>
        /// 任一开关被设置后触发,sender 为 null
        /// </summary>
        public static event EventHandler SwitchClicked;

        /// <summary>
        /// 公告
        /// </summary>
        public static bool MinGongGaoOpen
        {
            get { return GetSwitch("MinGongGao"); }
            set { SetSwitch("MinGongGao", value); }
        }

        /// <summary>
        /// 新闻
        /// </summary>
        public static bool MinXinWenOpen
        {
            get { return GetSwitch("MinXinWen"); }
            set { SetSwitch("MinXinWen", value); }
        }

        /// <summary>
        /// 点评
        /// </summary>
        public static bool MinDianPingOpen
        {
            get { return GetSwitch("MinDianPing"); }
            set { SetSwitch("MinDianPing", value); }
        }

        private static bool GetSwitch(string key)
        {
            return DataConfig.GetValue(key) != "off";
        }

        private static void SetSwitch(string key, bool value)
        {
            DataConfig.SetValue(key, value ? "on" : "off");
            // The event is raised after the value is stored, so listeners read the new state.
            if (SwitchClicked != null)
                SwitchClicked(null, EventArgs.Empty);
        }
    }
}

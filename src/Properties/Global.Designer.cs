using System.Configuration;
using System.Drawing;

namespace evvaFen.Properties {

    /// <summary>
    /// The theme settings read by ShinyNoirForm.RenderBackground; application-scoped, so each
    /// default below holds unless the program's config file overrides it.
    /// </summary>
    internal sealed partial class Global : ApplicationSettingsBase {

        private static Global defaultInstance = (Global)ApplicationSettingsBase.Synchronized(new Global());

        public static Global Default {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("64, 64, 64")]
        public Color BackgroundTopColor {
            get { return (Color)this["BackgroundTopColor"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Black")]
        public Color BackgroundBottomColor {
            get { return (Color)this["BackgroundBottomColor"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("32, 32, 32")]
        public Color BackgroundTopClickedColor {
            get { return (Color)this["BackgroundTopClickedColor"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Black")]
        public Color BackgroundBottomClickedColor {
            get { return (Color)this["BackgroundBottomClickedColor"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("128, 128, 128")]
        public Color BackgroundHoverColor {
            get { return (Color)this["BackgroundHoverColor"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool EnableHighlight {
            get { return (bool)this["EnableHighlight"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("White")]
        public Color HighlightColor {
            get { return (Color)this["HighlightColor"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("40, 40, 40")]
        public Color BackgroundBorderColor {
            get { return (Color)this["BackgroundBorderColor"]; }
        }
    }
}

/*
 * String constants naming the control types, compared as plain text wherever a control type is
 * chosen.
 */
namespace Silver.Configuration
{
    /// <summary>
    /// Holds constants only; nothing here validates that a given control type string is one of
    /// these.
    /// </summary>
    public class ControlTypes
    {
        public const string CSSilverDropDownList = "CSSilverDropDownList";
        public const string CSSilverBrowserInput = "CSSilverBrowserInput";
        public const string SilverFileUploader = "SilverFileUploader";
        public const string SilverTags = "SilverTags";
        public const string RadioButtons = "RadioButtons";
        public const string GroupButtons = "GroupButtons";
        public const string DateRangePicker = "DateRangePicker";
        public const string Slider = "Slider";
        public const string SliderRange = "SliderRange";
        public const string SilverHtmlBox = "SilverHtmlBox";
        public const string Thumbnail = "Thumbnail";
    }
}

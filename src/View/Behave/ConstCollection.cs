/*
 * Gathers compile-time string and char constants for the view layer: namespace-qualified type
 * names, control names, save-dialog filters, file extensions, and separator and prefix fragments.
 * Because they are const, each value is copied into every place that uses it at compile time.
 */
namespace KeyMissionUtility.View.Behave
{
    public static class ConstCollection
    {
        /// <summary>
        /// Both values spell namespace-qualified type names under KeyMissionUtility.View.
        /// </summary>
        public const string NAMESPACE_MainWindowView = "KeyMissionUtility.View.MainWindowView";
        public const string NAMESPACE_WFMessage = "KeyMissionUtility.View.WFMessage";

        public const string GRID_NAME_GridGuide = "GridGuide";
        public const string GRID_NAME_GridEdit = "GridEdit";
        public const string GRID_NAME_GridTitle = "GridTitle";
        public const string GRID_NAME_GridFileList = "GridFileList";
        public const string GRID_NAME_GridScale = "GridScale";
        public const string GRID_NAME_GridSlideBase = "GridSlideBase";
        public const string GRID_NAME_GridSoundAdd = "GridSoundAdd";
        public const string GRID_NAME_GridTrimming = "GridTrimming";
        public const string GRID_NAME_GridSaveYoutube = "GridSaveYoutube";
        public const string GRID_NAME_GridHighlightEdit = "GridHighlightEdit";
        public const string GRID_NAME_GridEffectAdd = "GridEffectAdd";

        public const string RADIO_BUTTON_rbtnSoundAdd = "rbtnSoundAdd";
        public const string RADIO_BUTTON_rbtnEffectAdd = "rbtnEffectAdd";
        public const string RADIO_BUTTON_rbtnSaveYoutube = "rbtnSaveYoutube";
        public const string RADIO_BUTTON_radioCamera = "radioCamera";

        public const string BUTTON_btnHighlightEdit = "btnHighlightEdit";
        public const string BUTTON_btnHighlightADD = "btnHighlightADD";
        public const string BUTTON_btnHighlightDEL = "btnHighlightDEL";
        public const string BUTTON_btnSaveHighlightEdit = "btnSaveHighlightEdit";
        public const string BUTTON_btnSaveYoutube = "btnSaveYoutube";
        public const string RADIO_BUTTON_rbtnTrimming = "rbtnTrimming";
        public const string RADIO_BUTTON_rbtnHighlightEdit = "rbtnHighlightEdit";
        public const string RADIO_BUTTON_rbtnHighlightGen = "rbtnHighlightGen";
        public const string BUTTON_btnHighlightGen = "btnHighlightGen";
        public const string COMBOBOX_cbxHighlightTime = "";

        public const string RADIO_BUTTON_rbTagEdit = "rbTagEdit";
        public const string RADIO_BUTTON_rbTagPlay = "rbTagPlay";
        public const string RADIO_BUTTON_rbTagSetting = "rbTagSetting";
        /// <summary>
        /// The value is "startTrim", without the rbtn prefix that the constant name carries. The
        /// endTrim constant below follows the same pattern.
        /// </summary>
        public const string RADIO_BUTTON_rbtnstartTrim = "startTrim";
        public const string RADIO_BUTTON_rbtnendTrim = "endTrim";

        /// <summary>
        /// Each filter follows the file-dialog format of a display label, a pipe, then a wildcard
        /// pattern. So "MP4(*.mp4)|*.mp4" shows MP4(*.mp4) and lists only .mp4 files.
        /// </summary>
        public const string SAVE_FILE_DIALOG_FILTER_VIDEO = "MP4(*.mp4)|*.mp4";
        public const string SAVE_FILE_DIALOG_FILTER_PHOTO = "JPG(*.jpg)|*.jpg";

        /// <summary>
        /// Extensions include the leading dot and are written in upper case.
        /// </summary>
        public const string File_Extension_JPG = ".JPG";
        public const string File_Extension_MP4 = ".MP4";
        /// <summary>
        /// The same '#' is kept both as a string and as a char, for APIs that take one form or the
        /// other.
        /// </summary>
        public const string String_Sign_Sharp = "#";
        public const char Char_Sign_Sharp = '#';
        /// <summary>
        /// The escape makes this a one-character string holding a single backslash, even though its
        /// name begins with Char.
        /// </summary>
        public const string Char_Sign_Backslash = "\\";

        public const string Char_Sign_Tmp = "tmp_";

        public const string Char_Sign_Underline = "_";
        public const string String_Thumbnail = "Thumbnail";
    }
}

using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using KeyMissionUtility.View;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using KeyMissionUtility.Model;
using Microsoft.Win32;
using KeyMissionUtility.Properties;
using KeyMissionUtility.Util;
using System.Windows.Threading;
using System.Security.Cryptography.X509Certificates;
using KeyMissionUtility.View.Behave;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// Kinds of target a save-as action can write; only the names are used here, with no explicit
    /// values.
    /// </summary>
    enum TypeSaveAsFile
    {
        Image,
        Video,
        FileName
    }
    /// <summary>
    /// Same signature as a WPF click handler, so an existing handler can be stored and called again
    /// later.
    /// </summary>
    public delegate void delegateEditSave(object sender, RoutedEventArgs e);

    /// <summary>
    /// Holds whether an edit is in progress, whether it should be saved, and which handler to run
    /// again once that is resolved.
    /// </summary>
    public struct LastState
    {
        public bool bEditting;
        public bool bToSave;
        public delegateEditSave lastFun;
    }

    /// <summary>
    /// A structure to transfer the image information of play.
    /// </summary>
    public struct PlayImageInfo
    {
        public bool IsMovie;
        public bool IsOmnidirectional;
        /// <summary>
        /// Sizes are in pixels as plain ints; nothing here checks that they are positive.
        /// </summary>
        public int ImageSizeX;
        public int ImageSizeY;
    }

    /// <summary> Delegate for progress display processing </summary>
    public delegate double DelegateProcess();
}

namespace KeyMissionUtility
{
    /// <summary>
    /// Each member names the job a progress dialog is showing. Values are implicit, so adding a
    /// member in the middle renumbers every member after it.
    /// </summary>
    public enum ProgressDialogType
    {
        /// <summary> Record stop processing </summary>
        RecClipStop,
        /// <summary> Video effect processing </summary>
        AddEffect,
        /// <summary> Trimming processing </summary>
        TrimMovie,
        /// <summary> Add sound process </summary>
        AddSound,
        /// <summary> Export smartphone (YouTube tag) </summary>
        SaveYouTubeTag,
        /// <summary> Add-on tag processing </summary>
        AddHighlightTags,
        /// <summary> Generate tag video processing </summary>
        GenerateHighlightTagVideo,
        /// <summary> EXIF and clip processing </summary>
        ImageClipWithExif,
        /// <summary> EXIF clip processing </summary>
        ImageClipRectWithExif,
        /// <summary> Save as processing </summary>
        SaveAs,
        /// <summary> Download process </summary>
        DownLoad
    }
    public enum SoundPlayType
    {
        SoundPlay_Shot,
        SoundPlay_Loop
    }
    /// <summary>
    /// Values are implicit from zero, so inserting a member shifts the meaning of any stored or
    /// compared number.
    /// </summary>
    public enum SavePrcs
    {
        /// <summary> Key input cancel, File deleted </summary>
        PRCS_CANCEL,
        /// <summary> Key input save, Save processing normal end </summary>
        PRCS_OVER_OK,
        /// <summary> Key entry save, Save processing abnormal end and file output </summary>
        PRCS_OVER_NG,
        /// <summary> Keep Key input, No save processing </summary>
        PRCS_NOSAVE,
        /// <summary> Key input save, Save processing abnormal end and file deleted </summary>
        PRCS_ERROR
    }
    /// <summary> Flag values for storing the state of edited contents </summary>
    public enum SaveStatus
    {
        /// <summary> Editing canceled </summary>
        Cancel,
        /// <summary> Edited contents saved </summary>
        Save,
        /// <summary> Finish edit </summary>
        ContinuesWithout,
        ///<summary> Initialize value </summary>
        None
    };
}

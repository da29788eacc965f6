// Strongly typed access to the strings in Resources.resx: one property per string id that the
// program reads. Kept in step with Resources.resx by hand; the build does not regenerate it.

namespace KeyMissionUtility.Properties
{
    using System.Resources;

    /// <summary>
    /// The program's strings, read from the embedded KeyMissionUtility.Properties.Resources.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        /// <summary>
        /// The resource manager over the embedded strings, made on first use. Each string is read
        /// for the current UI culture.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("KeyMissionUtility.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Other
        /// </summary>
        internal static string I_4616
        {
            get { return ResourceManager.GetString("I_4616"); }
        }

        /// <summary>
        /// Delete files
        /// </summary>
        internal static string I_4705
        {
            get { return ResourceManager.GetString("I_4705"); }
        }

        /// <summary>
        /// Delete
        /// </summary>
        internal static string I_4717
        {
            get { return ResourceManager.GetString("I_4717"); }
        }

        /// <summary>
        /// Cancel
        /// </summary>
        internal static string I_4718
        {
            get { return ResourceManager.GetString("I_4718"); }
        }

        /// <summary>
        /// 2160
        /// </summary>
        internal static string I_4826
        {
            get { return ResourceManager.GetString("I_4826"); }
        }

        /// <summary>
        /// 1920
        /// </summary>
        internal static string I_4827
        {
            get { return ResourceManager.GetString("I_4827"); }
        }

        /// <summary>
        /// 960
        /// </summary>
        internal static string I_4828
        {
            get { return ResourceManager.GetString("I_4828"); }
        }

        /// <summary>
        /// 960 time-lapse
        /// </summary>
        internal static string I_4829
        {
            get { return ResourceManager.GetString("I_4829"); }
        }

        /// <summary>
        /// Auto
        /// </summary>
        internal static string I_4875
        {
            get { return ResourceManager.GetString("I_4875"); }
        }

        /// <summary>
        /// Japanese
        /// </summary>
        internal static string I_4877
        {
            get { return ResourceManager.GetString("I_4877"); }
        }

        /// <summary>
        /// English
        /// </summary>
        internal static string I_4878
        {
            get { return ResourceManager.GetString("I_4878"); }
        }

        /// <summary>
        /// German
        /// </summary>
        internal static string I_4879
        {
            get { return ResourceManager.GetString("I_4879"); }
        }

        /// <summary>
        /// French
        /// </summary>
        internal static string I_4880
        {
            get { return ResourceManager.GetString("I_4880"); }
        }

        /// <summary>
        /// Spanish
        /// </summary>
        internal static string I_4881
        {
            get { return ResourceManager.GetString("I_4881"); }
        }

        /// <summary>
        /// Traditional Chinese
        /// </summary>
        internal static string I_4882
        {
            get { return ResourceManager.GetString("I_4882"); }
        }

        /// <summary>
        /// Simplified Chinese
        /// </summary>
        internal static string I_4883
        {
            get { return ResourceManager.GetString("I_4883"); }
        }

        /// <summary>
        /// Dutch
        /// </summary>
        internal static string I_4884
        {
            get { return ResourceManager.GetString("I_4884"); }
        }

        /// <summary>
        /// Italian
        /// </summary>
        internal static string I_4885
        {
            get { return ResourceManager.GetString("I_4885"); }
        }

        /// <summary>
        /// Korean
        /// </summary>
        internal static string I_4886
        {
            get { return ResourceManager.GetString("I_4886"); }
        }

        /// <summary>
        /// Russian
        /// </summary>
        internal static string I_4887
        {
            get { return ResourceManager.GetString("I_4887"); }
        }

        /// <summary>
        /// Latitude
        /// </summary>
        internal static string I_4892
        {
            get { return ResourceManager.GetString("I_4892"); }
        }

        /// <summary>
        /// Longitude
        /// </summary>
        internal static string I_4893
        {
            get { return ResourceManager.GetString("I_4893"); }
        }

        /// <summary>
        /// Altitude
        /// </summary>
        internal static string I_4894
        {
            get { return ResourceManager.GetString("I_4894"); }
        }

        /// <summary>
        /// On
        /// </summary>
        internal static string I_4910
        {
            get { return ResourceManager.GetString("I_4910"); }
        }

        /// <summary>
        /// Off
        /// </summary>
        internal static string I_4911
        {
            get { return ResourceManager.GetString("I_4911"); }
        }

        /// <summary>
        /// Overwrite
        /// </summary>
        internal static string I_4922
        {
            get { return ResourceManager.GetString("I_4922"); }
        }

        /// <summary>
        /// 5 min
        /// </summary>
        internal static string I_4944
        {
            get { return ResourceManager.GetString("I_4944"); }
        }

        /// <summary>
        /// 10 min
        /// </summary>
        internal static string I_4945
        {
            get { return ResourceManager.GetString("I_4945"); }
        }

        /// <summary>
        /// 30 min
        /// </summary>
        internal static string I_4946
        {
            get { return ResourceManager.GetString("I_4946"); }
        }

        /// <summary>
        /// 60 min
        /// </summary>
        internal static string I_4947
        {
            get { return ResourceManager.GetString("I_4947"); }
        }

        /// <summary>
        /// Image size
        /// </summary>
        internal static string I_4959
        {
            get { return ResourceManager.GetString("I_4959"); }
        }

        /// <summary>
        /// White balance
        /// </summary>
        internal static string I_4961
        {
            get { return ResourceManager.GetString("I_4961"); }
        }

        /// <summary>
        /// Exposure compensation
        /// </summary>
        internal static string I_4963
        {
            get { return ResourceManager.GetString("I_4963"); }
        }

        /// <summary>
        /// Daylight
        /// </summary>
        internal static string I_4964
        {
            get { return ResourceManager.GetString("I_4964"); }
        }

        /// <summary>
        /// Incandescent
        /// </summary>
        internal static string I_4965
        {
            get { return ResourceManager.GetString("I_4965"); }
        }

        /// <summary>
        /// Fluorescent
        /// </summary>
        internal static string I_4966
        {
            get { return ResourceManager.GetString("I_4966"); }
        }

        /// <summary>
        /// Cloudy
        /// </summary>
        internal static string I_4967
        {
            get { return ResourceManager.GetString("I_4967"); }
        }

        /// <summary>
        /// Monochrome
        /// </summary>
        internal static string I_4970
        {
            get { return ResourceManager.GetString("I_4970"); }
        }

        /// <summary>
        /// 2160
        /// </summary>
        internal static string I_4975
        {
            get { return ResourceManager.GetString("I_4975"); }
        }

        /// <summary>
        /// 1080/30p
        /// </summary>
        internal static string I_4976
        {
            get { return ResourceManager.GetString("I_4976"); }
        }

        /// <summary>
        /// 1080/60p
        /// </summary>
        internal static string I_4977
        {
            get { return ResourceManager.GetString("I_4977"); }
        }

        /// <summary>
        /// 2160 custom
        /// </summary>
        internal static string I_4980
        {
            get { return ResourceManager.GetString("I_4980"); }
        }

        /// <summary>
        /// 1080/30p custom
        /// </summary>
        internal static string I_4981
        {
            get { return ResourceManager.GetString("I_4981"); }
        }

        /// <summary>
        /// 1080/60p custom
        /// </summary>
        internal static string I_4982
        {
            get { return ResourceManager.GetString("I_4982"); }
        }

        /// <summary>
        /// The operation was cancelled.
        /// </summary>
        internal static string I_5014
        {
            get { return ResourceManager.GetString("I_5014"); }
        }

        /// <summary>
        /// Make
        /// </summary>
        internal static string I_5054
        {
            get { return ResourceManager.GetString("I_5054"); }
        }

        /// <summary>
        /// Model
        /// </summary>
        internal static string I_5055
        {
            get { return ResourceManager.GetString("I_5055"); }
        }

        /// <summary>
        /// Date and time
        /// </summary>
        internal static string I_5057
        {
            get { return ResourceManager.GetString("I_5057"); }
        }

        /// <summary>
        /// Exposure time
        /// </summary>
        internal static string I_5058
        {
            get { return ResourceManager.GetString("I_5058"); }
        }

        /// <summary>
        /// Aperture
        /// </summary>
        internal static string I_5059
        {
            get { return ResourceManager.GetString("I_5059"); }
        }

        /// <summary>
        /// ISO sensitivity
        /// </summary>
        internal static string I_5061
        {
            get { return ResourceManager.GetString("I_5061"); }
        }

        /// <summary>
        /// Playing
        /// </summary>
        internal static string I_5077
        {
            get { return ResourceManager.GetString("I_5077"); }
        }

        /// <summary>
        /// The operation failed.
        /// </summary>
        internal static string I_5078
        {
            get { return ResourceManager.GetString("I_5078"); }
        }

        /// <summary>
        /// Exit
        /// </summary>
        internal static string I_5080
        {
            get { return ResourceManager.GetString("I_5080"); }
        }

        /// <summary>
        /// 640
        /// </summary>
        internal static string I_5098
        {
            get { return ResourceManager.GetString("I_5098"); }
        }

        /// <summary>
        /// 320
        /// </summary>
        internal static string I_5099
        {
            get { return ResourceManager.GetString("I_5099"); }
        }

        /// <summary>
        /// 640 time-lapse
        /// </summary>
        internal static string I_5100
        {
            get { return ResourceManager.GetString("I_5100"); }
        }

        /// <summary>
        /// 320 time-lapse
        /// </summary>
        internal static string I_5101
        {
            get { return ResourceManager.GetString("I_5101"); }
        }

        /// <summary>
        /// Date digitized
        /// </summary>
        internal static string I_5103
        {
            get { return ResourceManager.GetString("I_5103"); }
        }

        /// <summary>
        /// Original date
        /// </summary>
        internal static string I_5104
        {
            get { return ResourceManager.GetString("I_5104"); }
        }

        /// <summary>
        /// Focal length
        /// </summary>
        internal static string I_5105
        {
            get { return ResourceManager.GetString("I_5105"); }
        }

        /// <summary>
        /// Image stabilization
        /// </summary>
        internal static string I_5111
        {
            get { return ResourceManager.GetString("I_5111"); }
        }

        /// <summary>
        /// Scene type
        /// </summary>
        internal static string I_5112
        {
            get { return ResourceManager.GetString("I_5112"); }
        }

        /// <summary>
        /// Metering
        /// </summary>
        internal static string I_5113
        {
            get { return ResourceManager.GetString("I_5113"); }
        }

        /// <summary>
        /// Skip
        /// </summary>
        internal static string I_5123
        {
            get { return ResourceManager.GetString("I_5123"); }
        }

        /// <summary>
        /// Retry
        /// </summary>
        internal static string I_5124
        {
            get { return ResourceManager.GetString("I_5124"); }
        }

        /// <summary>
        /// HS 1080
        /// </summary>
        internal static string I_5135
        {
            get { return ResourceManager.GetString("I_5135"); }
        }

        /// <summary>
        /// HS 720
        /// </summary>
        internal static string I_5136
        {
            get { return ResourceManager.GetString("I_5136"); }
        }

        /// <summary>
        /// N
        /// </summary>
        internal static string I_5185
        {
            get { return ResourceManager.GetString("I_5185"); }
        }

        /// <summary>
        /// S
        /// </summary>
        internal static string I_5186
        {
            get { return ResourceManager.GetString("I_5186"); }
        }

        /// <summary>
        /// E
        /// </summary>
        internal static string I_5187
        {
            get { return ResourceManager.GetString("I_5187"); }
        }

        /// <summary>
        /// W
        /// </summary>
        internal static string I_5188
        {
            get { return ResourceManager.GetString("I_5188"); }
        }

        /// <summary>
        /// Sepia
        /// </summary>
        internal static string I_5190
        {
            get { return ResourceManager.GetString("I_5190"); }
        }

        /// <summary>
        /// File name
        /// </summary>
        internal static string I_5192
        {
            get { return ResourceManager.GetString("I_5192"); }
        }

        /// <summary>
        /// Other
        /// </summary>
        internal static string I_5193
        {
            get { return ResourceManager.GetString("I_5193"); }
        }

        /// <summary>
        /// Pattern
        /// </summary>
        internal static string I_5194
        {
            get { return ResourceManager.GetString("I_5194"); }
        }

        /// <summary>
        /// Error
        /// </summary>
        internal static string I_5195
        {
            get { return ResourceManager.GetString("I_5195"); }
        }

        /// <summary>
        /// Landscape
        /// </summary>
        internal static string I_5212
        {
            get { return ResourceManager.GetString("I_5212"); }
        }

        /// <summary>
        /// Portrait
        /// </summary>
        internal static string I_5213
        {
            get { return ResourceManager.GetString("I_5213"); }
        }

        /// <summary>
        /// Night scene
        /// </summary>
        internal static string I_5214
        {
            get { return ResourceManager.GetString("I_5214"); }
        }

        /// <summary>
        /// Delete {0} file(s)?
        /// </summary>
        internal static string M_672
        {
            get { return ResourceManager.GetString("M_672"); }
        }

        /// <summary>
        /// The file does not exist.
        /// </summary>
        internal static string M_836
        {
            get { return ResourceManager.GetString("M_836"); }
        }

        /// <summary>
        /// The data could not be written to the disk. Retry?
        /// </summary>
        internal static string M_837
        {
            get { return ResourceManager.GetString("M_837"); }
        }

        /// <summary>
        /// Continue
        /// </summary>
        internal static string M_838
        {
            get { return ResourceManager.GetString("M_838"); }
        }

        /// <summary>
        /// No file selected
        /// </summary>
        internal static string M_839
        {
            get { return ResourceManager.GetString("M_839"); }
        }

        /// <summary>
        /// The operation could not be completed.
        /// </summary>
        internal static string M_848
        {
            get { return ResourceManager.GetString("M_848"); }
        }

        /// <summary>
        /// This file type is not supported.
        /// </summary>
        internal static string M_861
        {
            get { return ResourceManager.GetString("M_861"); }
        }

        /// <summary>
        /// The camera was disconnected. Continue using the program?
        /// </summary>
        internal static string M_878
        {
            get { return ResourceManager.GetString("M_878"); }
        }

        /// <summary>
        /// Processing...
        /// </summary>
        internal static string M_879
        {
            get { return ResourceManager.GetString("M_879"); }
        }

        /// <summary>
        /// Cancelling...
        /// </summary>
        internal static string M_880
        {
            get { return ResourceManager.GetString("M_880"); }
        }

        /// <summary>
        /// %s already exists. Overwrite it?
        /// </summary>
        internal static string M_897
        {
            get { return ResourceManager.GetString("M_897"); }
        }

        /// <summary>
        /// %s could not be saved.
        /// </summary>
        internal static string M_900
        {
            get { return ResourceManager.GetString("M_900"); }
        }

        /// <summary>
        /// The operation completed successfully.
        /// </summary>
        internal static string M_901
        {
            get { return ResourceManager.GetString("M_901"); }
        }

        /// <summary>
        /// This file cannot be used.
        /// </summary>
        internal static string M_902
        {
            get { return ResourceManager.GetString("M_902"); }
        }

        /// <summary>
        /// Fade in
        /// </summary>
        internal static string M_927
        {
            get { return ResourceManager.GetString("M_927"); }
        }

        /// <summary>
        /// Connected to %s.
        /// </summary>
        internal static string M_941
        {
            get { return ResourceManager.GetString("M_941"); }
        }

        /// <summary>
        /// There is not enough free space on the disk.
        /// </summary>
        internal static string M_959
        {
            get { return ResourceManager.GetString("M_959"); }
        }

        /// <summary>
        /// Invalid parameter.
        /// </summary>
        internal static string T_0108
        {
            get { return ResourceManager.GetString("T_0108"); }
        }

        /// <summary>
        /// The path is too long. Choose a shorter file name or folder.
        /// </summary>
        internal static string T_0136
        {
            get { return ResourceManager.GetString("T_0136"); }
        }
    }
}

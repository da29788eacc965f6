/*
 * Holds the fixed values the utility shares: USB identifiers and display names for the camera
 * models, buffer size limits, MTP protocol markers and media codes, and the ordered lists of
 * values each camera setting may take. Every field is static readonly and is set once during type
 * initialization, so callers only read it. The setting lists are read-only wrappers around arrays
 * created inline, so their content and order can't change at run time. A position in a list is not
 * the same as the value it holds. Several lists and defaults are built from the nested enums,
 * which supply the numbers those lists contain.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace KeyMissionUtility
{
    /// <summary>
    /// The fields are static readonly, not const. Their values are read at run time rather than
    /// copied into calling code, so they can't be used as switch case labels or attribute
    /// arguments. No initializer reads another static field, only enum constants and literals, so
    /// the fields can be reordered without changing any value.
    /// </summary>
    public class GlobelDefine
    {
        /// <summary>
        /// Unlike the product strings below, this vendor string has no "VID_" prefix, so code that
        /// builds or matches an identifier must add a prefix to one but not to the others.
        /// </summary>
        public static readonly string VID_BELLERIO = "04B0";
        /// <summary>
        /// Both product strings include the "PID_" prefix and four upper-case hex digits, so a
        /// plain comparison against text written in another case or without the prefix won't match.
        /// </summary>
        public static readonly string PID_KEYMISSION = "PID_022F";
        public static readonly string PID_B = "PID_0364";

        public static readonly string DeviceName = "KeyMission 360";
        /// <summary>
        /// This name and the next one differ only by the space, so a name comparison must test both
        /// spellings to recognise that model.
        /// </summary>
        public static readonly string DeviceNameA = "KeyMission 170";
        public static readonly string DeviceNameB = "KeyMission170";

        //sKeyMission use 16bit max len
        public static readonly int MAX_LEN = 0x10000;
        /// <summary>
        /// This limit is 64 and is much smaller than MAX_LEN.
        /// </summary>
        public static readonly int MAXMENU_LEN = 64;
        /// <summary>
        /// 0x40000000 is 2^30, or 1,073,741,824. It fits in int, but doubling it reaches 2^31, one
        /// past int.MaxValue, so any sum or product built on it in int arithmetic can overflow.
        /// </summary>
        public static readonly int THUMB_MAX_LEN = 0x40000000;
        public static readonly int X5SPEED_LEN = 1000;
        /* max len of image file size, origin aset with device */
        public static readonly int IMAGE_MAX_LEN = 2097152;



        /* USB MTP defines */
        public static readonly uint E_MTP_SPECIFIC = (uint)0x80004005;
        /// <summary>
        /// All 64 bits are set, which makes this ulong.MaxValue. The L-suffixed literal is too
        /// large for long, so C# types it as ulong and the cast changes nothing. Each unchecked
        /// cast in this block likewise wraps a literal that already fits its target type. An edited
        /// literal that no longer fit would be truncated silently instead of rejected by the
        /// compiler.
        /// </summary>
        public static readonly ulong MTP_DATA_SIZE_UNKNOWN = unchecked(((ulong)(0xFFFFFFFFFFFFFFFFL)));
        public static readonly uint MTPTRANSACTION_UNKNOWN = unchecked(((uint)(0x00000000)));
        /// <summary>
        /// The two transaction markers sit at opposite ends of the uint range: 0 for unknown and
        /// 0xFFFFFFFF for not applicable.
        /// </summary>
        public static readonly uint MTPTRANSACTION_NOT_APPLICABLE = unchecked(((uint)(0xFFFFFFFF)));
        public static readonly uint MTP_OBJECTHANDLE_ALL = unchecked(((uint)(0xFFFFFFFF)));
        public static readonly uint MTP_OBJECTHANDLE_UNDEFINED = unchecked(((uint)(0x00000000)));
        /// <summary>
        /// ROOT and OBJECTHANDLE_ALL hold the same value, 0xFFFFFFFF, so a handle can't be told
        /// apart from the other by value, and a switch or dictionary keyed on both would collide.
        /// </summary>
        public static readonly uint MTP_OBJECTHANDLE_ROOT = unchecked(((uint)(0xFFFFFFFF)));
        public static readonly uint MTP_OBJECTDEPTH_UNDEFINED = unchecked(((uint)(0x00000000)));
        public static readonly uint MTP_OBJECTDEPTH_ALL = unchecked(((uint)(0xFFFFFFFF)));
        public static readonly uint MTP_STORAGEID_ALL = unchecked(((uint)(0xFFFFFFFF)));
        public static readonly uint MTP_STORAGEID_DEFAULT = unchecked(((uint)(0x00000000)));
        /// <summary>
        /// DEFAULT and UNDEFINED are both 0, like the session markers below, so a zero storage ID
        /// matches either name.
        /// </summary>
        public static readonly uint MTP_STORAGEID_UNDEFINED = unchecked(((uint)(0x00000000)));
        /// <summary>
        /// These two masks split a 32-bit MTP storage ID into a physical upper half and a logical
        /// lower half. For example, 0x00010001 &amp; 0xFFFF0000 gives 0x00010000, and 0x00010001
        /// &amp; 0x0000FFFF gives 0x0001.
        /// </summary>
        public static readonly uint MTP_STORAGEID_PHYSICAL = unchecked(((uint)(0xFFFF0000)));
        public static readonly uint MTP_STORAGEID_LOGICAL = unchecked(((uint)(0x0000FFFF)));
        public static readonly uint MTP_SESSIONID_ALL = unchecked(((uint)(0x00000000)));
        /// <summary>
        /// ALL and NOSESSION are both 0, so a session ID of 0 satisfies both names.
        /// </summary>
        public static readonly uint MTP_SESSIONID_NOSESSION = unchecked(((uint)(0x00000000)));
        public static readonly uint MTP_TRANSACTIONID_ALL = unchecked(((uint)(0xFFFFFFFF)));
        public static readonly uint MTP_TRANSACTIONID_NOSESSION = unchecked(((uint)(0x00000000)));
        /// <summary>
        /// Valid transaction IDs run from 1 to 0xFFFFFFFE. This excludes 0, used by the NOSESSION
        /// and UNKNOWN markers, and 0xFFFFFFFF, used by ALL and NOT_APPLICABLE.
        /// </summary>
        public static readonly uint MTP_TRANSACTIONID_MIN = unchecked(((uint)(0x00000001)));
        public static readonly uint MTP_TRANSACTIONID_MAX = unchecked(((uint)(0xFFFFFFFE)));
        /// <summary>
        /// An MTP command and an MTP response each carry at most five parameters, and an event
        /// carries at most three.
        /// </summary>
        public static readonly uint MTP_COMMAND_NUMPARAMS_MAX = unchecked(((uint)(0x00000005)));
        public static readonly uint MTP_RESPONSE_NUMPARAMS_MAX = unchecked(((uint)(0x00000005)));
        public static readonly uint MTP_EVENT_NUMPARAMS_MAX = unchecked(((uint)(0x00000003)));
        public static readonly uint MTP_CAPACITY_NOTUSED = unchecked(((uint)(0xFFFFFFFF)));
        public static readonly uint MTP_SERVICEID_UNDEFINED = unchecked(((uint)(0x00000000)));
        public static readonly uint MTP_SERVICEPROPCODE_ALL = unchecked(((uint)(0x00000000)));
        public static readonly bool MTP_BOOLEAN_FALSE = false;
        public static readonly bool MTP_BOOLEAN_TRUE = true;
        /// <summary>
        /// The sample rates in hex are 0x1F40 = 8000, 0x7D00 = 32000, 0xAC44 = 44100, 0xBB80 =
        /// 48000 and 0x17700 = 96000.
        /// </summary>
        public static readonly uint MTP_AUDIO_SAMPLERATE_8K = unchecked(((uint)(0x00001F40)));
        public static readonly uint MTP_AUDIO_SAMPLERATE_32K = unchecked(((uint)(0x00007D00)));
        public static readonly uint MTP_AUDIO_SAMPLERATE_CD = unchecked(((uint)(0x0000AC44)));
        public static readonly uint MTP_AUDIO_SAMPLERATE_48K = unchecked(((uint)(0x0000BB80)));
        public static readonly uint MTP_AUDIO_SAMPLERATE_DVD = unchecked(((uint)(0x00017700)));
        public static readonly uint MTP_AUDIO_BITRATE_GSM = unchecked(((uint)(0x000032C8)));
        /// <summary>
        /// G721 has the same value as MTP_AUDIO_SAMPLERATE_32K, 0x7D00, so the two can't be told
        /// apart once stored as a plain uint.
        /// </summary>
        public static readonly uint MTP_AUDIO_BITRATE_G721 = unchecked(((uint)(0x00007D00)));
        public static readonly uint MTP_AUDIO_BITRATE_G711 = unchecked(((uint)(0x0000FA00)));
        /// <summary>
        /// The round bit rates in hex are 0xFA00 = 64000, 0x1F400 = 128000, 0x27100 = 160000,
        /// 0x2EE00 = 192000, 0x3E800 = 256000 and 0x5DC00 = 384000.
        /// </summary>
        public static readonly uint MTP_AUDIO_BITRATE_128K = unchecked(((uint)(0x0001F400)));
        public static readonly uint MTP_AUDIO_BITRATE_CDDA = unchecked(((uint)(0x000232E4)));
        public static readonly uint MTP_AUDIO_BITRATE_160K = unchecked(((uint)(0x00027100)));
        public static readonly uint MTP_AUDIO_BITRATE_192K = unchecked(((uint)(0x0002EE00)));
        public static readonly uint MTP_AUDIO_BITRATE_256K = unchecked(((uint)(0x0003E800)));
        public static readonly uint MTP_AUDIO_BITRATE_STUDIO = unchecked(((uint)(0x0005DC00)));
        public static readonly ushort MTP_METAGENRE_NOT_USED = unchecked(((ushort)(0x0000)));
        public static readonly ushort MTP_METAGENRE_GENERIC_MUSIC_AUDIO_FILE = unchecked(((ushort)(0x0001)));
        public static readonly ushort MTP_METAGENRE_GENERIC_NONMUSIC_AUDIO_FILE = unchecked(((ushort)(0x0011)));
        public static readonly ushort MTP_METAGENRE_SPOKEN_WORD_AUDIO_BOOK_FILES = unchecked(((ushort)(0x0012)));
        public static readonly ushort MTP_METAGENRE_SPOKEN_WORD_NONAUDIO_BOOK_FILES = unchecked(((ushort)(0x0013)));
        public static readonly ushort MTP_METAGENRE_SPOKEN_WORD_NEWS = unchecked(((ushort)(0x0014)));
        public static readonly ushort MTP_METAGENRE_SPOKEN_WORD_TALK_SHOWS = unchecked(((ushort)(0x0015)));
        public static readonly ushort MTP_METAGENRE_GENERIC_VIDEO_FILE = unchecked(((ushort)(0x0021)));
        public static readonly ushort MTP_METAGENRE_NEWS_VIDEO_FILE = unchecked(((ushort)(0x0022)));
        public static readonly ushort MTP_METAGENRE_MUSIC_VIDEO_FILE = unchecked(((ushort)(0x0023)));
        public static readonly ushort MTP_METAGENRE_HOME_VIDEO_FILE = unchecked(((ushort)(0x0024)));
        public static readonly ushort MTP_METAGENRE_FEATURE_FILM_VIDEO_FILE = unchecked(((ushort)(0x0025)));
        public static readonly ushort MTP_METAGENRE_TV_SHOW_VIDEO_FILE = unchecked(((ushort)(0x0026)));
        public static readonly ushort MTP_METAGENRE_TRAINING_VIDEO_FILE = unchecked(((ushort)(0x0027)));
        public static readonly ushort MTP_METAGENRE_PHOTO_MONTAGE_VIDEO_FILE = unchecked(((ushort)(0x0028)));
        public static readonly ushort MTP_METAGENRE_GENERIC_NONAUDIO_NONVIDEO_FILE = unchecked(((ushort)(0x0030)));
        /// <summary>
        /// Only the top bit is set, so a genre code is vendor-defined when code &amp; 0x8000 is
        /// nonzero. For example, 0x8001 has the bit set and 0x0021 does not.
        /// </summary>
        public static readonly ushort MTP_METAGENRE_VENDOR_DEFINED_MASK = unchecked(((ushort)(0x8000)));
        /// <summary>
        /// The channel codes count up by one in declaration order, from 0 for not used to 0x11 for
        /// 9DOT1.
        /// </summary>
        public static readonly ushort MTP_CHANNELS_NOT_USED = unchecked(((ushort)(0x0000)));
        public static readonly ushort MTP_CHANNELS_MONO = unchecked(((ushort)(0x0001)));
        public static readonly ushort MTP_CHANNELS_STEREO = unchecked(((ushort)(0x0002)));
        public static readonly ushort MTP_CHANNELS_2DOT1 = unchecked(((ushort)(0x0003)));
        public static readonly ushort MTP_CHANNELS_3 = unchecked(((ushort)(0x0004)));
        public static readonly ushort MTP_CHANNELS_3DOT1 = unchecked(((ushort)(0x0005)));
        public static readonly ushort MTP_CHANNELS_4 = unchecked(((ushort)(0x0006)));
        public static readonly ushort MTP_CHANNELS_4DOT1 = unchecked(((ushort)(0x0007)));
        public static readonly ushort MTP_CHANNELS_5 = unchecked(((ushort)(0x0008)));
        public static readonly ushort MTP_CHANNELS_5DOT1 = unchecked(((ushort)(0x0009)));
        public static readonly ushort MTP_CHANNELS_6 = unchecked(((ushort)(0x000A)));
        public static readonly ushort MTP_CHANNELS_6DOT1 = unchecked(((ushort)(0x000B)));
        public static readonly ushort MTP_CHANNELS_7 = unchecked(((ushort)(0x000C)));
        public static readonly ushort MTP_CHANNELS_7DOT1 = unchecked(((ushort)(0x000D)));
        public static readonly ushort MTP_CHANNELS_8 = unchecked(((ushort)(0x000E)));
        public static readonly ushort MTP_CHANNELS_8DOT1 = unchecked(((ushort)(0x000F)));
        public static readonly ushort MTP_CHANNELS_9 = unchecked(((ushort)(0x0010)));
        public static readonly ushort MTP_CHANNELS_9DOT1 = unchecked(((ushort)(0x0011)));
        public static readonly ushort MTP_SCANTYPE_NOT_USED = unchecked(((ushort)(0x0000)));
        public static readonly ushort MTP_SCANTYPE_PROGESSIVE = unchecked(((ushort)(0x0001)));
        public static readonly ushort MTP_SCANTYPE_FIELDINTERLEAVEDUPPERFIRST = unchecked(((ushort)(0x0002)));
        public static readonly ushort MTP_SCANTYPE_FIELDINTERLEAVEDLOWERFIRST = unchecked(((ushort)(0x0003)));
        public static readonly ushort MTP_SCANTYPE_FIELDSINGLEUPPERFIRST = unchecked(((ushort)(0x0004)));
        public static readonly ushort MTP_SCANTYPE_FIELDSINGLELOWERFIRST = unchecked(((ushort)(0x0005)));
        public static readonly ushort MTP_SCANTYPE_MIXEDINTERLACE = unchecked(((ushort)(0x0006)));
        public static readonly ushort MTP_SCANTYPE_MIXEDINTERLACEANDPROGRESSIVE = unchecked(((ushort)(0x0007)));
        public static readonly ushort MTP_WAVEFORMAT_UNKNOWN = unchecked(((ushort)(0x0000)));
        public static readonly ushort MTP_WAVEFORMAT_PCM = unchecked(((ushort)(0x0001)));
        public static readonly ushort MTP_WAVEFORMAT_ADPCM = unchecked(((ushort)(0x0002)));
        public static readonly ushort MTP_WAVEFORMAT_IEEEFLOAT = unchecked(((ushort)(0x0003)));
        public static readonly ushort MTP_WAVEFORMAT_DTS = unchecked(((ushort)(0x0008)));
        public static readonly ushort MTP_WAVEFORMAT_DRM = unchecked(((ushort)(0x0009)));
        public static readonly ushort MTP_WAVEFORMAT_WMSP2 = unchecked(((ushort)(0x000B)));
        public static readonly ushort MTP_WAVEFORMAT_GSM610 = unchecked(((ushort)(0x0031)));
        public static readonly ushort MTP_WAVEFORMAT_MSNAUDIO = unchecked(((ushort)(0x0032)));
        public static readonly ushort MTP_WAVEFORMAT_MPEG = unchecked(((ushort)(0x0050)));
        public static readonly ushort MTP_WAVEFORMAT_MPEGLAYER3 = unchecked(((ushort)(0x0055)));
        public static readonly ushort MTP_WAVEFORMAT_MSAUDIO1 = unchecked(((ushort)(0x0160)));
        public static readonly ushort MTP_WAVEFORMAT_MSAUDIO2 = unchecked(((ushort)(0x0161)));
        public static readonly ushort MTP_WAVEFORMAT_MSAUDIO3 = unchecked(((ushort)(0x0162)));
        public static readonly ushort MTP_WAVEFORMAT_WMAUDIOLOSSLESS = unchecked(((ushort)(0x0163)));
        public static readonly ushort MTP_WAVEFORMAT_WMASPDIF = unchecked(((ushort)(0x0164)));
        public static readonly ushort MTP_WAVEFORMAT_AAC = unchecked(((ushort)(0xA106)));
        public static readonly uint MTP_VIDEOFOURCC_H263 = unchecked(((uint)(0x33363248)));
        public static readonly uint MTP_VIDEOFOURCC_H269 = unchecked(((uint)(0x39263248)));
        public static readonly uint MTP_VIDEOFOURCC_MPEG = unchecked(((uint)(0x4745504D)));
        public static readonly uint MTP_VIDEOFOURCC_WMV1 = unchecked(((uint)(0x31564D57)));
        public static readonly uint MTP_VIDEOFOURCC_WMV2 = unchecked(((uint)(0x32564D57)));
        public static readonly uint MTP_VIDEOFOURCC_WMV3 = unchecked(((uint)(0x33564D57)));


        /// <summary>
        /// These are the six numbers 0 to 5 that the VideoMode enum also uses, but in a different
        /// order. Code that indexes this list gets a value by position, so position 1 holds 4 and
        /// position 3 holds 1.
        /// </summary>
        public static readonly ReadOnlyCollection<byte> VIDEO_MODE = Array.AsReadOnly<byte>(new byte[] { 0x00, 0x04, 0x05, 0x01, 0x02, 0x03 });
        /// <summary>
        /// The default equals the first entry of the speed list below, so index 0 selects it.
        /// </summary>
        public static readonly uint VIDEO_SUPERLAPSE_SPEED_DEFAULT = 20;
        public static readonly ReadOnlyCollection<uint> VIDEO_SUPERLAPSE_SPEED = Array.AsReadOnly<uint>(new uint[] { 20, 40, 60, 100, 150 });
        
        /// <summary>
        /// The default is Min_005, which is 50 and the first entry of the list below. Each
        /// MovieLoopTimeType value is ten times the number in its name, so Min_030 is 300.
        /// </summary>
        public static readonly uint VIDEO_LOOP_TIME_DEFAULT = (uint)MovieLoopTimeType.Min_005;
        /// <summary>
        /// The last entry, 1200, is a literal with no matching MovieLoopTimeType member, so casting
        /// it to that enum gives an unnamed value.
        /// </summary>
        public static readonly ReadOnlyCollection<uint> VIDEO_LOOP_TIME = Array.AsReadOnly<uint>(new uint[] { (uint)MovieLoopTimeType.Min_005,
                                                                                                              (uint)MovieLoopTimeType.Min_010,
                                                                                                              (uint)MovieLoopTimeType.Min_030,
                                                                                                              (uint)MovieLoopTimeType.Min_060, 
                                                                                                              1200});
        public static readonly uint VIDEO_LAPSE_TIME_DEFAULT = 20;
        /// <summary>
        /// The default of 20 is index 0. The last entry is uint.MaxValue, far outside the 20 to 300
        /// progression, so code that adds to or compares entries as ordinary magnitudes must handle
        /// it apart from the others.
        /// </summary>
        public static readonly ReadOnlyCollection<uint> VIDEO_LAPSE_TIME = Array.AsReadOnly<uint>(new uint[] { 20, 50, 100, 300, 0xFFFFFFFF });
        /// <summary>
        /// The entries are the MovieResoType360 values in descending order: 90, 80, 40, 20, 10.
        /// </summary>
        public static readonly ReadOnlyCollection<byte> VIDEO_RESOLUTION = Array.AsReadOnly<byte>(new byte[] { (byte)MovieResoType360.R2160, (byte)MovieResoType360.R1920, (byte)MovieResoType360.R0960, (byte)MovieResoType360.R0640, (byte)MovieResoType360.R0320 });

        /// <summary>
        /// The default is R1080_30, which is 70 and sits at index 1 of the list below, not index 0.
        /// </summary>
        public static readonly byte VIDEO_RESOLUTION170_DEFAULT = (byte)MovieResoType170.R1080_30;
        /// <summary>
        /// The numbers descend with the list order: 100, 70, 60, 50, 30. R1080_30 is numbered above
        /// R1080_60, so ordering these by number does not follow the digits in the names.
        /// </summary>
        public static readonly ReadOnlyCollection<byte> VIDEO_RESOLUTION170 = Array.AsReadOnly<byte>(new byte[] { (byte)MovieResoType170.R2160, (byte)MovieResoType170.R1080_30, (byte)MovieResoType170.R1080_60, (byte)MovieResoType170.RHS1080, (byte)MovieResoType170.RHS720 });
        /// <summary>
        /// In decimal the entries are 10, 20, 30, 40, 50, 60 and 70, ascending in steps of ten.
        /// </summary>
        public static readonly ReadOnlyCollection<byte> VIDEO_FRAME_RATE = Array.AsReadOnly<byte>(new byte[] { 0x0A, 0x14, 0x1E, 0x28, 0x32, 0x3c, 0x46 });
        public static readonly ReadOnlyCollection<byte> VIDEO_FORMAT_STANDARD = Array.AsReadOnly<byte>(new byte[] { 0x00, 0x01});
        /// <summary>
        /// Like the other two-entry on/off lists that start with 0x01, index 0 holds 1 and index 1
        /// holds 0. Lists such as IMAGE_SCENE start with 0x00 instead, so index and value coincide
        /// only in some lists.
        /// </summary>
        public static readonly ReadOnlyCollection<byte> MOVIE_WIND_NOISE_REDUCTION = Array.AsReadOnly<byte>(new byte[] { 0x01, 0x00 });
        
        /// <summary>
        /// The entries are 20 then 10 in decimal, stored as uint while most neighbouring lists are
        /// byte.
        /// </summary>
        public static readonly ReadOnlyCollection<uint> IMAGE_SIZE = Array.AsReadOnly<uint>(new uint[] { 0x14, 0x0A });
        public static readonly ReadOnlyCollection<byte> IMAGE_SCENE = Array.AsReadOnly<byte>(new byte[] { 0x00, 0x01 });
        public static readonly ReadOnlyCollection<byte> ACTIVE_DLIGHTING = Array.AsReadOnly<byte>(new byte[] { 0x00, 0x01 });
        public static readonly ReadOnlyCollection<ushort> WHITE_BALANCE = Array.AsReadOnly<ushort>(new ushort[] { 0x0002, 0x04, 0x06, 0x05, 0x1001 });
        public static readonly ReadOnlyCollection<byte> IMAGE_COLOR = Array.AsReadOnly<byte>(new byte[] { 0x00, 0x01, 0x02 });
        /// <summary>
        /// There are thirteen entries from +2000 down to -2000 in steps of a third of 1000,
        /// truncated to 333, 666, 1333 and 1666. 0 sits at index 6, the middle of the list. The
        /// trailing comma is allowed by C# and adds no entry.
        /// </summary>
        public static readonly ReadOnlyCollection<short> EXPOSURE_BIAS_COMPENSATION = Array.AsReadOnly<short>(new short[] { 2000, 1666, 1333, 1000, 666, 333, 0, -333, -666, -1000, -1333, -1666, -2000, });
        
        
        /// <summary>
        /// SYNC_TIME_WITH_SMARTPHONE and the later on/off lists down to ENABLE_BT_IN_POWEROFF all
        /// hold 1 at index 0 and 0 at index 1.
        /// </summary>
        public static readonly ReadOnlyCollection<byte> SYNC_TIME_WITH_SMARTPHONE = Array.AsReadOnly<byte>(new byte[] { 0x01, 0x00 });
        public static readonly ReadOnlyCollection<byte> DATE_FORMAT = Array.AsReadOnly<byte>(new byte[] { 0x00, 0x01, 0x02 });
        public static readonly ReadOnlyCollection<byte> BUTTON_SOUND_VOL = Array.AsReadOnly<byte>(new byte[] { 0x03, 0x02, 0x01, 0x00 });
        /// <summary>
        /// In decimal the entries are 20, 50, 300, 600 and 3000, in ascending order.
        /// </summary>
        public static readonly ReadOnlyCollection<uint> AUTO_POWER_OFF = Array.AsReadOnly<uint>(new uint[] { 0x14, 0x32, 0x12C, 0x258, 0xBB8 });
        /// <summary>
        /// These values descend by ten, from 30 to 0. BUTTON_SOUND_VOL above descends from 3 to 0
        /// the same way.
        /// </summary>
        public static readonly ReadOnlyCollection<byte> LED_LUMINACE_LEVEL = Array.AsReadOnly<byte>(new byte[] { 30, 20, 10, 0 });
        public static readonly ReadOnlyCollection<byte> CHARGE_WITH_PC = Array.AsReadOnly<byte>(new byte[] { 0x01, 0x00 });
        public static readonly ReadOnlyCollection<byte> GET_LOCATION_FROM_SMARTPHONE = Array.AsReadOnly<byte>(new byte[] { 0x01, 0x00 });
        public static readonly ReadOnlyCollection<byte> AUTO_SEND_PIC_AFTER_CAPTURE = Array.AsReadOnly<byte>(new byte[] { 0x01, 0x00 });
        public static readonly ReadOnlyCollection<byte> AUTO_SEND_VIDEO_AFTER_CAPTURE = Array.AsReadOnly<byte>(new byte[] { 0x01, 0x00 });
        public static readonly ReadOnlyCollection<byte> ENABLE_BLUETOOTH = Array.AsReadOnly<byte>(new byte[] { 0x01, 0x00 });
        public static readonly ReadOnlyCollection<byte> ENABLE_BT_IN_POWEROFF = Array.AsReadOnly<byte>(new byte[] { 0x01, 0x00 });
        public static readonly ReadOnlyCollection<byte> WLAN_SECURITY_METHOD = Array.AsReadOnly<byte>(new byte[] { 0x00, 0x01 });
        /// <summary>
        /// The channels are listed from 11 down to 1, so index 0 is channel 11 and index 10 is
        /// channel 1, giving index = 11 - channel.
        /// </summary>
        public static readonly ReadOnlyCollection<byte> WLAN_CHANNEL = Array.AsReadOnly<byte>(new byte[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1 });


        public static readonly ReadOnlyCollection<byte> UPDOWNSENSOR = Array.AsReadOnly<byte>(new byte[] { 0x00, 0x01 });
        /// <summary>
        /// Index i holds value i for all eleven entries, matching the LanguageType numbers from JP
        /// = 0 to RU = 10.
        /// </summary>
        public static readonly ReadOnlyCollection<byte> MENULANGUAGE = Array.AsReadOnly<byte>(new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A });
        public static readonly ReadOnlyCollection<byte> BUTTON_STATUS_IN_MOVIEW_CAPTURE = Array.AsReadOnly<byte>(new byte[] { 0x01, 0x00 });
        /// <summary>
        /// In decimal the entries are 100, 300, 600, 3000 and then 0. The 0 comes last, so the list
        /// is not sorted and sorting it would move that entry to the front.
        /// </summary>
        public static readonly ReadOnlyCollection<uint> MONITOR_POWEROFF_IN_MOVIE_CAPTURE = Array.AsReadOnly<uint>(new uint[] { 0x64, 0x12C, 0x258, 0xBB8, 0x00 });
        public static readonly ReadOnlyCollection<byte> IMAGEREVIEWSTATUS = Array.AsReadOnly<byte>(new byte[] { 0x01, 0x00 });
        public static readonly ReadOnlyCollection<byte> MONITORBRIGHTNESS = Array.AsReadOnly<byte>(new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05 });
        public static readonly ReadOnlyCollection<byte> MONITOR = Array.AsReadOnly<byte>(new byte[] { 0x00, 0x01, 0x02, 0x03 });
        public static readonly ReadOnlyCollection<ushort> STILLCAPTUREMODE = Array.AsReadOnly<ushort>(new ushort[] { 0x0001, 0x0002 });
        public static readonly ReadOnlyCollection<byte> ELECTRONICVR = Array.AsReadOnly<byte>(new byte[] { 0x01, 0x00 });
        public static readonly ReadOnlyCollection<byte> WATERMODE = Array.AsReadOnly<byte>(new byte[] { 0x01, 0x00 });
        public static readonly ReadOnlyCollection<byte> REMOTECONTROLLERSTATUS = Array.AsReadOnly<byte>(new byte[] { 0x00, 0x01 });
        public static readonly ReadOnlyCollection<byte> REMOTECONTROLFUNCTIONBUTTON = Array.AsReadOnly<byte>(new byte[] { 0x00, 0x01 });
        public static readonly uint MOVIEWITHIMAGETIMER_DEFAULT = (uint)MovieLoopTimeType.Min_005;
        /// <summary>
        /// These are the same four enum values as VIDEO_LOOP_TIME but without its extra 1200 entry.
        /// The default above is the first entry.
        /// </summary>
        public static readonly ReadOnlyCollection<uint> MOVIEWITHIMAGETIMER = Array.AsReadOnly<uint>(new uint[] {   (uint)MovieLoopTimeType.Min_005,
                                                                                                                    (uint)MovieLoopTimeType.Min_010,
                                                                                                                    (uint)MovieLoopTimeType.Min_030,
                                                                                                                    (uint)MovieLoopTimeType.Min_060
                                                                                                               });
        public static readonly ReadOnlyCollection<byte> SLOWINSERT = Array.AsReadOnly<byte>(new byte[] { 0x01, 0x00 });
        public static readonly ReadOnlyCollection<byte> SELFTIMER = Array.AsReadOnly<byte>(new byte[] { 0x00, 0x01, 0x02 });
        public static readonly ReadOnlyCollection<byte> AEL = Array.AsReadOnly<byte>(new byte[] { 0x01, 0x00 });
        public static readonly ReadOnlyCollection<byte> DISPLAYDATEFORMAT = Array.AsReadOnly<byte>(new byte[] { 0x00, 0x01, 0x02 });
        public static readonly ReadOnlyCollection<ushort> AUTOUPLOADIMAGETYPE = Array.AsReadOnly<ushort>(new ushort[] { 0x01, 0x02, 0x03 });
        /// <summary>
        /// This holds the same two values as AUTO_SEND_PIC_AFTER_CAPTURE in the reverse order, so
        /// the same index selects opposite values in the two lists.
        /// </summary>
        public static readonly ReadOnlyCollection<byte> AUTOSENDPICAFTERCAPTURE = Array.AsReadOnly<byte>(new byte[] { 0x00, 0x01 });


        /// <summary>
        /// The enum is nested in GlobelDefine, so code outside the class names it as
        /// GlobelDefine.LanguageType. The same holds for the other enums below.
        /// </summary>
        public enum LanguageType : int
        {
            JP = 0,
            EN = 1,
            DE = 2,
            FR = 3,
            ES = 4,
            TC = 5,
            SC = 6,
            NL = 7,
            IT = 8,
            KR = 9,
            RU = 10,
        }

        /// <summary>
        /// Several lists and defaults above cast these members to uint, so changing a number here
        /// changes those lists as well.
        /// </summary>
        public enum MovieLoopTimeType : int
        {
            Min_005 = 50,
            Min_010 = 100,
            Min_030 = 300,
            Min_060 = 600,
        }

        /// <summary>
        /// VIDEO_RESOLUTION170 and its default are built from these numbers. Members appear in the
        /// list in declaration order.
        /// </summary>
        public enum MovieResoType170 : int
        {
            R2160 = 100,
            R1080_30 = 70,
            R1080_60 = 60,
            RHS1080 = 50,
            RHS720 = 30,
        }

        /// <summary>
        /// VIDEO_RESOLUTION lists these members in declaration order, each cast to byte. Every
        /// number is below 256, so the cast keeps the value.
        /// </summary>
        public enum MovieResoType360 : int
        {
            R2160 = 90,
            R1920 = 80,
            R0960 = 40,
            R0640 = 20,
            R0320 = 10,
        }

        /// <summary>
        /// These numbers are the same six held in VIDEO_MODE, but that list orders them 0, 4, 5, 1,
        /// 2, 3, so an index into the list is not a VideoMode value.
        /// </summary>
        public enum VideoMode : int
        {
            Normal = 0,
            SuperLapse = 1,
            Loop = 2,
            TimeLapse = 3,
            SlowInsert = 4,
            MoivieWithImage = 5,
        }
    }

}

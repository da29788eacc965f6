/*
 * Defines numeric codes as enums: MTP response codes, storage-type and storage-access codes, and
 * two storage IDs in KeyMissionUtility, plus three bit-per-setting enums for movie, body and
 * shooting-parameter settings in KeyMissionUtility.Model. The enums hold no logic, so their
 * meaning lies wholly in their numeric values. Several of those values come from declaration order
 * alone, so reordering or inserting members changes the numbers.
 */
namespace KeyMissionUtility
{
    /// <summary>
    /// Only the first member has an explicit value. Each following unvalued member is one more than
    /// the member before it, so OK is 0x2001, STORENOTAVAILABLE is 0x2013 and
    /// SPECIFICATIONOFDESTINATIONUNSUPPORTED is 0x2020. Adding, removing or reordering a member in
    /// this run shifts every later code.
    /// </summary>
    enum MTP_RESPONSECODE    //!< DateCode of MTPResponseInfo
    {
        MTP_RESPONSECODE_UNDEFINED = 0x2000,
        MTP_RESPONSECODE_OK,
        MTP_RESPONSECODE_GENERALERROR,
        MTP_RESPONSECODE_SESSIONNOTOPEN,
        MTP_RESPONSECODE_INVALIDTRANSACTIONID,
        MTP_RESPONSECODE_OPERATIONNOTSUPPORTED,
        MTP_RESPONSECODE_PARAMETERNOTSUPPORTED,
        MTP_RESPONSECODE_INCOMPLETETRANSFER,
        MTP_RESPONSECODE_INVALIDSTORAGEID,
        MTP_RESPONSECODE_INVALIDOBJECTHANDLE,
        MTP_RESPONSECODE_INVALIDPROPERTYCODE,
        MTP_RESPONSECODE_INVALIDOBJECTFORMATCODE,
        MTP_RESPONSECODE_STOREFULL,
        MTP_RESPONSECODE_OBJECTWRITEPROTECTED,
        MTP_RESPONSECODE_STOREWRITEPROTECTED,
        MTP_RESPONSECODE_ACCESSDENIED,
        MTP_RESPONSECODE_NOTHUMBNAILPRESENT,
        MTP_RESPONSECODE_SELFTESTFAILED,
        MTP_RESPONSECODE_PARTIALDELETION,
        MTP_RESPONSECODE_STORENOTAVAILABLE,

        MTP_RESPONSECODE_NOSPECIFICATIONBYFORMAT,  
        MTP_RESPONSECODE_NOVALIDOBJECTINFO,        
        MTP_RESPONSECODE_INVALIDCODEFORMAT,        
        MTP_RESPONSECODE_UNKNOWNVENDORCODE,        
        MTP_RESPONSECODE_CAPTUREALREADYTERMINATED, 
        MTP_RESPONSECODE_DEVICEBUSY,               
        MTP_RESPONSECODE_INVALIDPARENT,            
        MTP_RESPONSECODE_INVALIDPROPFORMAT,        
        MTP_RESPONSECODE_INVALIDPROPVALUE,         
        MTP_RESPONSECODE_INVALIDPARAMETER,         
        MTP_RESPONSECODE_SESSIONALREADYOPENED,     
        MTP_RESPONSECODE_TRANSACTIONCANCELLED,     
        MTP_RESPONSECODE_SPECIFICATIONOFDESTINATIONUNSUPPORTED,

        /// <summary>
        /// RESERVED_FIRST takes the next implicit value, 0x2021, and together with RESERVED_LAST it
        /// bounds the remaining unassigned codes up to 0x2FFF.
        /// </summary>
        MTP_RESPONSECODE_RESERVED_FIRST,
        MTP_RESPONSECODE_RESERVED_LAST = 0x2FFF,

        /// <summary>
        /// These bounds span 0xA000 to 0xA7FF. INVALIDSERVICEID, INVALIDSERVICEPROPCODE and
        /// JAN_RESPONSECODE_JANUSFAIL lie inside this span, while the 0xA8xx object-property codes
        /// lie above it.
        /// </summary>
        MTP_RESPONSECODE_VENDOREXTENSION_FIRST = 0xA000,
        MTP_RESPONSECODE_VENDOREXTENSION_LAST = 0xA7FF,

        MTP_RESPONSECODE_INVALIDSERVICEID = 0xA301,
        MTP_RESPONSECODE_INVALIDSERVICEPROPCODE = 0xA302,

        MTP_RESPONSECODE_INVALIDOBJECTPROPCODE = 0xA801,           
        MTP_RESPONSECODE_INVALIDOBJECTPROPFORMAT = 0xA802,         
        MTP_RESPONSECODE_INVALIDOBJECTPROPVALUE = 0xA803,          
        MTP_RESPONSECODE_INVALIDOBJECTREFERENCE = 0xA804,          
        MTP_RESPONSECODE_INVALIDOBJECTGROUPCODE = 0xA805,          
        MTP_RESPONSECODE_INVALIDDATASET = 0xA806,                  
        MTP_RESPONSECODE_SPECIFICATIONBYGROUPUNSUPPORTED = 0xA807, 
        MTP_RESPONSECODE_SPECIFICATIONBYDEPTHUNSUPPORTED = 0xA808, 
        MTP_RESPONSECODE_OBJECTTOOLARGE = 0xA809,                  
        MTP_RESPONSECODE_OBJECTPROPNOTSUPPORTED = 0xA80A,          

        JAN_RESPONSECODE_JANUSFAIL = 0xA101,
    }

    /// <summary>
    /// Values 1 to 4 name the defined storage kinds, and 0x0005 through 0xFFFF is marked reserved,
    /// so only 0 to 4 correspond to a specific named type.
    /// </summary>
    enum MTP_STORAGETYPE     //!< ObjectInfoInfo
    {
        MTP_STORAGETYPE_UNDEFINED = 0x0000,  /* Undefined */
        MTP_STORAGETYPE_FIXEDROM = 0x0001,   /* Fixed ROM */
        MTP_STORAGETYPE_REMOVABLEROM = 0x0002,   /* Removable ROM */
        MTP_STORAGETYPE_FIXEDRAM = 0x0003,   /* Fixed RAM */
        MTP_STORAGETYPE_REMOVABLERAM = 0x0004,   /* Removable RAM */
        MTP_STORAGETYPE_RESERVED_FIRST = 0x0005,   /* Reserved for future definition (first value) */
        MTP_STORAGETYPE_RESERVED_LAST = 0xFFFF,   /* Reserved for future definition (last value) */
    }

    enum MTP_STORAGEACCESSCAPABILITY     //!< ObjectInfoInfo
    {
        MTP_STORAGEACCESSCAPABILITY_RWD = 0x0000,   /* Read-write with deletion */
        MTP_STORAGEACCESSCAPABILITY_R = 0x0001,  /* Read-only without deletion */
        MTP_STORAGEACCESSCAPABILITY_RD = 0x0002,   /* Read-only with deletion */
        MTP_STORAGEACCESSCAPABILITY_RESERVED_FIRST = 0x0003, /* Reserved for future definition (first value) */
        MTP_STORAGEACCESSCAPABILITY_RESERVED_LAST = 0xFFFF,   /* Reserved for future definition (last value) */
    }

    /// <summary>
    /// Backed by uint so that the full 32-bit storage IDs fit. The two values differ only in the
    /// lowest bit, 0x00010001 versus 0x00010000.
    /// </summary>
    public enum PTP_STORAGEID : uint
    {
        MAIN_SLOT_AVAILABLE = 0x00010001,
        MAIN_SLOT_UNAVAILABLE = 0x00010000,
    }
}

namespace KeyMissionUtility.Model
{
    #region Movie property
    /// <summary>
    /// Each member is a distinct single bit, so members can be combined with bitwise OR and tested
    /// with AND. For example, MovieMode | Resolution is 0x11, and (mask &amp; Resolution) != 0
    /// detects the second member.
    /// </summary>
    public enum SHOTTING_DATA
    {
        MovieMode = 0x00000001,
        SuperLapse = 0x00000002,
        LoopAnim = 0x00000004,
        TimeLaps = 0x00000008,
        Resolution = 0x00000010,
        TVStandard = 0x00000020,
        NoiseReduce = 0x00000040,
        PixelSize = 0x00000080,
        ELECTRONICVR = 0x00000100,
        STILLCAPTUREMODE = 0x00000200,
        MOVIEWITHIMAGETIMER = 0x00000400,
        SLOWINSERT = 0x00000800,
        SELFTIMER = 0x00001000,
        AEL = 0x00002000,
    }
    #endregion

    #region "body property"
    /// <summary>
    /// Members are bit values like those in SHOTTING_DATA. The highest, LCDAUTOOFF at 0x10000000,
    /// still fits the default int backing type.
    /// </summary>
    public enum BODY_DATA
    {
        Synchronous = 0x00000001,
        OprtnSound = 0x00000004,
        AutoPowerOff = 0x00000008,
        LEDBrightness = 0x00000010,
        PCConnectCharge = 0x00000020,
        SmartPhoneFrom = 0x00000040,
        Datedata = 0x00000080,
        PictureSend = 0x00000100,
        PowerOffCmm = 0x00000200,
        SSID = 0x00000400,
        SecrtMthd = 0x00000800,
        Channel = 0x00001000,
        SubnetMask = 0x00002000,
        DhcpServer = 0x00004000,
        PassWord = 0x00008000,

        SLOW = 0x00001000,
        INVERTED = 0x00002000,
        LANGUAGE = 0x00004000,
        IMAGEREVIEWSTATUS = 0x00080000,
        MONITORBRIGHTNESS = 0x00100000,
        MONITOR = 0x00200000,
        REMOTECONTROLLERSTATUS = 0x00400000,
        REMOTECONTROLFUNCTIONBUTTON = 0x00800000,
        PICTURETRANS = 0x01000000,
        BLUETOOHCOM = 0x02000000,

        DISPLAYDATEFORMAT = 0x04000000,
        BTNCONTROL = 0x08000000,
        LCDAUTOOFF = 0x10000000

    }

    #endregion
    #region "ShottingParam property"
    /// <summary>
    /// Five single-bit values run from 0x01 through 0x10, so a mask with all of them set is 0x1F.
    /// </summary>
    public enum SHOTTINGPARAM_DATA
    {
        ActDLight = 0x00000001,
        WhiteBalance = 0x00000002,
        Color = 0x00000004,
        ExpsCmpnstn = 0x00000008,
        WATERMODE = 0x00000010,
    }
    #endregion
}

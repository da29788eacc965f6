namespace KeyMissionUtility.View
{
    /// <summary>
    /// The ObjectInfo dataset that GetObjectInfo (0x1008) answers for one object handle, without
    /// the container header. The file name is the PTP string at offset 52.
    /// </summary>
    public class PTP_ObjectInfo
    {
        public uint Id { get; private set; }

        public string FileName { get; set; }

        public PTP_ObjectInfo(ref byte[] data, uint handle)
        {
            int offset = 52;
            Id = handle;
            FileName = new PTP_String(data, ref offset).ToString();
        }
    }
}

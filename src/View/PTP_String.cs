using System.Text;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// A PTP string: a count byte (characters with the terminating NUL, 0 when empty), then
    /// UTF-16LE characters ending with a NUL.
    /// </summary>
    public class PTP_String
    {
        private string mValue;

        public PTP_String(ref string value)
        {
            mValue = value;
        }

        /// <summary>
        /// Reads the string at offset in a dataset and moves offset past it.
        /// </summary>
        public PTP_String(byte[] data, ref int offset)
        {
            int count = data[offset];
            mValue = count > 0 ? Encoding.Unicode.GetString(data, offset + 1, (count - 1) * 2) : string.Empty;
            offset += 1 + count * 2;
        }

        /// <summary>
        /// The characters and the terminating NUL, without the count byte, as a string device
        /// property value is sent.
        /// </summary>
        public byte[] GetBytes_without_Header()
        {
            return Encoding.Unicode.GetBytes(mValue + "\0");
        }

        public override string ToString()
        {
            return mValue;
        }
    }
}

using System;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// The DeviceInfo dataset that GetDeviceInfo (0x1001) answers, without the container header.
    /// </summary>
    public class PTP_DeviceInfo
    {
        public string DeviceVersion { get; private set; }

        public string SerialNumber { get; private set; }

        public PTP_DeviceInfo(ref byte[] data)
        {
            // StandardVersion, VendorExtensionID and VendorExtensionVersion come first.
            int offset = 8;
            new PTP_String(data, ref offset);
            // FunctionalMode, then the arrays of operations, events, device properties, capture
            // formats and image formats: each a 32-bit count of 16-bit codes.
            offset += 2;
            for (int i = 0; i < 5; i++)
            {
                offset += 4 + (int)BitConverter.ToUInt32(data, offset) * 2;
            }
            // Manufacturer and Model come before DeviceVersion and SerialNumber.
            new PTP_String(data, ref offset);
            new PTP_String(data, ref offset);
            DeviceVersion = new PTP_String(data, ref offset).ToString();
            SerialNumber = new PTP_String(data, ref offset).ToString();
        }
    }
}

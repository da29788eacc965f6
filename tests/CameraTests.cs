/*
 * Runs PTP operations through CameraSettingViewModel.XcSendOperationWrap against a camera whose
 * card is a fresh temporary folder, and checks the datasets that come back. The constructor
 * creates the folder and puts its path and the device name in the process-wide environment before
 * any operation is sent. Dispose deletes the folder with everything the test wrote into it.
 * EnumObjects lists a folder by asking for its handles, then asking GetObjectInfo about each one,
 * so the tests walk the card from the root down.
 */
using System;
using System.Collections.Generic;
using System.IO;
using KeyMissionUtility.View;
using KeyMissionUtility.ViewModel;
using Xunit;

namespace KeyMissionUtility.Tests
{
    /// <summary>
    /// The PTP datasets against the stand-in camera (stubs/XcMtpApi.c) with a card folder each
    /// test makes, sent through CameraSettingViewModel, whose declarations load under Mono.
    /// </summary>
    public class CameraTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own randomly named
        /// card folder.
        /// </summary>
        private readonly string mCard = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly CameraSettingViewModel mSetting = new CameraSettingViewModel();

        public CameraTests()
        {
            Directory.CreateDirectory(mCard);
            Environment.SetEnvironmentVariable("XCMTP_CAMERA_DIR", mCard);
            Environment.SetEnvironmentVariable("XCMTP_CAMERA_NAME", GlobelDefine.DeviceName);
        }

        public void Dispose()
        {
            Directory.Delete(mCard, true);
        }

        /// <summary>
        /// Sends GetDeviceInfo as LoadingViewModel does.
        /// </summary>
        private PTP_DeviceInfo GetDeviceInfo()
        {
            byte[] data = new byte[GlobelDefine.MAX_LEN];
            // 0x1001 is the PTP GetDeviceInfo operation; a parameter count of 0 sends none of the
            // three slots, and the dataset lands in the MAX_LEN buffer.
            mSetting.XcSendOperationWrap(0x1001, new int[3], 0, data, VARENUM.VT_ARRAY, MTP_DIRECTION.DIRECT_RI, out uint resp);
            // 0x2001 is the PTP OK response code.
            Assert.Equal(0x2001u, resp);
            return new PTP_DeviceInfo(ref data);
        }

        /// <summary>
        /// Sends GetObjectInfo as PTP_EnumObjects does; returns the response.
        /// </summary>
        private uint GetObjectInfo(uint handle, byte[] data)
        {
            mSetting.XcSendOperationWrap(0x1008, new uint[3] { handle, 0, 0 }, 1, data, VARENUM.VT_ARRAY, MTP_DIRECTION.DIRECT_RI, out uint resp);
            return resp;
        }

        /// <summary>
        /// Lists a folder's objects as PTP_EnumObjects does, with the format of each.
        /// </summary>
        private List<KeyValuePair<PTP_ObjectInfo, ushort>> EnumObjects(uint parent)
        {
            var ret = new List<KeyValuePair<PTP_ObjectInfo, ushort>>();
            byte[] handles = new byte[GlobelDefine.MAX_LEN];
            // 0x1007 is GetObjectHandles with three parameters: storage 0xFFFFFFFF for all stores,
            // format 0 for all formats, and the parent, where 0xFFFFFFFF asks for root objects.
            mSetting.XcSendOperationWrap(0x1007, new uint[3] { uint.MaxValue, 0, parent }, 3, handles, VARENUM.VT_ARRAY, MTP_DIRECTION.DIRECT_RI, out uint resp);
            Assert.Equal(0x2001u, resp);
            byte[] info = new byte[GlobelDefine.MAX_LEN];
            // The reply is a uint32 count followed by the handles, so with two handles bytes 0-3
            // hold 2 and the handles sit at offsets 4 and 8.
            for (int i = 1; i <= BitConverter.ToUInt32(handles, 0); i++)
            {
                uint id = BitConverter.ToUInt32(handles, i * 4);
                Assert.Equal(0x2001u, GetObjectInfo(id, info));
                // The format is read from bytes 4-5 of the ObjectInfo dataset, after the uint32
                // StorageID, before the next iteration reuses the buffer.
                ret.Add(new KeyValuePair<PTP_ObjectInfo, ushort>(new PTP_ObjectInfo(ref info, id), BitConverter.ToUInt16(info, 4)));
            }
            return ret;
        }

        [Fact]
        public void DeviceInfoGivesVersionAndSerial()
        {
            PTP_DeviceInfo info = GetDeviceInfo();
            Assert.Equal("1.0", info.DeviceVersion);
            Assert.Matches("^[0-9A-F]{8}$", info.SerialNumber);
        }

        [Fact]
        public void ObjectsOfFoldersHaveNamesAndFormats()
        {
            string dir = Path.Combine(mCard, "DCIM", "100TEST");
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "A.JPG"), new byte[300]);
            File.WriteAllBytes(Path.Combine(dir, "B.MP4"), new byte[10]);

            var root = EnumObjects(uint.MaxValue);
            Assert.Single(root);
            Assert.Equal("DCIM", root[0].Key.FileName);
            // 0x3001 is the PTP Association format, which marks a folder.
            Assert.Equal(0x3001, root[0].Value);
            var sub = EnumObjects(root[0].Key.Id);
            Assert.Equal("100TEST", sub[0].Key.FileName);
            var files = EnumObjects(sub[0].Key.Id);
            Assert.Equal(new[] { "A.JPG", "B.MP4" }, files.ConvertAll(f => f.Key.FileName));
            Assert.Equal(new ushort[] { 0x3801, 0xB982 }, files.ConvertAll(f => f.Value));
        }
    }
}

using System;
using System.IO;
using KeyMissionUtility.Model;
using KeyMissionUtility.View;
using KeyMissionUtility.ViewModel;
using Xunit;

// The camera stand-in is one per process (its card folder variable and its properties), so the
// test classes that use it run one after another
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KeyMissionUtility.Tests
{
    /// <summary>
    /// The Setting tab's readers against the camera stand-in: values set on the camera the way
    /// the Send* methods set them come back into the models at the writers' table indexes.
    /// </summary>
    public class CameraSettingViewModelTests : IDisposable
    {
        readonly CameraSettingViewModel vm = new CameraSettingViewModel();
        readonly string card = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public CameraSettingViewModelTests()
        {
            Directory.CreateDirectory(card);
            Environment.SetEnvironmentVariable("XCMTP_CAMERA_DIR", card);
        }

        public void Dispose()
        {
            Directory.Delete(card, true);
        }

        void Set(int code, VARENUM vt, uint value)
        {
            uint resp;
            vm.XcSendOperationWrap((ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, new int[3] { code, 0, 0 }, 1, ref value, vt, MTP_DIRECTION.DIRECT_IR, out resp);
            Assert.Equal((uint)GBL_RESPONSE_CODE.RC_OK, resp);
        }

        void Set(int code, string value)
        {
            uint resp;
            vm.XcSendOperationWrap((ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, new int[3] { code, 0, 0 }, 1, new PTP_String(ref value).GetBytes_without_Header(), VARENUM.VT_BSTR, MTP_DIRECTION.DIRECT_IR, out resp);
            Assert.Equal((uint)GBL_RESPONSE_CODE.RC_OK, resp);
        }

        [Fact]
        public void ShootingValuesComeBackAtTheTableIndexOfEachDevice()
        {
            Set(0xD304, VARENUM.VT_UI1, 2);          // loop: VIDEO_MODE index 4, 360 index 2
            Set(0xD0A0, VARENUM.VT_UI2, 40);         // VIDEO_RESOLUTION index 2
            Set(0xD323, VARENUM.VT_UI4, 300);        // loop time kept as the value
            Set(0xD324, VARENUM.VT_UI4, 0xFFFFFFFF); // VIDEO_LAPSE_TIME index 4
            Set(0x5013, VARENUM.VT_UI1, 2);          // STILLCAPTUREMODE index 1
            ShootingModel shoot360 = new ShootingModel();
            Assert.Equal(0, vm.ReadShootingData(shoot360));
            Assert.Equal(2, shoot360.MovieModeIndex);
            Assert.Equal(2, shoot360.ResolutionIndex);
            Assert.Equal(300, shoot360.LoopTime);
            Assert.Equal(4, shoot360.TimeLapsIndex);
            Assert.Equal(1, shoot360.StillCaptureMode);

            // Other devices: unshifted movie modes, the 170 resolution table, a 2-byte still mode
            Set(0xD304, VARENUM.VT_UI1, 5);
            Set(0xD0A0, VARENUM.VT_UI2, 60);
            Set(0x5013, VARENUM.VT_UI2, 2);
            ShootingModel shoot170 = new ShootingModel { flg360 = false };
            vm.ReadShootingData(shoot170);
            Assert.Equal(2, shoot170.MovieModeIndex);
            Assert.Equal(2, shoot170.ResolutionIndex);
            Assert.Equal(1, shoot170.StillCaptureMode);
        }

        [Fact]
        public void ParamAndBodyValuesComeBackAtTheirIndexesInTablesNotInNumericOrder()
        {
            Set(0x5005, VARENUM.VT_UI2, 0x1001);
            Set(0x5010, VARENUM.VT_UI2, unchecked((uint)(short)-333)); // sent as its low 2 bytes
            Set(0xD320, VARENUM.VT_UI1, 1);
            Set(0xDF66, VARENUM.VT_UI4, 0);
            Set(0xD34F, VARENUM.VT_UI2, 9);
            ShootingParamModel param = new ShootingParamModel();
            BodyModel body = new BodyModel();
            Assert.Equal(0, vm.ReadShootingParamData(param));
            Assert.Equal(0, vm.ReadBodyData(body));
            Assert.Equal(4, param.WhiteBalance);
            Assert.Equal(7, param.ExpsCmpnstnIndex);
            Assert.Equal(2, body.OprtnSoundIndex);
            Assert.Equal(4, body.lcdAutoOff);
            Assert.Equal(9, body.language);

            // The tab's change check: a copy is unchanged, another brightness is reported
            BodyModel edited = body.Clone();
            Assert.Equal(0, body.Diff(edited));
            edited.monitorBrightness++;
            Assert.Equal(0x00100000, body.Diff(edited));
        }

        [Fact]
        public void ValuesOutsideTheTablesKeepTheDefaults()
        {
            Set(0xD345, VARENUM.VT_UI1, 7);   // no such self-timer
            Set(0xD304, VARENUM.VT_UI1, 5);   // a mode the 360 does not list
            Set(0xD320, VARENUM.VT_UI1, 9);
            Set(0xD341, VARENUM.VT_UI2, 13);  // no such channel
            ShootingModel shoot = new ShootingModel { MovieModeIndex = 1 };
            BodyModel body = new BodyModel { OprtnSoundIndex = 3, Channel = 6 };
            vm.ReadShootingData(shoot);
            vm.ReadBodyData(body);
            vm.ReadWiFiData(body);
            Assert.Equal(1, shoot.SelfTimer);
            Assert.Equal(1, shoot.MovieModeIndex);
            Assert.Equal(3, body.OprtnSoundIndex);
            Assert.Equal(6u, body.Channel);
        }

        [Fact]
        public void WiFiAndDateTimeStringsComeBack()
        {
            Set(0xD338, "camera-360");
            Set(0xD339, VARENUM.VT_UI1, 1);
            Set(0xD341, VARENUM.VT_UI2, 3);
            Set(0xD343, "255.255.255.0");
            Set(0xD342, "192.168.0.10");
            Set(0xD340, "password1");
            Set(0x5011, "20240229T235958");
            BodyModel body = new BodyModel();
            string dateTime = string.Empty;
            Assert.Equal(0, vm.ReadWiFiData(body));
            Assert.Equal(0, vm.ReadDateTimeData(ref dateTime));
            Assert.Equal("camera-360", body.SSID);
            Assert.Equal(1u, body.SecrtMthd);
            Assert.Equal(3u, body.Channel);
            Assert.Equal("255.255.255.0", body.SubnetMask);
            Assert.Equal("192.168.0.10", body.DhcpServer);
            Assert.Equal("password1", body.Password);
            Assert.Equal("20240229T235958", dateTime);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using KeyMissionUtility.Model;
using KeyMissionUtility.View;
using System.Windows;
using System.Windows.Input;

namespace KeyMissionUtility.ViewModel
{
    /// <summary>
    /// View model that reads the camera's settings with GetDevicePropValue (the Read* methods)
    /// and pushes edited settings to the camera as S1_SET_PROP_VALUE commands. Each
    /// Send* method works through the bits set in ChangeParam, sends one property per bit, and
    /// returns 0 only if every response was RC_OK.
    /// </summary>
    class CameraSettingViewModel
    {
        //--------------------------------------------
        // DLL Import
        [DllImport("XcMtpApi.dll", CallingConvention = CallingConvention.Cdecl,
                        CharSet = CharSet.Ansi)]
        public static extern int XcSendOperation(
                                ushort wOpCode, // Operation Code
                                int[] pOpParam, //Operation parameter area
                                int lOpParamNum, //Number of operation parameters
                                ref uint lpData, // Write data storage destination
                                VARENUM vt, //Variant type
                                MTP_DIRECTION lDirection, //Write direction
                                out uint pdwResponse		//Response Code Storage
                                );

        // Send command
        [DllImport("XcMtpApi.dll", CallingConvention = CallingConvention.Cdecl,
                        CharSet = CharSet.Ansi)]
        public static extern int XcSendOperation(
                                ushort wOpCode, // Operation Code
                                int[] pOpParam, //Operation parameter area
                                int lOpParamNum, //Number of operation parameters
                                byte[] lpData, // Write data storage destination
                                VARENUM vt, //Variant type
                                MTP_DIRECTION lDirection, //Write direction
                                out uint pdwResponse		//Response Code Storage
                                );

        // Send command
        [DllImport("XcMtpApi.dll", CallingConvention = CallingConvention.Cdecl,
                        CharSet = CharSet.Ansi)]
        public static extern int XcSendOperation(
                                ushort wOpCode, // Operation Code
                                uint[] pOpParam, //Operation parameter area
                                int lOpParamNum, //Number of operation parameters
                                byte[] lpData, // Write data storage destination
                                VARENUM vt, //Variant type
                                MTP_DIRECTION lDirection, //Write direction
                                out uint pdwResponse		//Response Code Storage
                                );

        // Send command
        [DllImport("XcMtpApi.dll", CallingConvention = CallingConvention.Cdecl,
                        CharSet = CharSet.Ansi)]
        public static extern int XcSendOperation(
                                ushort wOpCode, // Operation Code
                                int[] pOpParam, //Operation parameter area
                                int lOpParamNum, //Number of operation parameters
                                ref char[] lpData, // Write data storage destination
                                VARENUM vt, //Variant type
                                MTP_DIRECTION lDirection, //Write direction
                                out uint pdwResponse		//Response Code Storage
                                );

        // Send command
        [DllImport("XcMtpApi.dll", CallingConvention = CallingConvention.Cdecl,
                        CharSet = CharSet.Ansi)]
        public static extern int XcSendOperation(
                                ushort wOpCode, // Operation Code
                                int[] pOpParam, //Operation parameter area
                                int lOpParamNum, //Number of operation parameters
                                ref string lpData, // Write data storage destination
                                VARENUM vt, //Variant type
                                MTP_DIRECTION lDirection, //Write direction
                                out uint pdwResponse		//Response Code Storage
                                );

        // Send command
        [DllImport("XcMtpApi.dll", CallingConvention = CallingConvention.Cdecl,
                        CharSet = CharSet.Ansi)]
        public static extern int XcSendOperation(
                                ushort wOpCode, // Operation Code
                                int[] pOpParam, //Operation parameter area
                                int lOpParamNum, //Number of operation parameters
                                IntPtr lpData, // Write data storage destination
                                VARENUM vt, //Variant type
                                MTP_DIRECTION lDirection, //Write direction
                                out uint pdwResponse		//Response Code Storage
                                );
        //--------------------------------------------
        
        // Create Camera Setting view model
        public CameraSettingViewModel()
        {
            
        }

        //--------------------------------------
        // Send command
        public int XcSendOperationWrap(
                                ushort wOpCode, // Operation Code
                                int[] pOpParam, //Operation parameter area
                                int lOpParamNum, //Number of operation parameters
                                ref uint lpData, // Write data storage destination
                                VARENUM vt, //Variant type
                                MTP_DIRECTION lDirection, //Write direction
                                out uint pdwResponse		//Response Code Storage
                                )
        {
            // This overload passes the value by reference as a 32-bit uint. The vt argument gives
            // each property its own width (VT_UI1, VT_UI2 or VT_UI4) even though the C# value is
            // always a uint.
            int nResult = XcSendOperation(wOpCode, pOpParam, lOpParamNum, ref lpData, vt, lDirection, out pdwResponse);

            // This log reads pOpParam[1] and pOpParam[2], so this overload needs an array of at
            // least 3 elements even when lOpParamNum is 1. A shorter array throws here, after the
            // command has already been sent.
            System.Diagnostics.Debug.WriteLine("Op:" + wOpCode.ToString("X4")
                                + " Param:" + pOpParam[0].ToString("X8") + pOpParam[1].ToString("X8") + pOpParam[2].ToString("X8")
                                + " Data:" + lpData.ToString("X8")
                                + " Resp :" + pdwResponse.ToString("X4"));
            // Every call through this overload adds one level of debug indentation, and nothing
            // shown here removes it.
            System.Diagnostics.Debug.Indent();
            return nResult;
        }

        // Send command
        public int XcSendOperationWrap(
                                ushort wOpCode, // Operation Code
                                int[] pOpParam, //Operation parameter area
                                int lOpParamNum, //Number of operation parameters
                                byte[] lpData, // Write data storage destination
                                VARENUM vt, //Variant type
                                MTP_DIRECTION lDirection, //Write direction
                                out uint pdwResponse		//Response Code Storage
                                )
        {
            // Element 0 must exist, or the log line after the call throws. All callers shown pass
            // a 3-element array.

            // This overload passes a byte buffer. The string properties use it with bytes from
            // PTP_String.
            int nResult = XcSendOperation(wOpCode, pOpParam, lOpParamNum, lpData, vt, lDirection, out pdwResponse);

            System.Diagnostics.Debug.WriteLine("pOpParam:" + pOpParam[0]);
            return nResult;
        }

        // Send command
        public int XcSendOperationWrap(
                                ushort wOpCode, // Operation Code
                                uint[] pOpParam, //Operation parameter area
                                int lOpParamNum, //Number of operation parameters
                                byte[] lpData, // Write data storage destination
                                VARENUM vt, //Variant type
                                MTP_DIRECTION lDirection, //Write direction
                                out uint pdwResponse		//Response Code Storage
                                )
        {
            // This overload is the same as the int[] byte-buffer form, but the parameter array is
            // unsigned.
            int nResult = XcSendOperation(wOpCode, pOpParam, lOpParamNum, lpData, vt, lDirection, out pdwResponse);

            System.Diagnostics.Debug.WriteLine("pOpParam:" + pOpParam[0]);
            return nResult;
        }

        // Send command
        public int XcSendOperationWrap(
                                ushort wOpCode, // Operation Code
                                int[] pOpParam, //Operation parameter area
                                int lOpParamNum, //Number of operation parameters
                                ref char[] lpData, // Write data storage destination
                                VARENUM vt, //Variant type
                                MTP_DIRECTION lDirection, //Write direction
                                out uint pdwResponse		//Response Code Storage
                                )
        {
            // The char array is passed by ref, so the native side receives a reference to the
            // array reference.
            int nResult = XcSendOperation(wOpCode, pOpParam, lOpParamNum, ref lpData, vt, lDirection, out pdwResponse);

            System.Diagnostics.Debug.WriteLine("pOpParam:" + pOpParam[0]);
            return nResult;
        }

        // Send command
        public int XcSendOperationWrap(
                                ushort wOpCode, // Operation Code
                                int[] pOpParam, //Operation parameter area
                                int lOpParamNum, //Number of operation parameters
                                ref string lpData, // Write data storage destination
                                VARENUM vt, //Variant type
                                MTP_DIRECTION lDirection, //Write direction
                                out uint pdwResponse		//Response Code Storage
                                )
        {
            // The string is passed by ref with CharSet.Ansi marshalling.
            int nResult = XcSendOperation(wOpCode, pOpParam, lOpParamNum, ref lpData, vt, lDirection, out pdwResponse);

            System.Diagnostics.Debug.WriteLine("pOpParam:" + pOpParam[0]);
            return nResult;
        }

        // Send command
        public int XcSendOperationWrap(
                                ushort wOpCode, // Operation Code
                                int[] pOpParam, //Operation parameter area
                                int lOpParamNum, //Number of operation parameters
                                IntPtr lpData, // Write data storage destination
                                VARENUM vt, //Variant type
                                MTP_DIRECTION lDirection, //Write direction
                                out uint pdwResponse		//Response Code Storage
                                )
        {
            // This overload takes a raw pointer. The caller owns the memory behind lpData and must
            // keep it valid for the whole call.
            int nResult = XcSendOperation(wOpCode, pOpParam, lOpParamNum, lpData, vt, lDirection, out pdwResponse);

            System.Diagnostics.Debug.WriteLine("pOpParam:" + pOpParam[0]);
            return nResult;
        }
        //--------------------------------------

        // Update shooting data
        public int SendUpdateShootingData(int ChangeParam, KeyMissionUtility.Model.ShootingModel UpdateData)
        {
            int nResult = 0;
            uint uiResp = 0;
            uint uiData = 0;

            // The wait cursor covers the whole synchronous run of commands. The previous cursor is
            // saved so it can be restored, not reset to the default. The restore at the end only
            // happens on a normal return. An exception from a table lookup or the native call
            // leaves the wait cursor in place.
            Cursor oldCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.AppStarting;

            // Upload and set movie mode
            if ((ChangeParam & 1) == 1)
            {
                if (UpdateData.flg360 == true && UpdateData.MovieModeIndex > 0)
                {
                    // In 360 mode every movie mode except index 0 is shifted up by 2 before the
                    // VIDEO_MODE lookup, so the 360 entries sit two places later in that table.
                    // For example, UI index 1 reads VIDEO_MODE[3]. Index 0 reads VIDEO_MODE[0] in
                    // both modes.
                    UpdateData.MovieModeIndex += 2;
                }
                // Every setting is sent as a table value, not as the UI index. The index must be
                // within the GlobelDefine array, or an IndexOutOfRangeException stops the
                // remaining sends.
                uiData = (uint)GlobelDefine.VIDEO_MODE[UpdateData.MovieModeIndex];
                XcSendOperationWrap(
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3]{ 0xD304, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                // nResult is a sticky failure flag. Any response other than RC_OK sets it to 1,
                // and it never goes back to 0. Later properties are still sent after a failure.
                // The int returned by the native call is not checked; only the response code
                // counts.
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;

                if (UpdateData.flg360 == true && UpdateData.MovieModeIndex > 0)
                {
                    // The shift is undone here because the caller's model object is changed in
                    // place. The AEL check and the wind noise check below also read MovieModeIndex
                    // and expect the unshifted UI index. Leaving this out would also make each
                    // later call shift the index by another 2.
                    UpdateData.MovieModeIndex -= 2;
                }

            }

            // Upload and set movie timelaps rate
            if ((ChangeParam & 2) == 2)
            {
                // Bit 2 sends the superlapse speed value, not the time-lapse interval. The
                // interval uses bit 8.
                uiData = (uint)GlobelDefine.VIDEO_SUPERLAPSE_SPEED[UpdateData.SuperLapseIndex];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD322, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI4, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Upload and set loop record
            if ((ChangeParam & 4) == 4)
            {
                // Loop recording holds the loop time itself, so it is sent as-is, with no table
                // lookup, unlike the other properties.
                uiData = (uint)(UpdateData.LoopTime);
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD323, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI4, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Upload and set Time laps
            if ((ChangeParam & 8) == 8)
            {
                uiData = (uint)GlobelDefine.VIDEO_LAPSE_TIME[UpdateData.TimeLapsIndex];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD324, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI4, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Upload and set resolution
            if ((ChangeParam & 16) == 16)
            {
                // The device name picks the resolution table: VIDEO_RESOLUTION for a match,
                // VIDEO_RESOLUTION170 otherwise. Both tables are indexed by the same
                // ResolutionIndex and sent to the same property with the same VT_UI2 width.
                if (MainWindowView.m_deviceName.Equals(GlobelDefine.DeviceName))
                {
                    uiData = (uint)GlobelDefine.VIDEO_RESOLUTION[UpdateData.ResolutionIndex];
                    XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD0A0, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI2, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                    nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
                }
                else
                {
                    uiData = (uint)GlobelDefine.VIDEO_RESOLUTION170[UpdateData.ResolutionIndex];
                    XcSendOperationWrap(
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD0A0, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI2, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                    nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
                }
            }

            // Record AEL when movie shooting
            if (UpdateData.flg360 == true)
            {
                // In 360 mode the AEL branch uses UI index 3, which is VIDEO_MODE[5] after the +2
                // shift. That is the same table slot the non-360 branch tests with index 5. AEL is
                // sent whenever the mode matches, whatever ChangeParam holds.
                if (UpdateData.MovieModeIndex == 3)
                {
                    uiData = (uint)GlobelDefine.AEL[UpdateData.AELIndex];
                    XcSendOperationWrap( 
                               (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                               new int[3] { 0xD349, 0, 0 }, //Operation parameter area
                               1, //Number of operation parameters
                               ref uiData, // Write data storage destination
                               VARENUM.VT_UI1, //Variant type
                               MTP_DIRECTION.DIRECT_IR, //Write direction
                               out uiResp                   //Response Code Storage
                               );
                    nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
                }
            }
            else
            {
                // Without 360 mode the index is not shifted, so slot 5 is tested directly. This
                // keeps both branches on the same VIDEO_MODE entry.
                if (UpdateData.MovieModeIndex == 5)
                {
                    uiData = (uint)GlobelDefine.AEL[UpdateData.AELIndex];
                    XcSendOperationWrap( 
                               (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                               new int[3] { 0xD349, 0, 0 }, //Operation parameter area
                               1, //Number of operation parameters
                               ref uiData, // Write data storage destination
                               VARENUM.VT_UI1, //Variant type
                               MTP_DIRECTION.DIRECT_IR, //Write direction
                               out uiResp                   //Response Code Storage
                               );
                    nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
                }
            }

            // Upload and set video format standard
            if ((ChangeParam & 32) == 32)
            {
                uiData = (uint)GlobelDefine.VIDEO_FORMAT_STANDARD[UpdateData.TVStandardIndex];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD325, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Upload and set wind noise reduction
            if ((ChangeParam & 64) == 64)
            {
                // Wind noise reduction is skipped when the movie mode sent above is 1; in 360 mode
                // that entry is 2 places later, as for the movie mode itself.
                if (GlobelDefine.VIDEO_MODE[(UpdateData.flg360 == true && UpdateData.MovieModeIndex > 0) ? UpdateData.MovieModeIndex + 2 : UpdateData.MovieModeIndex] != 1)
                {
                    uiData = (uint)GlobelDefine.MOVIE_WIND_NOISE_REDUCTION[UpdateData.NoiseReduceIndex];
                    XcSendOperationWrap( 
                               (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                               new int[3] { 0xD0AA, 0, 0 }, //Operation parameter area
                               1, //Number of operation parameters
                               ref uiData, // Write data storage destination
                               VARENUM.VT_UI1, //Variant type
                               MTP_DIRECTION.DIRECT_IR, //Write direction
                               out uiResp                   //Response Code Storage
                               );
                    nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
                }
            }

            // Upload and set Image size
            if ((ChangeParam & 128) == 128)
            {
                uiData = (uint)GlobelDefine.IMAGE_SIZE[UpdateData.PixelSizeIndex];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD326, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI4, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Upload and set electronic VR
            if ((ChangeParam & 256) == 256)
            {
                uiData = (uint)GlobelDefine.ELECTRONICVR[UpdateData.ElectronicVR];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD314, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }
            // StillCapture
            if ((ChangeParam & 512) == 512)
            {
                // Both device branches use the same STILLCAPTUREMODE value. They differ only in
                // the declared width: VT_UI1 for the named device, VT_UI2 for any other.
                if (MainWindowView.m_deviceName.Equals(GlobelDefine.DeviceName))
                {
                    uiData = (uint)GlobelDefine.STILLCAPTUREMODE[UpdateData.StillCaptureMode];
                    XcSendOperationWrap( 
                               (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                               new int[3] { 0x5013, 0, 0 }, //Operation parameter area
                               1, //Number of operation parameters
                               ref uiData, // Write data storage destination
                               VARENUM.VT_UI1, //Variant type
                               MTP_DIRECTION.DIRECT_IR, //Write direction
                               out uiResp                   //Response Code Storage
                               );
                    nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
                }
                else
                {
                    uiData = (uint)GlobelDefine.STILLCAPTUREMODE[UpdateData.StillCaptureMode];
                    XcSendOperationWrap(
                               (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                               new int[3] { 0x5013, 0, 0 }, //Operation parameter area
                               1, //Number of operation parameters
                               ref uiData, // Write data storage destination
                               VARENUM.VT_UI2, //Variant type
                               MTP_DIRECTION.DIRECT_IR, //Write direction
                               out uiResp                   //Response Code Storage
                               );
                    nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
                }

            }

            // Upload and set movie(with image) timer
            if ((ChangeParam & 1024) == 1024)
            {
                // The model field is the position in the table, not the timer value.
                uiData = (uint)GlobelDefine.MOVIEWITHIMAGETIMER[UpdateData.MovieWithImageTimer];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD348, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI4, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }


            // Bit 2048 is not handled in this method, so setting it sends nothing.
            if ((ChangeParam & 4096) == 4096)
            {
                uiData = (uint)GlobelDefine.SELFTIMER[UpdateData.SelfTimer];
                XcSendOperationWrap(
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD345, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // The cursor is restored only after all selected properties have been sent.
            Mouse.OverrideCursor = oldCursor;

            // The result is 0 on full success and 1 if any property was rejected. It says nothing
            // about which one.
            return nResult;
        }

        // Update ShootingParam data
        public int SendUpdateShootingParamData(int ChangeParam, KeyMissionUtility.Model.ShootingParamModel UpdateData)
        {
            int nResult = 0;
            uint uiResp = 0;
            uint uiData = 0;

            // Bits 1, 2, 4, 8 and 16 are the only ones handled here. Any other bits are ignored.
            Cursor oldCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.AppStarting;
            // Upload and set ADL
            if ((ChangeParam & 1) == 1)
            {
                uiData = (uint)GlobelDefine.ACTIVE_DLIGHTING[UpdateData.ActDLightIndex];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD327, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Upload and set setting theme
            if ((ChangeParam & 16) == 16)
            {
                uiData = (uint)GlobelDefine.WATERMODE[UpdateData.WaterMode];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD321, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }


            // Upload and set Image Color
            if (((ChangeParam & 4) == 4) ||
                ((ChangeParam & 16) == 16))
            {
                uiData = (uint)GlobelDefine.IMAGE_COLOR[UpdateData.ColorIndex];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD328, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Upload and set white balance
            if (((ChangeParam & 2) == 2) ||
                ((ChangeParam & 16) == 16))
            {
                uiData = (uint)GlobelDefine.WHITE_BALANCE[UpdateData.WhiteBalance];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code//Operation Code
                           new int[3] { 0x5005, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI2, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Upload and set Exposure bias compensation
            if ((ChangeParam & 8) == 8)
            {
                uiData = (uint)GlobelDefine.EXPOSURE_BIAS_COMPENSATION[UpdateData.ExpsCmpnstnIndex];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code//Operation Code
                           new int[3] { 0x5010, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI2, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }
            Mouse.OverrideCursor = oldCursor;

            return nResult;
        }

        // Update body data
        public int SendUpdateBodyData(int ChangeParam, KeyMissionUtility.Model.BodyModel UpdateData)
        {
            int nResult = 0;
            uint uiResp = 0;
            uint uiData = 0;

            Cursor oldCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.AppStarting;
            // Upload and set synchronous with smartphone
            if ((ChangeParam & 1) == 1)
            {
                uiData = (uint)GlobelDefine.SYNC_TIME_WITH_SMARTPHONE[UpdateData.SynchronousIndex];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD329, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Operation the sound adjustment when a button is pressed
            if ((ChangeParam & 4) == 4)
            {
                uiData = (uint)GlobelDefine.BUTTON_SOUND_VOL[UpdateData.OprtnSoundIndex];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD320, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Upload and set  Control the turn off timing of the body
            if ((ChangeParam & 8) == 8)
            {
                uiData = (uint)GlobelDefine.AUTO_POWER_OFF[UpdateData.AutoPowerOffIndex];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD331, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI4, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Upload and set emission brightness
            if ((ChangeParam & 16) == 16)
            {
                uiData = (uint)GlobelDefine.LED_LUMINACE_LEVEL[UpdateData.LEDBrightnessIndex];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code//Operation Code
                           new int[3] { 0xD332, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Upload and set connection to PC while charging
            if ((ChangeParam & 32) == 32)
            {
                uiData = (uint)GlobelDefine.CHARGE_WITH_PC[UpdateData.PCConnectChargeIndex];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD333, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Upload and set  Set whether to obtain the location from a smartphone
            if ((ChangeParam & 64) == 64)
            {
                uiData = (uint)GlobelDefine.GET_LOCATION_FROM_SMARTPHONE[UpdateData.SmartPhoneFromIndex];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD334, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Upload and set auto transfer after capture
            if ((ChangeParam & 256) == 256)
            {
                uiData = (uint)GlobelDefine.AUTO_SEND_PIC_AFTER_CAPTURE[UpdateData.PictureSendIndex];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD335, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Upload and set BT is valid during POV off
            if ((ChangeParam & 512) == 512)
            {
                // ENABLE_BT_IN_POWEROFF is also used by the bit 33554432 block. The two blocks
                // share one lookup table but send to different properties (0xD347 here, 0xD346
                // there) from different model fields.
                uiData = (uint)GlobelDefine.ENABLE_BT_IN_POWEROFF[UpdateData.PowerOffCmmIndex];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD347, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Upload and set Date Format
            if ((ChangeParam & 67108864) == 67108864)
            {
                uiData = (uint)GlobelDefine.DISPLAYDATEFORMAT[UpdateData.DisplayDateFormat];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD330, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Send Set property command Button_Status_In_Movie_Capture
            if ((ChangeParam & 134217728) == 134217728)
            {
                uiData = (uint)GlobelDefine.BUTTON_STATUS_IN_MOVIEW_CAPTURE[UpdateData.btnControl];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xDF65, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type			
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Send Set property command Monitor_Poweroff_In_Movie_Capture
            if ((ChangeParam & 268435456) == 268435456)
            {
                // The monitor power-off value is declared as VT_UI4, unlike the neighbouring
                // one-byte body properties.
                uiData = (uint)GlobelDefine.MONITOR_POWEROFF_IN_MOVIE_CAPTURE[UpdateData.lcdAutoOff];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xDF66, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI4, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Up/down Sensor
            if ((ChangeParam & 8192) == 8192)
            {
                uiData = (uint)GlobelDefine.UPDOWNSENSOR[UpdateData.inverted];
                XcSendOperationWrap(
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD319, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Menu language
            if ((ChangeParam & 16384) == 16384)
            {
                // The language table value is sent with VT_UI2 width. The index must fall within
                // MENULANGUAGE.
                uiData = (uint)GlobelDefine.MENULANGUAGE[UpdateData.language];
                XcSendOperationWrap(
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD34F, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI2, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Check image status
            if ((ChangeParam & 524288) == 524288)
            {
                uiData = (uint)GlobelDefine.IMAGEREVIEWSTATUS[UpdateData.imageReviewStatus];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD34A, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Monitor Brightness
            if ((ChangeParam & 1048576) == 1048576)
            {
                uiData = (uint)GlobelDefine.MONITORBRIGHTNESS[UpdateData.monitorBrightness];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD34B, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Monitor
            if ((ChangeParam & 2097152) == 2097152)
            {
                uiData = (uint)GlobelDefine.MONITOR[UpdateData.monitor];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD34C, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Remote controller status
            if ((ChangeParam & 4194304) == 4194304)
            {
                uiData = (uint)GlobelDefine.REMOTECONTROLLERSTATUS[UpdateData.remoteControllerStatus];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD344, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Remote controller function button
            if ((ChangeParam & 8388608) == 8388608)
            {
                uiData = (uint)GlobelDefine.REMOTECONTROLFUNCTIONBUTTON[UpdateData.remoteControlFunctionButton];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD34E, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Auto upload type
            if ((ChangeParam & 16777216) == 16777216)
            {
                // The auto upload type is declared as a two-byte value (VT_UI2).
                uiData = (uint)GlobelDefine.AUTOUPLOADIMAGETYPE[UpdateData.pictureTrans];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD350, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI2, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // BT is valid during POV off
            if ((ChangeParam & 33554432) == 33554432)
            {
                // The same table as the bit 512 block is indexed by BluetoohComIndex and sent to
                // property 0xD346.
                uiData = (uint)GlobelDefine.ENABLE_BT_IN_POWEROFF[UpdateData.BluetoohComIndex];
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD346, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           ref uiData, // Write data storage destination
                           VARENUM.VT_UI1, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }
            Mouse.OverrideCursor = oldCursor;

            return nResult;
        }

        // Update WiFi data
        public int SendUpdateWiFiData(KeyMissionUtility.Model.BodyModel UpdateData)
        {
            int nResult = 0;
            uint uiResp;

            // These values are copied into locals because PTP_String takes a ref argument and the
            // native call takes ref uint. Model properties cannot be passed by ref.
            string ssidStr = UpdateData.SSID;
            uint secureMethod = UpdateData.SecrtMthd;
            uint channel = UpdateData.Channel;
            string SubnetMask = UpdateData.SubnetMask;
            string DhcpServer = UpdateData.DhcpServer;
            string PassWord = UpdateData.Password;

            Cursor oldCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.AppStarting;
            // Upload and set  SSID
            PTP_String ssidPtpStr = new PTP_String(ref ssidStr);
            byte[] bySsid = ssidPtpStr.GetBytes_without_Header();
            XcSendOperationWrap( 
                       (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                       new int[3] { 0xD338, 0, 0 }, //Operation parameter area
                       1, //Number of operation parameters
                       bySsid, // Write data storage destination
                       VARENUM.VT_BSTR, //Variant type
                       MTP_DIRECTION.DIRECT_IR, //Write direction
                       out uiResp                   //Response Code Storage
                       );
            // All Wi-Fi properties are sent on every call, with no ChangeParam filter, and a
            // failure does not stop the later sends.
            nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;

            // Upload and set secure method
            XcSendOperationWrap( 
                       (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                       new int[3] { 0xD339, 0, 0 }, //Operation parameter area
                       1, //Number of operation parameters
                       ref secureMethod, // Write data storage destination
                       VARENUM.VT_UI1, //Variant type
                       MTP_DIRECTION.DIRECT_IR, //Write direction
                       out uiResp                   //Response Code Storage
                       );
            nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;

            // Upload and set channel
            XcSendOperationWrap( 
                       (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                       new int[3] { 0xD341, 0, 0 }, //Operation parameter area
                       1, //Number of operation parameters
                       ref channel, // Write data storage destination
                       VARENUM.VT_UI2, //Variant type
                       MTP_DIRECTION.DIRECT_IR, //Write direction
                       out uiResp                   //Response Code Storage
                       );
            nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;

            // The subnet mask and DHCP server are sent only when the connected device name matches
            // GlobelDefine.DeviceName. Other devices receive the SSID, security method, channel
            // and optional password only.
            if (MainWindowView.m_deviceName.Equals(GlobelDefine.DeviceName))
            {
                // Subnet mask
                PTP_String sbPtpStr = new PTP_String(ref SubnetMask);
                byte[] bySb = sbPtpStr.GetBytes_without_Header();
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD343, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           bySb, // Write data storage destination
                           VARENUM.VT_BSTR, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;

                // DHCP server
                PTP_String dhcpPtpStr = new PTP_String(ref DhcpServer);
                byte[] byDhcp = dhcpPtpStr.GetBytes_without_Header();
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD342, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           byDhcp, // Write data storage destination
                           VARENUM.VT_BSTR, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }

            // Upload and set Password
            if (secureMethod == 1)
            {
                PTP_String pwdPtpStr = new PTP_String(ref PassWord);
                byte[] byPwd = pwdPtpStr.GetBytes_without_Header();
                XcSendOperationWrap( 
                           (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                           new int[3] { 0xD340, 0, 0 }, //Operation parameter area
                           1, //Number of operation parameters
                           byPwd, // Write data storage destination
                           VARENUM.VT_BSTR, //Variant type
                           MTP_DIRECTION.DIRECT_IR, //Write direction
                           out uiResp                   //Response Code Storage
                           );
                nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            }
            Mouse.OverrideCursor = oldCursor;

            // The result is 0 only if every property that was sent returned RC_OK.
            return nResult;
        }

        // Update date time
        public int SendUpdateDateTimeData(string DateTime)
        {
            int nResult = 0;
            uint uiResp;

            Cursor oldCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.AppStarting;
            // This copy is needed because PTP_String takes its argument by ref, and the parameter
            // itself is left unchanged. The string is sent in whatever format the caller supplies.
            // No parsing or validation happens here.
            string dateTime = DateTime;
            PTP_String dtPtpStr = new PTP_String(ref dateTime);
            byte[] byDt = dtPtpStr.GetBytes_without_Header();
            XcSendOperationWrap( 
                       (ushort)KMPTPOPERATIONCODE.S1_SET_PROP_VALUE, // Operation Code
                       new int[3] { 0x5011, 0, 0 }, //Operation parameter area
                       1, //Number of operation parameters
                       byDt, // Write data storage destination
                       VARENUM.VT_BSTR, //Variant type
                       MTP_DIRECTION.DIRECT_IR, //Write direction
                       out uiResp                   //Response Code Storage
                       );
            // The clock is a single property, so nResult is either 0 or 1 directly from this one
            // response.
            nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;

            Mouse.OverrideCursor = oldCursor;
            return nResult;
        }

        //--------------------------------------
        // Read one property value (GetDevicePropValue) at the width the writer sends it;
        // false when the camera did not answer RC_OK
        private bool ReadPropValue(int PropCode, VARENUM vt, out uint Value, ref int nResult)
        {
            uint uiResp;

            Value = 0;
            XcSendOperationWrap(
                       (ushort)MTP_OPCODE.MTP_OPCODE_GETDEVICEPROPVALUE, // Operation Code
                       new int[3] { PropCode, 0, 0 }, //Operation parameter area
                       1, //Number of operation parameters
                       ref Value, // Read data storage destination
                       vt, //Variant type
                       MTP_DIRECTION.DIRECT_RI, //Read direction
                       out uiResp                   //Response Code Storage
                       );
            nResult |= (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK)) ? 0 : 1;
            return (uiResp == (ushort)(GBL_RESPONSE_CODE.RC_OK));
        }

        // Read one property and give the index of its value in the table the writer looks it up
        // in; a failed read or a value outside the table keeps Index
        private int ReadPropIndex<T>(int PropCode, VARENUM vt, IList<T> Table, int Index, ref int nResult)
        {
            uint uiData;
            // Signed table values (exposure bias) travel as their low bytes
            uint uiMask = (vt == VARENUM.VT_UI1) ? 0xFFu : ((vt == VARENUM.VT_UI2) ? 0xFFFFu : 0xFFFFFFFFu);

            if (ReadPropValue(PropCode, vt, out uiData, ref nResult))
            {
                for (int i = 0; i < Table.Count; i++)
                {
                    if ((unchecked((uint)Convert.ToInt64(Table[i])) & uiMask) == uiData)
                    {
                        return i;
                    }
                }
            }
            return Index;
        }

        // Read one string property (the PTP string body the writer sends); a failed read keeps Value
        private string ReadPropString(int PropCode, string Value, ref int nResult)
        {
            uint uiResp;
            byte[] byData = new byte[GlobelDefine.MAX_LEN];

            XcSendOperationWrap(
                       (ushort)MTP_OPCODE.MTP_OPCODE_GETDEVICEPROPVALUE, // Operation Code
                       new int[3] { PropCode, 0, 0 }, //Operation parameter area
                       1, //Number of operation parameters
                       byData, // Read data storage destination
                       VARENUM.VT_BSTR, //Variant type
                       MTP_DIRECTION.DIRECT_RI, //Read direction
                       out uiResp                   //Response Code Storage
                       );
            if (uiResp != (ushort)(GBL_RESPONSE_CODE.RC_OK))
            {
                nResult |= 1;
                return Value;
            }
            // UTF-16LE characters up to the terminating NUL
            string str = Encoding.Unicode.GetString(byData);
            return str.Substring(0, str.IndexOf('\0'));
        }

        // Read shooting data (the properties SendUpdateShootingData sends)
        public int ReadShootingData(KeyMissionUtility.Model.ShootingModel UpdateData)
        {
            int nResult = 0;
            int index;

            // Movie mode: in 360 mode the writer shifts every index but 0 up by 2, so the codes
            // at table indexes 1 and 2 have no 360 index
            index = ReadPropIndex(0xD304, VARENUM.VT_UI1, GlobelDefine.VIDEO_MODE, -1, ref nResult);
            if (UpdateData.flg360 == true && index > 0)
            {
                index = (index > 2) ? index - 2 : -1;
            }
            if (index >= 0)
            {
                UpdateData.MovieModeIndex = index;
            }
            UpdateData.SuperLapseIndex = ReadPropIndex(0xD322, VARENUM.VT_UI4, GlobelDefine.VIDEO_SUPERLAPSE_SPEED, UpdateData.SuperLapseIndex, ref nResult);

            // Loop recording is sent as the loop time value itself
            index = ReadPropIndex(0xD323, VARENUM.VT_UI4, GlobelDefine.VIDEO_LOOP_TIME, -1, ref nResult);
            if (index >= 0)
            {
                UpdateData.LoopTime = (int)GlobelDefine.VIDEO_LOOP_TIME[index];
            }
            UpdateData.TimeLapsIndex = ReadPropIndex(0xD324, VARENUM.VT_UI4, GlobelDefine.VIDEO_LAPSE_TIME, UpdateData.TimeLapsIndex, ref nResult);

            // flg360 stands for the device name the writer checks (set by the screen from it)
            UpdateData.ResolutionIndex = ReadPropIndex(0xD0A0, VARENUM.VT_UI2, (UpdateData.flg360 == true) ? GlobelDefine.VIDEO_RESOLUTION : GlobelDefine.VIDEO_RESOLUTION170, UpdateData.ResolutionIndex, ref nResult);
            UpdateData.AELIndex = ReadPropIndex(0xD349, VARENUM.VT_UI1, GlobelDefine.AEL, UpdateData.AELIndex, ref nResult);
            UpdateData.TVStandardIndex = ReadPropIndex(0xD325, VARENUM.VT_UI1, GlobelDefine.VIDEO_FORMAT_STANDARD, UpdateData.TVStandardIndex, ref nResult);
            UpdateData.NoiseReduceIndex = ReadPropIndex(0xD0AA, VARENUM.VT_UI1, GlobelDefine.MOVIE_WIND_NOISE_REDUCTION, UpdateData.NoiseReduceIndex, ref nResult);
            UpdateData.PixelSizeIndex = ReadPropIndex(0xD326, VARENUM.VT_UI4, GlobelDefine.IMAGE_SIZE, UpdateData.PixelSizeIndex, ref nResult);
            UpdateData.ElectronicVR = ReadPropIndex(0xD314, VARENUM.VT_UI1, GlobelDefine.ELECTRONICVR, UpdateData.ElectronicVR, ref nResult);
            UpdateData.StillCaptureMode = ReadPropIndex(0x5013, (UpdateData.flg360 == true) ? VARENUM.VT_UI1 : VARENUM.VT_UI2, GlobelDefine.STILLCAPTUREMODE, UpdateData.StillCaptureMode, ref nResult);
            UpdateData.MovieWithImageTimer = ReadPropIndex(0xD348, VARENUM.VT_UI4, GlobelDefine.MOVIEWITHIMAGETIMER, UpdateData.MovieWithImageTimer, ref nResult);
            UpdateData.SelfTimer = ReadPropIndex(0xD345, VARENUM.VT_UI1, GlobelDefine.SELFTIMER, UpdateData.SelfTimer, ref nResult);

            return nResult;
        }

        // Read ShootingParam data (the properties SendUpdateShootingParamData sends)
        public int ReadShootingParamData(KeyMissionUtility.Model.ShootingParamModel UpdateData)
        {
            int nResult = 0;

            UpdateData.ActDLightIndex = ReadPropIndex(0xD327, VARENUM.VT_UI1, GlobelDefine.ACTIVE_DLIGHTING, UpdateData.ActDLightIndex, ref nResult);
            UpdateData.WaterMode = ReadPropIndex(0xD321, VARENUM.VT_UI1, GlobelDefine.WATERMODE, UpdateData.WaterMode, ref nResult);
            UpdateData.ColorIndex = ReadPropIndex(0xD328, VARENUM.VT_UI1, GlobelDefine.IMAGE_COLOR, UpdateData.ColorIndex, ref nResult);
            UpdateData.WhiteBalance = ReadPropIndex(0x5005, VARENUM.VT_UI2, GlobelDefine.WHITE_BALANCE, UpdateData.WhiteBalance, ref nResult);
            UpdateData.ExpsCmpnstnIndex = ReadPropIndex(0x5010, VARENUM.VT_UI2, GlobelDefine.EXPOSURE_BIAS_COMPENSATION, UpdateData.ExpsCmpnstnIndex, ref nResult);

            return nResult;
        }

        // Read body data (the properties SendUpdateBodyData sends)
        public int ReadBodyData(KeyMissionUtility.Model.BodyModel UpdateData)
        {
            int nResult = 0;

            UpdateData.SynchronousIndex = ReadPropIndex(0xD329, VARENUM.VT_UI1, GlobelDefine.SYNC_TIME_WITH_SMARTPHONE, UpdateData.SynchronousIndex, ref nResult);
            UpdateData.OprtnSoundIndex = ReadPropIndex(0xD320, VARENUM.VT_UI1, GlobelDefine.BUTTON_SOUND_VOL, UpdateData.OprtnSoundIndex, ref nResult);
            UpdateData.AutoPowerOffIndex = ReadPropIndex(0xD331, VARENUM.VT_UI4, GlobelDefine.AUTO_POWER_OFF, UpdateData.AutoPowerOffIndex, ref nResult);
            UpdateData.LEDBrightnessIndex = ReadPropIndex(0xD332, VARENUM.VT_UI1, GlobelDefine.LED_LUMINACE_LEVEL, UpdateData.LEDBrightnessIndex, ref nResult);
            UpdateData.PCConnectChargeIndex = ReadPropIndex(0xD333, VARENUM.VT_UI1, GlobelDefine.CHARGE_WITH_PC, UpdateData.PCConnectChargeIndex, ref nResult);
            UpdateData.SmartPhoneFromIndex = ReadPropIndex(0xD334, VARENUM.VT_UI1, GlobelDefine.GET_LOCATION_FROM_SMARTPHONE, UpdateData.SmartPhoneFromIndex, ref nResult);
            UpdateData.PictureSendIndex = ReadPropIndex(0xD335, VARENUM.VT_UI1, GlobelDefine.AUTO_SEND_PIC_AFTER_CAPTURE, UpdateData.PictureSendIndex, ref nResult);
            UpdateData.PowerOffCmmIndex = ReadPropIndex(0xD347, VARENUM.VT_UI1, GlobelDefine.ENABLE_BT_IN_POWEROFF, UpdateData.PowerOffCmmIndex, ref nResult);
            UpdateData.DisplayDateFormat = ReadPropIndex(0xD330, VARENUM.VT_UI1, GlobelDefine.DISPLAYDATEFORMAT, UpdateData.DisplayDateFormat, ref nResult);
            UpdateData.btnControl = ReadPropIndex(0xDF65, VARENUM.VT_UI1, GlobelDefine.BUTTON_STATUS_IN_MOVIEW_CAPTURE, UpdateData.btnControl, ref nResult);
            UpdateData.lcdAutoOff = ReadPropIndex(0xDF66, VARENUM.VT_UI4, GlobelDefine.MONITOR_POWEROFF_IN_MOVIE_CAPTURE, UpdateData.lcdAutoOff, ref nResult);
            UpdateData.inverted = ReadPropIndex(0xD319, VARENUM.VT_UI1, GlobelDefine.UPDOWNSENSOR, UpdateData.inverted, ref nResult);
            UpdateData.language = ReadPropIndex(0xD34F, VARENUM.VT_UI2, GlobelDefine.MENULANGUAGE, UpdateData.language, ref nResult);
            UpdateData.imageReviewStatus = ReadPropIndex(0xD34A, VARENUM.VT_UI1, GlobelDefine.IMAGEREVIEWSTATUS, UpdateData.imageReviewStatus, ref nResult);
            UpdateData.monitorBrightness = ReadPropIndex(0xD34B, VARENUM.VT_UI1, GlobelDefine.MONITORBRIGHTNESS, UpdateData.monitorBrightness, ref nResult);
            UpdateData.monitor = ReadPropIndex(0xD34C, VARENUM.VT_UI1, GlobelDefine.MONITOR, UpdateData.monitor, ref nResult);
            UpdateData.remoteControllerStatus = ReadPropIndex(0xD344, VARENUM.VT_UI1, GlobelDefine.REMOTECONTROLLERSTATUS, UpdateData.remoteControllerStatus, ref nResult);
            UpdateData.remoteControlFunctionButton = ReadPropIndex(0xD34E, VARENUM.VT_UI1, GlobelDefine.REMOTECONTROLFUNCTIONBUTTON, UpdateData.remoteControlFunctionButton, ref nResult);
            UpdateData.pictureTrans = ReadPropIndex(0xD350, VARENUM.VT_UI2, GlobelDefine.AUTOUPLOADIMAGETYPE, UpdateData.pictureTrans, ref nResult);
            UpdateData.BluetoohComIndex = ReadPropIndex(0xD346, VARENUM.VT_UI1, GlobelDefine.ENABLE_BT_IN_POWEROFF, UpdateData.BluetoohComIndex, ref nResult);

            return nResult;
        }

        // Read WiFi data (the properties SendUpdateWiFiData sends, as ConnectSetting shows them)
        public int ReadWiFiData(KeyMissionUtility.Model.BodyModel UpdateData)
        {
            int nResult = 0;
            int index;

            UpdateData.SSID = ReadPropString(0xD338, UpdateData.SSID, ref nResult);
            index = ReadPropIndex(0xD339, VARENUM.VT_UI1, GlobelDefine.WLAN_SECURITY_METHOD, -1, ref nResult);
            if (index >= 0)
            {
                UpdateData.SecrtMthd = GlobelDefine.WLAN_SECURITY_METHOD[index];
            }
            index = ReadPropIndex(0xD341, VARENUM.VT_UI2, GlobelDefine.WLAN_CHANNEL, -1, ref nResult);
            if (index >= 0)
            {
                UpdateData.Channel = GlobelDefine.WLAN_CHANNEL[index];
            }
            UpdateData.SubnetMask = ReadPropString(0xD343, UpdateData.SubnetMask, ref nResult);
            UpdateData.DhcpServer = ReadPropString(0xD342, UpdateData.DhcpServer, ref nResult);
            UpdateData.Password = ReadPropString(0xD340, UpdateData.Password, ref nResult);

            return nResult;
        }

        // Read date time (yyyyMMddTHHmmss, as SendUpdateDateTimeData sends it)
        public int ReadDateTimeData(ref string DateTime)
        {
            int nResult = 0;

            DateTime = ReadPropString(0x5011, DateTime, ref nResult);
            return nResult;
        }

        // Get Languge name
        public string GetLanguageName(int LangugeNum)
        {
            string LanguageName = string.Empty;
            // Numbers 0 to 10 map to the language resource strings in order. GetLanguageIndex
            // below is the inverse and must keep the same order.
            switch (LangugeNum)
            {
                case (int)GlobelDefine.LanguageType.JP:
                    LanguageName = KeyMissionUtility.Properties.Resources.I_4877.ToString();
                    break;

                case (int)GlobelDefine.LanguageType.EN:
                    LanguageName = KeyMissionUtility.Properties.Resources.I_4878.ToString();
                    break;

                case (int)GlobelDefine.LanguageType.DE:
                    LanguageName = KeyMissionUtility.Properties.Resources.I_4879.ToString();
                    break;

                case (int)GlobelDefine.LanguageType.FR:
                    LanguageName = KeyMissionUtility.Properties.Resources.I_4880.ToString();
                    break;

                case (int)GlobelDefine.LanguageType.ES:
                    LanguageName = KeyMissionUtility.Properties.Resources.I_4881.ToString();
                    break;

                case (int)GlobelDefine.LanguageType.TC:
                    LanguageName = KeyMissionUtility.Properties.Resources.I_4882.ToString();
                    break;

                case (int)GlobelDefine.LanguageType.SC:
                    LanguageName = KeyMissionUtility.Properties.Resources.I_4883.ToString();
                    break;

                case (int)GlobelDefine.LanguageType.NL:
                    LanguageName = KeyMissionUtility.Properties.Resources.I_4884.ToString();
                    break;

                case (int)GlobelDefine.LanguageType.IT:
                    LanguageName = KeyMissionUtility.Properties.Resources.I_4885.ToString();
                    break;

                case (int)GlobelDefine.LanguageType.KR:
                    LanguageName = KeyMissionUtility.Properties.Resources.I_4886.ToString();
                    break;

                case (int)GlobelDefine.LanguageType.RU:
                    LanguageName = KeyMissionUtility.Properties.Resources.I_4887.ToString();
                    break;

                // An unknown number gives an empty string, not an exception.
                default:
                    LanguageName = string.Empty;
                    break;

            }
            return LanguageName;
        }

        // Get Movie Loop time setting
        public string GetMovieLoopTimeName(int Value)
        {
            string timeName = string.Empty;
            // The cases are loop-recording values (50, 100, 300, 600), not list positions.
            // GetMovieLoopTimeValue returns the same values for the same labels.
            switch (Value)
            {
                case (int)GlobelDefine.MovieLoopTimeType.Min_005:
                    timeName = KeyMissionUtility.Properties.Resources.I_4944.ToString();
                    break;

                case (int)GlobelDefine.MovieLoopTimeType.Min_010:
                    timeName = KeyMissionUtility.Properties.Resources.I_4945.ToString();
                    break;

                case (int)GlobelDefine.MovieLoopTimeType.Min_030:
                    timeName = KeyMissionUtility.Properties.Resources.I_4946.ToString();
                    break;

                case (int)GlobelDefine.MovieLoopTimeType.Min_060:
                    timeName = KeyMissionUtility.Properties.Resources.I_4947.ToString();
                    break;

                default:
                    timeName = string.Empty;
                    break;
            }
            return timeName;
        }

        // Get reso name by the type:  type 0 : normal, type 1: timelaps, type 2 : HFR, type 3 : custom HFR
        public string GetResoName(int Value, int type)
        {
            // Types 0 and 1 share the labels for 90 and 80 but use different labels for 40, 20 and
            // 10. Types 2 and 3 share the labels for 50 and 30. Any type other than 0 to 3, or any
            // unlisted value, gives an empty string.
            string resoName = string.Empty;
            if (type == 0)
            {
                switch (Value)
                {
                    case (int)GlobelDefine.MovieResoType360.R2160:
                        resoName = KeyMissionUtility.Properties.Resources.I_4826.ToString();
                        break;

                    case (int)GlobelDefine.MovieResoType360.R1920:
                        resoName = KeyMissionUtility.Properties.Resources.I_4827.ToString();
                        break;

                    case (int)GlobelDefine.MovieResoType360.R0960:
                        resoName = KeyMissionUtility.Properties.Resources.I_4828.ToString();
                        break;

                    case (int)GlobelDefine.MovieResoType360.R0640:
                        resoName = KeyMissionUtility.Properties.Resources.I_5098.ToString();
                        break;

                    case (int)GlobelDefine.MovieResoType360.R0320:
                        resoName = KeyMissionUtility.Properties.Resources.I_5099.ToString();
                        break;

                    default:
                        resoName = string.Empty;
                        break;
                }
            }
            else if (type == 1)
            {
                switch (Value)
                {
                    case (int)GlobelDefine.MovieResoType360.R2160:
                        resoName = KeyMissionUtility.Properties.Resources.I_4826.ToString();
                        break;

                    case (int)GlobelDefine.MovieResoType360.R1920:
                        resoName = KeyMissionUtility.Properties.Resources.I_4827.ToString();
                        break;

                    case (int)GlobelDefine.MovieResoType360.R0960:
                        resoName = KeyMissionUtility.Properties.Resources.I_4829.ToString();
                        break;

                    case (int)GlobelDefine.MovieResoType360.R0640:
                        resoName = KeyMissionUtility.Properties.Resources.I_5100.ToString();
                        break;

                    case (int)GlobelDefine.MovieResoType360.R0320:
                        resoName = KeyMissionUtility.Properties.Resources.I_5101.ToString();
                        break;

                    default:
                        resoName = string.Empty;
                        break;
                }
            }
            else if (type == 2)
            {
                switch (Value)
                {
                    // The HFR tables use a different set of values from types 0 and 1 (100, 70,
                    // 60, 50, 30).
                    case (int)GlobelDefine.MovieResoType170.R2160:
                        resoName = KeyMissionUtility.Properties.Resources.I_4975.ToString();
                        break;

                    case (int)GlobelDefine.MovieResoType170.R1080_30:
                        resoName = KeyMissionUtility.Properties.Resources.I_4976.ToString();
                        break;

                    case (int)GlobelDefine.MovieResoType170.R1080_60:
                        resoName = KeyMissionUtility.Properties.Resources.I_4977.ToString();
                        break;

                    case (int)GlobelDefine.MovieResoType170.RHS1080:
                        resoName = KeyMissionUtility.Properties.Resources.I_5135.ToString();
                        break;

                    case (int)GlobelDefine.MovieResoType170.RHS720:
                        resoName = KeyMissionUtility.Properties.Resources.I_5136.ToString();
                        break;

                    default:
                        resoName = string.Empty;
                        break;
                }
            }
            else if (type == 3)
            {
                switch (Value)
                {
                    case (int)GlobelDefine.MovieResoType170.R2160:
                        resoName = KeyMissionUtility.Properties.Resources.I_4980.ToString();
                        break;

                    case (int)GlobelDefine.MovieResoType170.R1080_30:
                        resoName = KeyMissionUtility.Properties.Resources.I_4981.ToString();
                        break;

                    case (int)GlobelDefine.MovieResoType170.R1080_60:
                        resoName = KeyMissionUtility.Properties.Resources.I_4982.ToString();
                        break;

                    case (int)GlobelDefine.MovieResoType170.RHS1080:
                        resoName = KeyMissionUtility.Properties.Resources.I_5135.ToString();
                        break;

                    case (int)GlobelDefine.MovieResoType170.RHS720:
                        resoName = KeyMissionUtility.Properties.Resources.I_5136.ToString();
                        break;

                    default:
                        resoName = string.Empty;
                        break;
                }
            }

            return resoName;
        }

        // Get languge index by name
        public int GetLanguageIndex(string LangugeName)
        {
            // The result stays -1 when no resource string matches, so callers must treat -1 as
            // "not found". The match is exact and case-sensitive against the current resource
            // text. Labels saved under another UI culture will not match.
            int LanguageNum = -1;

            // The first match wins. If two resource strings had the same text, the lower number
            // would always be returned.
            if (KeyMissionUtility.Properties.Resources.I_4877.ToString() == LangugeName)
                LanguageNum = (int)GlobelDefine.LanguageType.JP;
            else if (KeyMissionUtility.Properties.Resources.I_4878.ToString() == LangugeName)
                LanguageNum = (int)GlobelDefine.LanguageType.EN;
            else if (KeyMissionUtility.Properties.Resources.I_4879.ToString() == LangugeName)
                LanguageNum = (int)GlobelDefine.LanguageType.DE;
            else if (KeyMissionUtility.Properties.Resources.I_4880.ToString() == LangugeName)
                LanguageNum = (int)GlobelDefine.LanguageType.FR;
            else if (KeyMissionUtility.Properties.Resources.I_4881.ToString() == LangugeName)
                LanguageNum = (int)GlobelDefine.LanguageType.ES;
            else if (KeyMissionUtility.Properties.Resources.I_4882.ToString() == LangugeName)
                LanguageNum = (int)GlobelDefine.LanguageType.TC;
            else if (KeyMissionUtility.Properties.Resources.I_4883.ToString() == LangugeName)
                LanguageNum = (int)GlobelDefine.LanguageType.SC;
            else if (KeyMissionUtility.Properties.Resources.I_4884.ToString() == LangugeName)
                LanguageNum = (int)GlobelDefine.LanguageType.NL;
            else if (KeyMissionUtility.Properties.Resources.I_4885.ToString() == LangugeName)
                LanguageNum = (int)GlobelDefine.LanguageType.IT;
            else if (KeyMissionUtility.Properties.Resources.I_4886.ToString() == LangugeName)
                LanguageNum = (int)GlobelDefine.LanguageType.KR;
            else if (KeyMissionUtility.Properties.Resources.I_4887.ToString() == LangugeName)
                LanguageNum = (int)GlobelDefine.LanguageType.RU;

            return LanguageNum;
        }

        // Get Movie Loop time setting value
        public int GetMovieLoopTimeValue(string ItemName)
        {
            // The result is the loop value (50, 100, 300 or 600), not a list position. It is -1
            // when the label does not match.
            int TimeNum = -1;

            if (KeyMissionUtility.Properties.Resources.I_4944.ToString() == ItemName)
            {
                TimeNum = (int)GlobelDefine.MovieLoopTimeType.Min_005;
            }
            else if (KeyMissionUtility.Properties.Resources.I_4945.ToString() == ItemName)
            {
                TimeNum = (int)GlobelDefine.MovieLoopTimeType.Min_010;
            }
            else if (KeyMissionUtility.Properties.Resources.I_4946.ToString() == ItemName)
            {
                TimeNum = (int)GlobelDefine.MovieLoopTimeType.Min_030;
            }
            else if (KeyMissionUtility.Properties.Resources.I_4947.ToString() == ItemName)
            {
                TimeNum = (int)GlobelDefine.MovieLoopTimeType.Min_060;
            }
            return TimeNum;
        }
    }
}

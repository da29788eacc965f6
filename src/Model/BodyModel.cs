using System;

namespace KeyMissionUtility.Model
{
    public class BodyModel
    {
        public int SynchronousIndex { get; set; }
        public int OprtnSoundIndex { get; set; }
        public int AutoPowerOffIndex { get; set; }
        public int LEDBrightnessIndex { get; set; }
        public int PCConnectChargeIndex { get; set; }
        public int SmartPhoneFromIndex { get; set; }
        public string Datedata { get; set; }
        public int DisplayDateFormat { get; set; }
        public int PictureSendIndex { get; set; }
        public int PowerOffCmmIndex { get; set; }
        public string SSID { get; set; }
        public uint SecrtMthd { get; set; }
        public uint Channel { get; set; }
        public string SubnetMask { get; set; }
        public string DhcpServer { get; set; }
        public string Password { get; set; }

        public int slow { get; set; }
        public int inverted { get; set; }
        public int language { get; set; }

        public int btnControl { get; set; }
        public int lcdAutoOff { get; set; }
        public int imageReviewStatus { get; set; }
        public int monitorBrightness { get; set; }
        public int monitor { get; set; }
        public int userCommentStatus { get; set; }
        public int copyrightInfoStatus { get; set; }

        public int remoteControllerStatus { get; set; }
        public int remoteControlFunctionButton { get; set; }
        public int pictureTrans { get; set; }
        public string photographer { get; set; }
        public string copyrightOwner { get; set; }
        public int BluetoohComIndex { get; set; }

        /// <summary>
        /// Every int starts at 0 except lcdAutoOff, and every string starts as String.Empty rather
        /// than null. A new instance can therefore be compared or copied without null checks on its
        /// strings.
        /// </summary>
        public BodyModel()
        {
            this.SynchronousIndex = 0;
            this.OprtnSoundIndex = 0;
            this.AutoPowerOffIndex = 0;
            this.LEDBrightnessIndex = 0;
            this.PCConnectChargeIndex = 0;
            this.SmartPhoneFromIndex = 0;

            this.Datedata = String.Empty;
            this.DisplayDateFormat = 0;

            this.slow = 0;
            this.inverted = 0;
            this.language = 0;

            this.imageReviewStatus = 0;
            this.monitorBrightness = 0;
            this.monitor = 0;
            this.userCommentStatus = 0;
            this.copyrightInfoStatus= 0;

            this.remoteControllerStatus = 0;
            this.remoteControlFunctionButton = 0;
            this.pictureTrans = 0;
            this.btnControl = 0;
            // lcdAutoOff is the only non-zero default. Diff of a fresh instance against one whose
            // lcdAutoOff is 0 returns 0x10000000.
            this.lcdAutoOff = 2;
            this.BluetoohComIndex = 0;
            this.photographer = String.Empty;
            this.copyrightOwner = String.Empty;

            this.PictureSendIndex = 0;
            this.PowerOffCmmIndex = 0;
            this.SSID = String.Empty;
            this.SecrtMthd = 0;
            this.Channel = 0;
            this.SubnetMask = String.Empty;
            this.DhcpServer = String.Empty;
            this.Password = String.Empty;

        }
        #region 操作用関数
        /// <summary>
        /// 設定値情報クローン
        /// </summary>
        /// <returns></returns>
        public BodyModel Clone()
        {
            // MemberwiseClone copies every backing field. They are all ints, uints or immutable
            // strings, so editing the copy never changes the source, and Diff can compare the two
            // afterwards.
            return (BodyModel)base.MemberwiseClone();
        }

        /// <summary>
        /// 設定変更確認処理
        /// PCから設定変更しているかを判定します。
        /// </summary>
        /// <param name="BodyData">設定値</param>
        /// <returns>0:変更なし　0以外:変更あり</returns>
        public int Diff(BodyModel BodyData)
        {
            // Each differing field ORs in its own bit and no two fields share a bit, so the result
            // reads as a set. For example, if only language and monitor differ, ret = 0x4000 |
            // 0x200000 = 0x204000.
            int ret = 0;

            // BodyData is dereferenced without a check, so a null argument throws
            // NullReferenceException here.
            if (this.SynchronousIndex != BodyData.SynchronousIndex)
            {
                ret |= 0x00000001;
            }
            // Bit 0x2 is skipped. The free bits below the highest one are 0x2, 0x80, 0x400, 0x800
            // and 0x8000 through 0x40000.
            if (this.OprtnSoundIndex != BodyData.OprtnSoundIndex)
            {
                ret |= 0x00000004;
            }
            if (this.AutoPowerOffIndex != BodyData.AutoPowerOffIndex)
            {
                ret |= 0x00000008;
            }
            if (this.LEDBrightnessIndex != BodyData.LEDBrightnessIndex)
            {
                ret |= 0x00000010;
            }
            if (this.PCConnectChargeIndex != BodyData.PCConnectChargeIndex)
            {
                ret |= 0x00000020;
            }
            if (this.SmartPhoneFromIndex != BodyData.SmartPhoneFromIndex)
            {
                ret |= 0x00000040;
            }
            if (this.slow != BodyData.slow)
            {
                ret |= 0x00001000;
            }
            if (this.inverted != BodyData.inverted)
            {
                ret |= 0x00002000;
            }
            if (this.language != BodyData.language)
            {
                ret |= 0x00004000;
            }
            if (this.imageReviewStatus != BodyData.imageReviewStatus)
            {
                ret |= 0x00080000;
            }
            if (this.monitorBrightness != BodyData.monitorBrightness)
            {
                ret |= 0x00100000;
            }
            if (this.monitor != BodyData.monitor)
            {
                ret |= 0x00200000;
            }
            if (this.remoteControllerStatus != BodyData.remoteControllerStatus)
            {
                ret |= 0x00400000;
            }
            if (this.remoteControlFunctionButton != BodyData.remoteControlFunctionButton)
            {
                ret |= 0x00800000;
            }
            if (this.pictureTrans != BodyData.pictureTrans)
            {
                ret |= 0x01000000;
            }
            if (this.btnControl != BodyData.btnControl)
            {
                ret |= 0x08000000;
            }
            if (this.lcdAutoOff != BodyData.lcdAutoOff)
            {
                ret |= 0x10000000;
            }

            // The checks are not in bit order: this bit sits between pictureTrans (0x1000000) and
            // DisplayDateFormat (0x4000000). A new field's bit must be checked against the whole
            // list.
            if(this.BluetoohComIndex != BodyData.BluetoohComIndex)
            {
                ret |= 0x02000000;
            }

            if (PictureSendIndex != BodyData.PictureSendIndex)
            {
                ret |= 0x00000100;
            }
            if (PowerOffCmmIndex != BodyData.PowerOffCmmIndex)
            {
                ret |= 0x00000200;
            }
            if (this.DisplayDateFormat != BodyData.DisplayDateFormat)
            {
                ret |= 0x04000000;
            }

            return ret;
        }
        #endregion
    }

}

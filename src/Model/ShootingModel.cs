/*
 * Holds the shooting settings as integer indexes plus a 360 flag. Clone copies them, and Diff
 * reports which of the fourteen integer settings differ from another instance as one bit each in
 * an int.
 */
namespace KeyMissionUtility.Model
{
    public class ShootingModel
    {
        public int MovieModeIndex { get; set; }
        public int SuperLapseIndex { get; set; }
        public int LoopTime { get; set; }
        public int TimeLapsIndex { get; set; }
        public int ResolutionIndex { get; set; }
        public int TVStandardIndex { get; set; }
        public int NoiseReduceIndex { get; set; }
        public int PixelSizeIndex { get; set; }
        public int SelfTimer { get; set; }
        public int AELIndex { get; set; }
        public int ElectronicVR { get; set; }
        public int StillCaptureMode { get; set; }
        public int MovieWithImageTimer { get; set; }
        public int SlowInsert { get; set; }

        /// <summary>
        /// flg360 defaults to true and is not compared by Diff, so changing it alone gives a Diff
        /// of 0.
        /// </summary>
        public bool flg360 { get; set; }

        /// <summary>
        /// SelfTimer, AELIndex and SlowInsert default to 1; every other int defaults to 0.
        /// </summary>
        public ShootingModel()
        {
            this.MovieModeIndex = 0;
            this.SuperLapseIndex = 0;
            this.LoopTime = 0;
            this.TimeLapsIndex = 0;
            this.ResolutionIndex = 0;
            this.TVStandardIndex = 0;
            this.NoiseReduceIndex = 0;
            this.PixelSizeIndex = 0;
            this.SelfTimer = 1;

            this.AELIndex = 1;
            this.ElectronicVR = 0;
            this.StillCaptureMode = 0;
            this.MovieWithImageTimer = 0;
            this.SlowInsert = 1;

            this.flg360 = true;
        }
        #region 操作用関数
        /// <summary>
        /// 設定値情報クローン
        /// </summary>
        /// <returns></returns>
        public ShootingModel Clone()
        {
            // Every field is a value type, so the copy is fully independent of the source.
            return (ShootingModel)base.MemberwiseClone();
        }

        /// <summary>
        /// 設定変更確認処理
        /// PCから設定変更しているかを判定します。
        /// </summary>
        /// <param name="ShootData">設定値</param>
        /// <returns>0:変更なし　0以外:変更あり</returns>
        public int Diff(ShootingModel ShootData)
        {
            // Each of the fourteen compared fields owns one bit from 0x1 to 0x2000, with none left
            // unused. If every compared field differs, the result is 0x3FFF. If only SelfTimer and
            // ElectronicVR differ, it is 0x1000 | 0x100 = 0x1100.
            int ret = 0;

            if (this.MovieModeIndex != ShootData.MovieModeIndex)
            {
                ret |= 0x00000001;
            }
            if (this.SuperLapseIndex != ShootData.SuperLapseIndex)
            {
                ret |= 0x00000002;
            }
            if (this.LoopTime != ShootData.LoopTime)
            {
                ret |= 0x00000004;
            }
            if (this.TimeLapsIndex != ShootData.TimeLapsIndex)
            {
                ret |= 0x00000008;
            }
            if (this.ResolutionIndex != ShootData.ResolutionIndex)
            {
                ret |= 0x00000010;
            }
            if (this.TVStandardIndex != ShootData.TVStandardIndex)
            {
                ret |= 0x00000020;
            }
            if (this.NoiseReduceIndex != ShootData.NoiseReduceIndex)
            {
                ret |= 0x00000040;
            }
            if (this.PixelSizeIndex != ShootData.PixelSizeIndex)
            {
                ret |= 0x00000080;
            }
            if (this.SelfTimer != ShootData.SelfTimer)
            {
                ret |= 0x00001000;
            }
            if (this.AELIndex != ShootData.AELIndex)
            {
                ret |= 0x00002000;
            }
            // ElectronicVR through SlowInsert take bits 0x100 to 0x800, which come after
            // SelfTimer's and AELIndex's higher bits in the order of the code.
            if (this.ElectronicVR != ShootData.ElectronicVR)
            {
                ret |= 0x00000100;
            }
            if (this.StillCaptureMode != ShootData.StillCaptureMode)
            {
                ret |= 0x00000200;
            }
            if (this.MovieWithImageTimer != ShootData.MovieWithImageTimer)
            {
                ret |= 0x00000400;
            }
            if (this.SlowInsert != ShootData.SlowInsert)
            {
                ret |= 0x00000800;
            }

            return ret;
        }
        #endregion
    }
}

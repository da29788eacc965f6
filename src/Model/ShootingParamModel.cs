/*
 * Holds five shooting parameters as ints. Clone returns an independent copy, since every field is
 * a value type, and Diff marks each differing parameter with its own bit.
 */
namespace KeyMissionUtility.Model
{
    public class ShootingParamModel
    {
        public int ActDLightIndex { get; set; }
        public int WhiteBalance { get; set; }
        public int ColorIndex { get; set; }
        public int ExpsCmpnstnIndex { get; set; }
        public int WaterMode { get; set; }

        public  ShootingParamModel()
        {
            this.ActDLightIndex = 0;
            this.WhiteBalance = 0;
            this.ColorIndex = 0;
            this.ExpsCmpnstnIndex = 0;
            this.WaterMode = 0;
        }
        #region 操作用関数
        /// <summary>
        /// 設定値情報クローン
        /// </summary>
        /// <returns></returns>
        public ShootingParamModel Clone()
        {
            return (ShootingParamModel)base.MemberwiseClone();
        }

        /// <summary>
        /// 設定変更確認処理
        /// PCから設定変更しているかを判定します。
        /// </summary>
        /// <param name="ShootParamData">設定値</param>
        /// <returns>0:変更なし　0以外:変更あり</returns>
        public int Diff(ShootingParamModel ShootParamData)
        {
            // Bits run 0x1 to 0x10 in declaration order and all five fields are compared. A
            // difference in WhiteBalance and WaterMode alone gives 0x2 | 0x10 = 0x12, and the
            // largest possible result is 0x1F.
            int ret = 0;

            if (ActDLightIndex != ShootParamData.ActDLightIndex)
            {
                ret |= 0x00000001;
            }
            if (WhiteBalance != ShootParamData.WhiteBalance)
            {
                ret |= 0x00000002;
            }
            if (ColorIndex != ShootParamData.ColorIndex)
            {
                ret |= 0x00000004;
            }
            if (ExpsCmpnstnIndex != ShootParamData.ExpsCmpnstnIndex)
            {
                ret |= 0x00000008;
            }
            if (WaterMode != ShootParamData.WaterMode)
            {
                ret |= 0x00000010;
            }

            return ret;
        }
        #endregion
    }
}

/*
 * Fills the Exif list box with one labelled line per metadata field for a still image or a movie,
 * and drives the movie's play position from the timer, the slider, the play, pause and step
 * buttons, the highlight buttons and the speed buttons. The handlers share lPos (the position in
 * slider units, milliseconds), IsMoviePlay, IsPlayBeforeClick and TimerSlidValue. Every pause
 * follows one order: WrapPlayPause returns the position, then MediaElementStop runs. Every start
 * follows the matching order: WrapPlayStart, then MediaElementStart at the same position. The
 * timer handlers run off the UI thread and go through the Dispatcher before they touch any
 * control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.ExceptionServices;
using System.IO;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// Interaction logic for MainWindowView.xaml
    /// </summary>
    public partial class MainWindowView : Window
    {
        #region　[EXIFデータセットメソッド]-------------------------------

        /// <summary>
        /// Exifデータの取得、セット
        /// </summary>
        /// <param name="str"></param>
        private void ExifDataSet(string str)
        {
            // Rows are appended to whatever lbExifInfo already holds. Each field adds exactly one
            // row, with a value or with just its label, so the list has a fixed order of nineteen
            // rows. ExifDataSetMovie adds the same nineteen rows in the same order.
            EXIFMetaData exifData = new EXIFMetaData();
            EXIFMetaData.MetadataJpeg exif = exifData.GetEXIFMetaDataJpeg(str);

            //静止画ファイル名
            if (str != string.Empty)
            {
                // TrimEnd('\0') removes trailing NUL characters, which can remain from
                // fixed-length metadata strings. The same trim follows most rows below.
                lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5192 + ":" + Path.GetFileName(str)).TrimEnd('\0'));
            }
            else
            {
                lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.M_839 + ":"));
            }

            //撮影機器メーカー
            if (exif.ncMake != null) { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5054 + ":" + exif.ncMake.Trim()).TrimEnd('\0')); }
            else{lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5054) + ":");}

            //デジタル画像データ作成日時
            if (exif.ncDateTimeDigitized != null){lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5103  + ":" + exif.ncDateTimeDigitized.Trim()).TrimEnd('\0'));}
            else{lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5103 + ":"));}
            
            //撮影日時
            if (exif.ncDateTime != null){lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5057+ ":" + exif.ncDateTime.Trim()).TrimEnd('\0'));}
            else{lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5057  + ":"));}
            
            //解像度
            if (exif.HasniImageDimension){lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4959 + ":" + exif.niImageDimensionWidth.ToString().Trim() + " x " + exif.niImageDimensionHeight.ToString().Trim()).TrimEnd('\0'));}
            else{lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4959 + ":"));}

            //画像データ
            if (exif.ncDateTimeOriginal != null) { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5104 + ":" + exif.ncDateTimeOriginal.Trim()).TrimEnd('\0')); }
            else { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5104 + ":")); }
   
            //機種情報
            if (exif.ncModel != null) { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5055 + ":" + exif.ncModel.Trim()).TrimEnd('\0')); }
            else { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5055 + ":")); }
            
            //焦点距離
            if (exif.HasnrFocalLength)
            {
                // A zero denominator would make the float division give infinity or NaN, so that
                // case is shown as 0.0mm instead.
                if (exif.nrFocalLength.denominator != 0)
                {
                    // Worked example: 240/10 gives 24.0, which is shown as "24.0mm". The {0:f1}
                    // format uses the current culture, so the decimal separator can be a comma.
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5105 + ":" + string.Format ("{0:f1}",(float)exif.nrFocalLength.numerator / (float)exif.nrFocalLength.denominator)+ "mm").TrimEnd('\0'));
                }
                else
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5105 + ":0.0mm"));
                }                
            }
            else { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5105 + ":")); }

            //手ブレ補正の有無
            if (exif.HasnbImageStabilization)
            {
                // Only the value 1 selects the first resource text. Any other value present in the
                // data selects the second.
                if(exif.nbImageStabilization == 1)
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5111 + ":" + KeyMissionUtility.Properties.Resources.I_4910).TrimEnd('\0'));
                }
                else
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5111 + ":" + KeyMissionUtility.Properties.Resources.I_4911).TrimEnd('\0'));
                }               
            }
            else { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5111 + ":")); }
            
            //絞り値
            if (exif.HasnrFNumber)
            {
                if(exif.nrFNumber.denominator != 0)
                {
                    // Worked example: 28/10 gives 2.8, which is shown as "F2.8". A zero
                    // denominator is handled just below and shows "F0.0".
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5059 + ":F" +string.Format ("{0:f1}",(float)exif.nrFNumber.numerator/(float)exif.nrFNumber.denominator)).TrimEnd('\0'));
                }
                else
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5059 + ":F0.0"));
                }
            }
            else { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5059 + ":")); }
            
            //露光時間
            if (exif.HasnrExposureTime)
            {
                // A zero numerator is excluded along with a zero denominator, because the branch
                // below divides the denominator by the numerator. In that case the row gets only
                // its label.
                if (exif.nrExposureTime.denominator != 0 && exif.nrExposureTime.numerator != 0)
                {
                    // The comparison divides the numerator by the denominator. With integer
                    // fields, 1/250 gives 0, so the shorter-than-a-second branch is taken.
                    if (exif.nrExposureTime.numerator / exif.nrExposureTime.denominator < 1)
                    {
                        // Worked example: 1/250 gives "1/" plus 250/1, that is "1/250". For
                        // 10/4000 the text is "1/400".
                        lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5058 + ":1/" + (exif.nrExposureTime.denominator/exif.nrExposureTime.numerator)).TrimEnd('\0'));
                    }
                    else
                    {
                        // Worked example: 2/1 gives "2". With integer fields, 5/2 gives "2",
                        // because the fraction is dropped.
                        lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5058 + ":" + (exif.nrExposureTime.numerator / exif.nrExposureTime.denominator)).TrimEnd('\0'));
                    }
                }
                else
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5058 + ":"));
                }                
            }
            else { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5058 + ":")); }
            
            //シーンタイプ
            if (exif.HasniSceneCaptureType)
            {
                // Only the values 1, 2 and 3 have a text. Any other value leaves the row with just
                // its label.
                if(exif.niSceneCaptureType == 1)
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5112 + ":" + KeyMissionUtility.Properties.Resources.I_5212).TrimEnd('\0'));
                }
                else if (exif.niSceneCaptureType == 2)
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5112 + ":" + KeyMissionUtility.Properties.Resources.I_5213).TrimEnd('\0'));
                }
                else if (exif.niSceneCaptureType == 3)
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5112 + ":" + KeyMissionUtility.Properties.Resources.I_5214).TrimEnd('\0'));
                }
                else
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5112 + ":"));
                }
            }
            else { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5112 + ":")); }

            //露光補正
            if (exif.HasnsExposureBiasValue)
            {
                if (exif.nsExposureBiasValue.denominator != 0)
                {
                    // The sign is tested on the float quotient, so a positive value gets an
                    // explicit "+". Worked example: 7/10 gives "+0.7", and -7/10 gives "-0.7" from
                    // the format itself.
                    if ((float)exif.nsExposureBiasValue.numerator / (float)exif.nsExposureBiasValue.denominator > 0)
                    {
                        lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4963 + ":+" + string.Format ("{0:f1}",(float)exif.nsExposureBiasValue.numerator / (float)exif.nsExposureBiasValue.denominator)).TrimEnd('\0'));
                    }
                    else if ((float)exif.nsExposureBiasValue.numerator / (float)exif.nsExposureBiasValue.denominator < 0)
                    {
                        lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4963 + ":" + string.Format("{0:f1}",(float)exif.nsExposureBiasValue.numerator / (float)exif.nsExposureBiasValue.denominator)).TrimEnd('\0'));
                    }
                    else
                    {
                        // An exact zero is written as "0" with no decimal, unlike the other two
                        // branches.
                        lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4963 + ":0"));
                    }
                }
                else
                {
                    // A zero denominator is shown as "0", the same as a zero bias, rather than as
                    // an empty value.
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4963 + ":0"));
                }
            }
            else { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4963 + ":")); }

            //輝度センサー
            if (exif.HasniMeteringMode)
            {
                // Only the value 5 selects the first text. Any other value present in the data
                // selects the second.
                if(exif.niMeteringMode == 5)
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5113 + ":" + KeyMissionUtility.Properties.Resources.I_5194).TrimEnd('\0'));
                }
                else
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5113 + ":" + KeyMissionUtility.Properties.Resources.I_4616).TrimEnd('\0')); 
                }
            }
            else { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5113 + ":")); }
            
            //感度
            if (exif.HasniISOSpeedRatings) { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5061 + ":" + exif.niISOSpeedRatings.ToString().Trim()).TrimEnd('\0')); }
            else { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5061 + ":")); }
            
            //ホワイトバランス
            if (exif.ncWhiteBalance != null)
            {
                // The comparisons are exact and case-sensitive after Trim. The three AUTO
                // spellings share one text, and the four fluorescent spellings further down share
                // another.
                if (exif.ncWhiteBalance.Trim() == "AUTO" || exif.ncWhiteBalance.Trim() == "AUTO1" || exif.ncWhiteBalance.Trim() == "AUTO2")
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4961 + ":" + KeyMissionUtility.Properties.Resources.I_4875).TrimEnd('\0'));
                }
                else if (exif.ncWhiteBalance.Trim() == "SUNNY")
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4961 + ":" + KeyMissionUtility.Properties.Resources.I_4964).TrimEnd('\0'));
                }
                else if (exif.ncWhiteBalance.Trim() == "INCANDESCENT")
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4961 + ":" + KeyMissionUtility.Properties.Resources.I_4965).TrimEnd('\0'));
                }
                else if (exif.ncWhiteBalance.Trim() == "CLOUDY")
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4961 + ":" + KeyMissionUtility.Properties.Resources.I_4967).TrimEnd('\0'));
                }
                else if (exif.ncWhiteBalance.Trim() == "FLUORESCENT" || exif.ncWhiteBalance.Trim() == "COOL WHT FL" || exif.ncWhiteBalance.Trim() == "DAY WHITE FL" || exif.ncWhiteBalance.Trim() == "DAYLIGHT FL")
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4961 + ":" + KeyMissionUtility.Properties.Resources.I_4966).TrimEnd('\0'));
                }
                else
                {
                    // Any other non-null value falls back to this one resource text. The row is
                    // therefore never left empty once a value is present.
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4961 + ":" + KeyMissionUtility.Properties.Resources.I_5193).TrimEnd('\0'));
                }
            }
            else { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4961 + ":")); }

            //緯度
            if (exif.HasnrGPSLatitude)
            {
                // All three parts, degrees, minutes and seconds, need a non-zero denominator. If
                // any of them is zero, the row gets only its label.
                if (exif.nrGPSLatitude1.denominator != 0 && exif.nrGPSLatitude2.denominator != 0 && exif.nrGPSLatitude3.denominator != 0)
                {
                    // Only the exact reference "N" selects the first prefix. Anything else,
                    // including null, selects the other prefix.
                    if (exif.ncGPSLatitudeRef == "N")
                    {
                        // Degrees and minutes are quotients of the numbers as stored, while
                        // seconds are a float with one decimal. Worked example: 35/1, 40/1 and
                        // 1234/100 give 35°40′12.3".
                        lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4892 + ":" + KeyMissionUtility.Properties.Resources.I_5185 + (exif.nrGPSLatitude1.numerator / exif.nrGPSLatitude1.denominator).ToString() + "°" + (exif.nrGPSLatitude2.numerator / exif.nrGPSLatitude2.denominator).ToString() + "′" + string.Format ("{0:f1}",(float)exif.nrGPSLatitude3.numerator / (float)exif.nrGPSLatitude3.denominator) + "\"").TrimEnd('\0'));
                    }
                    else
                    {
                        lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4892 + ":" + KeyMissionUtility.Properties.Resources.I_5186 + (exif.nrGPSLatitude1.numerator / exif.nrGPSLatitude1.denominator).ToString() + "°" + (exif.nrGPSLatitude2.numerator / exif.nrGPSLatitude2.denominator).ToString() + "′" + string.Format("{0:f1}", (float)exif.nrGPSLatitude3.numerator / (float)exif.nrGPSLatitude3.denominator) + "\"").TrimEnd('\0'));
                    }
                }
                else
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4892 + ":"));
                }   
            }
            else{ lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4892 + ":")); }
            
            //経度
            if (exif.HasnrGPSLongitude)
            {
                // This uses the same three-part check as the latitude. The reference "E" picks the
                // first prefix, and every other value picks the second.
                if (exif.nrGPSLongitude1.denominator != 0 && exif.nrGPSLongitude2.denominator != 0 && exif.nrGPSLongitude3.denominator != 0)
                {
                    if (exif.ncGPSLongitudeRef == "E")
                    {
                        lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4893 + ":" + KeyMissionUtility.Properties.Resources.I_5187 + (exif.nrGPSLongitude1.numerator / exif.nrGPSLongitude1.denominator).ToString() + "°" + (exif.nrGPSLongitude2.numerator / exif.nrGPSLongitude2.denominator).ToString() + "′" + string.Format("{0:f1}", (float)exif.nrGPSLongitude3.numerator / (float)exif.nrGPSLongitude3.denominator) + "\"").TrimEnd('\0'));
                    }
                    else
                    {
                        lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4893 + ":" + KeyMissionUtility.Properties.Resources.I_5188 + (exif.nrGPSLongitude1.numerator / exif.nrGPSLongitude1.denominator).ToString() + "°" + (exif.nrGPSLongitude2.numerator / exif.nrGPSLongitude2.denominator).ToString() + "′" + string.Format("{0:f1}", (float)exif.nrGPSLongitude3.numerator / (float)exif.nrGPSLongitude3.denominator) + "\"").TrimEnd('\0'));
                    }
                    
                }
                else
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4893 + ":"));
                }
            }
            else { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4893 + ":")); }
         
            //高度
            if (exif.HasnrGPSAltitude)
            {
                if (exif.nrGPSAltitude.denominator != 0)
                {
                    // A reference of 1 writes a leading minus. Any other value writes the altitude
                    // as it is.
                    if (exif.ncGPSAltitudeRef == 1)
                    {
                        // Worked example: 12345/100 gives 123.45, so the text is "-123.45m" here
                        // and "123.45m" in the branch below.
                        lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4894 + ":-" + string.Format("{0:f2}",(float)exif.nrGPSAltitude.numerator / (float)exif.nrGPSAltitude.denominator) + "m").TrimEnd('\0'));
                    }
                    else
                    {
                        lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4894 + ":" + string.Format("{0:f2}", (float)exif.nrGPSAltitude.numerator / (float)exif.nrGPSAltitude.denominator) + "m").TrimEnd('\0'));
                    } 
                }
                else
                {
                    lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4894 + ":"));
                }                
            }
            else{ lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4894 + ":"));}
        }

        /// <summary>
        /// ビデオのExifデータのセット
        /// </summary>
        /// <param name="str"></param>
        private void ExifDataSetMovie(string str)
        {
            // Only the file name, maker and model come from the movie metadata. The other sixteen
            // rows are written as bare labels, so the row layout matches ExifDataSet.
            EXIFMetaData exifData = new EXIFMetaData();
            // An empty path writes the bare resource text with no colon. In the same way, a null
            // maker or model writes its label with no colon.
            EXIFMetaData.Metadata exif = exifData.GetEXIFMetaDataMovie(str);

            //静止画ファイル名
            if (str != string.Empty) { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5192 + ":" + Path.GetFileName(str)).TrimEnd('\0')); }
            else { lbExifInfo.Items.Add(KeyMissionUtility.Properties.Resources.M_839); }

            //撮影機器メーカー
            if (exif.EquipmentMake.DisplayValue != null) { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5054 + ":" + exif.EquipmentMake.DisplayValue.Trim()).TrimEnd('\0')); }
            else { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5054)); }

            //デジタル画像データ作成日時
            lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5103 + ":"));
            
            //撮影日時            
            lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5057 + ":"));
            
            //解像度            
            lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4959 + ":"));

            //画像データ          
            lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5104 + ":"));

            //機種情報
            if (exif.CameraModel.DisplayValue != null) { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5055 + ":" + exif.CameraModel.DisplayValue.Trim()).TrimEnd('\0')); }
            else { lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5055)); }

            //焦点距離
            lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5105 + ":"));
            
            //手ブレ補正の有無            
            lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5111 + ":"));
            
            //絞り値            
            lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5059 + ":"));
            
            //露光時間            
            lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5058 + ":"));

            //シーンタイプ            
            lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5112 + ":"));

            //露光補正        
            lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4963 + ":"));
 
            //輝度センサー            
            lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5113 + ":"));

            //感度
            lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_5061 + ":"));

            //ホワイトバランス            
            lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4961 + ":"));

            //緯度            
            lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4892 + ":"));

            //経度            
            lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4893 + ":"));

            //高度           
            lbExifInfo.Items.Add((KeyMissionUtility.Properties.Resources.I_4894 + ":"));
        }

        #endregion

        #region 再生時間とスライダー設定

        /// <summary>
        /// 再生スライダーイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [HandleProcessCorruptedStateExceptions]
        private void mTimerPlay_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // IsPlayBeforeClick keeps the time updating while the slider is held down during
            // playback. The slider itself moves only when IsMoviePlay is set, so it does not fight
            // the user's drag.
            if (IsMoviePlay || IsPlayBeforeClick)
            {
                // The handler runs on a System.Timers thread, so reading the player and setting
                // controls is marshalled to the UI thread. Invoke blocks until that work is done.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    // If GetPlayTime throws an access violation, the attribute on the method lets
                    // the catch handle it. The position then stays 0 for this tick.
                    long lPlayTime = 0;
                    try
                    {
                        //再生時間取得
                        lPlayTime = GetPlayTime();
                    }
                    catch (AccessViolationException)
                    {
                    }

                    // The time shown is the elapsed recording time, not lPlayTime.
                    recTimeShow(lPlayTime);

                    //Slider位置更新
                    TimerSlidValue = lPlayTime;
                    // TimerSlidValue is updated on every tick, even while the slider is held. It
                    // records the value the timer last produced.
                    if (IsMoviePlay)
                    {
                        sldPlay.Value = TimerSlidValue;
                    }
                }));
            }
        }

        /// <summary>
        /// 再生時間の描画
        /// </summary>
        /// <param name="lPlayTime"></param>
        private void recTimeShow(long lPlayTime)
        {
            // Invoke lets this run from the timer thread as well as from the UI thread. On the UI
            // thread the delegate runs directly.
            this.Dispatcher.Invoke((Action)(() =>
            {
                long ltime = 0;
                // While recording, the label counts from mRecDateTime to now. When not recording,
                // it shows 0:00:00.
                if (isRecording)
                {
                    TimeSpan span = DateTime.Now - mRecDateTime;
                    ltime = (long)span.TotalMilliseconds;
                }

                //レック時間表示
                lbRecTime.Content = timeLableShow(ltime);
            }));
        }

        /// <summary>
        /// 再生時間の描画用
        /// </summary>
        /// <param name="pTime"></param>
        /// <returns></returns>
        private string timeLableShow(long pTime)
        {
            // Worked example: 3,723,500 ms gives 3723 s, which is 62 min and 1 h, formatted as
            // "1:02:03". Sub-second parts are dropped by the integer division.
            long t_time = pTime / 1000;

            long ltime_min = t_time / 60;

            long ltime_hour = ltime_min / 60;

            // Hours are taken modulo 60, so the hour field wraps back to 0 after 60 hours.
            return string.Format("{0:0}:{1:00}:{2:00}", ltime_hour % 60, ltime_min % 60, t_time % 60);
        }

        /// <summary>
        /// 再生スライダーイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sldPlay_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Whether the movie was playing at the press is saved, so that the button-up handler
            // resumes only in that case.
            IsPlayBeforeClick = IsMoviePlay;
            if (IsMoviePlay)
            {
                // The position returned at the pause becomes lPos. The slider is then set to it,
                // so the drag starts from where playback stopped.
                lPos = WrapPlayPause(lPos);
                IsMoviePlay = false;
                SetEnabledRangeSlider();

                sldPlay.Value = lPos;

                //ビデオプレイヤーを停止する。
                MediaElementStop();

                // After the stop, the step buttons are disabled while the slider is held during
                // playback.
                ForRewardDisable();
            }
        }

        /// <summary>
        ///再生スライダーイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sldPlay_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The handler resumes only when the press paused a playing movie. It then clears the
            // flag, so the next timer tick goes back to its normal check.
            if (IsPlayBeforeClick)
            {
                // The second argument 1 asks the player to play, matching the lPlay convention in
                // SliderTrackClickEvent.
                WrapPlayStart(lPos, 1);
                //ビデオプレイヤーを開始する。
                MediaElementStart(lPos, true);
                IsMoviePlay = true;
                SetEnabledRangeSlider();
                IsPlayBeforeClick = false;
            }
        }

        /// <summary>
        /// トラッククリック時の処理
        /// </summary>
        /// <param name="IsHilight"></param>
        private void SliderTrackClickEvent(bool IsHilight = false)
        {
            Change_Swstatus(2);

            //Slider移動後Play継続
            int lPlay = 1;
            // lPlay is 1 to keep playing after the seek and 0 to stay paused. It is fixed from
            // IsMoviePlay before anything changes.
            if (IsMoviePlay == false)
            {
                lPlay = 0;
            }

            // For a track click without a held slider, a playing movie is stopped before the seek.
            // The target is then taken from the slider value.
            if (isSlideMouseDown == false)
            {
                if (IsMoviePlay == true)
                {
                    mTimerPlay.Stop();
                    lPos = WrapPlayPause(lPos);
                    //ビデオプレイヤーを停止する。
                    MediaElementStop();
                }
                lPos = (long)sldPlay.Value;
            }
            // The player is started at lPos in both cases. With lPlay 0 it only moves there, and
            // the pause further down leaves it stopped.
            WrapPlayStart(lPos, lPlay);

            if(lPlay == 1)
            {
                //ビデオプレイヤーを開始する。
                MediaElementStart(lPos, true);
            }

            // The timer is restarted only if it was stopped above and playback continues. It stays
            // off while paused.
            if (mTimerPlay.Enabled == false && IsMoviePlay == true)
            {
                mTimerPlay.Start();
            }

            if (IsMoviePlay == true)
            {
                // A seek to or past the end while playing restarts one millisecond before
                // lMovieTime. The method then returns before lPos is re-read from the slider.
                if (lPos >= lMovieTime)
                {
                    //再生中にクリックで最後のフレームに移動した場合、１コマ前の画像を表示する。
                    WrapPlayStart(lMovieTime - 1, lPlay);
                    if (lPlay == 1)
                    {
                        //ビデオプレイヤーを開始する。
                        MediaElementStart(lPos, true);
                    }
                    return;
                }
            }
            else
            {
                // When paused, the target frame is drawn. The player is paused again, and the
                // returned position is stored.
                WrapDispNextFrame();
                lPos = WrapPlayPause(lPos);
                //ビデオプレイヤーを停止する。
                MediaElementStop();
            }
            // lPos ends as the slider value, so the next play, step or pause starts from what the
            // slider shows.
            lPos = (long)sldPlay.Value;
        }

        /// <summary>
        /// The play button: plays from the slider position, or from the start when it is at the end.
        /// </summary>
        private void Button_Click_Play(object sender, RoutedEventArgs e)
        {
            // At or past the end, play restarts from 0.
            if (lPos >= lMovieTime)
            {
                lPos = 0;
            }
            // If the player refuses to start, nothing else changes. The buttons, the timer and
            // IsMoviePlay all stay as they were.
            if (!WrapPlayStart(lPos, 1))
            {
                return;
            }
            MediaElementStart(lPos, true);
            IsMoviePlay = true;
            SetEnabledRangeSlider();
            // The timer value is set first, so the slider move is not taken for a seek.
            TimerSlidValue = lPos;
            sldPlay.Value = lPos;
            mTimerPlay.Start();

            btnPlay.Visibility = Visibility.Hidden;
            btnPause.Visibility = Visibility.Visible;
            ForRewardDisable();
            btnDelete.IsEnabled = false;
            btnDownload.IsEnabled = false;
            // The view of a 360 movie can be recorded while it plays.
            if (Is360File())
            {
                btnRECStart.IsEnabled = true;
                btnRECStart.Opacity = 1;
                lbRecTime.Opacity = 1;
            }
        }

        /// <summary>
        /// The pause button: pauses a playing movie and keeps the slider at the paused position;
        /// without a playing movie it does nothing.
        /// </summary>
        private void Button_Click_Pause(object sender, RoutedEventArgs e)
        {
            // lPos, the buttons and the timer are changed only for a playing movie.
            if (!IsMoviePlay)
            {
                return;
            }
            mTimerPlay.Stop();
            lPos = WrapPlayPause(lPos);
            MediaElementStop();
            IsMoviePlay = false;
            SetEnabledRangeSlider();

            btnPlay.Visibility = Visibility.Visible;
            btnPause.Visibility = Visibility.Hidden;
            // The slider change below leaves the step buttons as its position allows.
            ForRewardEnable();
            TimerSlidValue = lPos;
            sldPlay.Value = lPos;
            btnDelete.IsEnabled = true;
            // Download is enabled again only when the camera radio button is checked. Delete is
            // enabled in either case.
            if (radioCamera.IsChecked == true)
            {
                btnDownload.IsEnabled = true;
            }
            RECStartDisable();
        }

        /// <summary>
        /// A press of a step button starts mTimerLongClick: held, it steps one frame a tick; let
        /// go before the first tick, it steps one frame once (mSingleClickR/F).
        /// </summary>
        private void Button_MouseLeftDown_Reward(object sender, MouseButtonEventArgs e)
        {
            // Both flags are set on the press. The tick clears mSingleClickR when it steps, so the
            // release can tell whether any step has happened.
            mbLongClickR = true;
            mSingleClickR = true;
            mTimerLongClick.Start();
        }

        private void Button_MouseLeftUp_Reward(object sender, MouseButtonEventArgs e)
        {
            // The timer is stopped first, so that no tick can run after the release.
            mTimerLongClick.Stop();
            if (mSingleClickR)
            {
                // This step runs only if no tick happened during the press, so a short click steps
                // exactly one frame. mTimerLongClick is passed as the sender so the tick takes the
                // frame branch.
                timerLongClickTick(mTimerLongClick, EventArgs.Empty);
            }
            // Clearing the flag ends the backward direction. A later tick from the forward button
            // then cannot step back.
            mbLongClickR = false;
        }

        private void Button_MouseLeftDown_Forward(object sender, MouseButtonEventArgs e)
        {
            mbLongClickF = true;
            mSingleClickF = true;
            mTimerLongClick.Start();
        }

        private void Button_MouseLeftUp_Forward(object sender, MouseButtonEventArgs e)
        {
            mTimerLongClick.Stop();
            if (mSingleClickF)
            {
                timerLongClickTick(mTimerLongClick, EventArgs.Empty);
            }
            mbLongClickF = false;
        }

        /// <summary>
        /// The tick of the long presses: the highlight timers jump to the next or previous tag,
        /// mTimerLongClick moves the paused movie one frame back or forward.
        /// </summary>
        private void timerLongClickTick(object sender, EventArgs e)
        {
            // The two highlight timers share this handler. Setting IsLongPress tells their release
            // handlers not to jump one more time.
            if (sender == longPressNextTimer || sender == longPressBackNextTimer)
            {
                IsLongPress = true;
                if (sender == longPressNextTimer)
                {
                    DisNextHighLight();
                }
                else
                {
                    DisPreviousHighLight();
                }
                return;
            }

            // lPos is converted to a frame index before the step, so each tick moves exactly one
            // frame.
            uint frame = ChangeSldValueToFrameNum(lPos);
            // Forward is checked before backward. If both flags are set, the step goes forward.
            if (mbLongClickF)
            {
                mSingleClickF = false;
                frame++;
            }
            else if (mbLongClickR && frame > 0)
            {
                // The frame > 0 test keeps the unsigned frame from wrapping below zero. At frame 0
                // a backward step does nothing.
                mSingleClickR = false;
                frame--;
            }
            else
            {
                return;
            }
            // The frame's time is capped at sldPlay.Maximum, so a forward step past the last frame
            // stays at the slider's end.
            double value = Math.Min(ChangeFrameNumToSldValue(frame), sldPlay.Maximum);
            // The timer value is set first, so the slider change itself does not seek;
            // UpdatePlayPosition shows the frame and updates the buttons and times.
            TimerSlidValue = value;
            sldPlay.Value = value;
            UpdatePlayPosition();
        }

        /// <summary>
        /// The highlight buttons jump to the previous or next tag on release; held, they jump on
        /// each tick of their long-press timer.
        /// </summary>
        private void btnBackHighLight_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // IsLongPress is cleared on each press. It becomes true only if the timer ticks before
            // the release.
            IsLongPress = false;
            longPressBackNextTimer.Start();
        }

        private void btnBackHighLight_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            longPressBackNextTimer.Stop();
            // A jump on release happens only for a short press. For a held press, each timer tick
            // has already jumped.
            if (!IsLongPress)
            {
                DisPreviousHighLight();
            }
        }

        private void btnNextHighLight_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsLongPress = false;
            longPressNextTimer.Start();
        }

        private void btnNextHighLight_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            longPressNextTimer.Stop();
            if (!IsLongPress)
            {
                DisNextHighLight();
            }
        }

        /// <summary>
        /// The speed buttons of the Play tab; the header's row (rbHdSpeed) shows the same speed.
        /// </summary>
        private void RadioButton_xHalf_Click(object sender, RoutedEventArgs e)
        {
            // The header's matching button is checked, and the chosen speed is stored in
            // sChangeSpeed before it is applied.
            rbHdSpeed1_2.IsChecked = true;
            sChangeSpeed = VIDEO_PLAY_SPEEDx05;
            PlayChangeSpeed(sChangeSpeed);
        }

        private void RadioButton_x1_Click(object sender, RoutedEventArgs e)
        {
            rbHdSpeed1_1.IsChecked = true;
            sChangeSpeed = VIDEO_PLAY_SPEEDx1;
            PlayChangeSpeed(sChangeSpeed);
        }

        private void RadioButton_x2_Click(object sender, RoutedEventArgs e)
        {
            rbHdSpeed2_1.IsChecked = true;
            sChangeSpeed = VIDEO_PLAY_SPEEDx2;
            PlayChangeSpeed(sChangeSpeed);
        }

        private void RadioButton_x5_Click(object sender, RoutedEventArgs e)
        {
            rbHdSpeed5_1.IsChecked = true;
            sChangeSpeed = VIDEO_PLAY_SPEEDx5;
            PlayChangeSpeed(sChangeSpeed);
        }

        /// <summary>
        /// The header's speed buttons check the Play tab's, whose handlers set the speed. The Play
        /// tab's buttons are connected after these, so they may not exist yet while the XAML loads.
        /// </summary>
        private void rbHdSpeed1_2_Checked(object sender, RoutedEventArgs e)
        {
            // Setting IsChecked on a button that is already checked raises no Checked event again.
            // This stops the two rows from calling each other in a loop.
            if (rbSpeed1_2 != null)
            {
                rbSpeed1_2.IsChecked = true;
            }
        }

        private void rbHdSpeed1_1_Checked(object sender, RoutedEventArgs e)
        {
            if (rbSpeed1_1 != null)
            {
                rbSpeed1_1.IsChecked = true;
            }
        }

        private void rbHdSpeed2_1_Checked(object sender, RoutedEventArgs e)
        {
            if (rbSpeed2_1 != null)
            {
                rbSpeed2_1.IsChecked = true;
            }
        }

        private void rbHdSpeed5_1_Checked(object sender, RoutedEventArgs e)
        {
            if (rbSpeed5_1 != null)
            {
                rbSpeed5_1.IsChecked = true;
            }
        }

        /// <summary>
        /// The frame shown at a slider value (milliseconds).
        /// </summary>
        private uint ChangeSldValueToFrameNum(long sldValue)
        {
            // This wraps msec2Frame and casts its result to an unsigned frame index, which
            // timerLongClickTick then steps by one.
            return (uint)msec2Frame(sldValue);
        }

        /// <summary>
        /// The slider value (milliseconds) of a frame, rounded up so that it maps back to the same
        /// frame.
        /// </summary>
        private static uint ChangeFrameNumToSldValue(uint frameNum)
        {
            // Worked example: a frame time of 33.4 ms becomes 34, just inside that frame.
            // Truncating to 33 would fall back into the previous frame.
            return (uint)Math.Ceiling(frame2Msec(frameNum));
        }

        #endregion
    }
}

/*
 * Extracts the first frame of an MP4 into a JPEG of the given size by starting ffmpeg.exe and
 * waiting for it to exit. If the destination contains '%', ffmpeg writes to a temporary name
 * without it in a thumbnailTemp subfolder, and restoreFileThumbnailName then copies that file to
 * the real name and deletes the subfolder. Any exception from starting ffmpeg or restoring the
 * file is swallowed, so the caller gets no sign of failure.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace KeyMissionUtility.Util
{
    public class Mp4ToImage
    {
        public static void MP4ToJPG(string src,string dst ,int width, int height)
        {
            string destinationTemp = string.Empty;
            bool restoreDestionation = false;

            //--dataname~%d.jpgと指定してキャプチャー連番で画像キャプチャーを行う。
            //--しかし%dを含むファイル名で直接キャプチャーを行うと失敗する。
            //--そのため%d以外のファイル名で一旦キャプチャーして、それから%dに置き換える。

            // 連番を消して%dを付けているので上書きはしないと思う
            if (KMUFileUtility.IsValidFilename(dst) == false)
            {
                // The check is on the whole dst path, so a '%' anywhere in it takes this route.
                Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(dst), "thumbnailTemp"));
                // The '%' replacement runs on the whole combined temp path, not only on its file
                // name.
                destinationTemp = Path.Combine(Path.GetDirectoryName(dst), "thumbnailTemp", Path.GetFileName(dst)).Replace("%", "{+}");
                restoreDestionation = true;
            }

            /* FFmpeg*/
            // ソース
            string Arg1 = " -i " + "\"" + src + "\"";

            // 0sからのキャプチャを行う
            string Arg2 = "-ss 0" + " -vframes 1";

            // 出力フレーム数/1秒
            string Arg3 = " -r 1";

            // 音声は不要
            string Arg5 = " -ac 1";

            // 出力ビット(both)
            string Arg6 = " -ab 2";

            // 出力先
            string destination = null;
            if (restoreDestionation)
            {
                destination = " -f image2" + " \"" + destinationTemp + "\"";
            }
            else
            {
                destination = " -f image2" + " \"" + dst + "\"";
            }

            // 画像サイズ
            string Arg7 = string.Format("{0}*{1}", width, height);
            string Arg8 = " -s " + Arg7;

            // 上書きする
            string Arg10 = " -y";

            // For src "a.mp4", dst "b.jpg", width 160 and height 90, the arguments are: -ss 0
            // -vframes 1 -r 1 -ac 1 -ab 2 -s 160*90 -f image2 "b.jpg" -i "a.mp4" -y. The -y lets
            // ffmpeg overwrite an existing output without asking.
            string argments = Arg2 + Arg3 + Arg5 + Arg6 + Arg8 + destination + Arg1 + Arg10;

            //FFMpegにコマンドを渡して処理させる。
            if (argments != null && !argments.Equals(String.Empty))
            {
                try
                {
                    // UseShellExecute = false with CreateNoWindow starts ffmpeg.exe directly and
                    // without a console window.
                    var p = System.Diagnostics.Process.Start(new ProcessStartInfo("ffmpeg.exe", argments) { CreateNoWindow = true, UseShellExecute = false });

                    p.WaitForExit();

                    // win8コマンドプロンプト起動確認で加える
                    if (p != null)
                    {
                        p.Close();
                    }
                    p.Dispose();

                    // The restore runs only after WaitForExit has returned, so ffmpeg has finished
                    // writing the temp file.
                    if (restoreDestionation)
                    {
                        restoreFileThumbnailName(destinationTemp, dst);
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }

        public static void restoreFileThumbnailName(string path, string destination)
        {
            // File.Copy without an overwrite flag throws if destination already exists. The catch
            // in MP4ToJPG then swallows that exception, and the temp file and folder are left in
            // place.
            File.Copy(path, destination);
            File.Delete(path);
            // The recursive delete removes the whole thumbnailTemp folder, including any other
            // files in it.
            Directory.Delete(Path.GetDirectoryName(path), true);
        }
    }
}

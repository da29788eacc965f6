/*
 * Extracts one frame from the start of a video into an image file by launching ffmpeg.exe with a
 * built command line and blocking until it exits; any failure is silently ignored.
 */
using System;
using System.Diagnostics;

namespace KeyMissionUtility.View
{
    public class Mp4ToImage
    {
        public static void MP4ToJPG(string src, string dst, int width, int height)
        {
            // Embedded double quotes are removed and null becomes an empty path, so each path
            // stays inside its own quotes.
            string srcParameter = " -i \"" + (src ?? "").Replace("\"", "") + "\"";
            string dstParameter = " -f image2 \"" + (dst ?? "").Replace("\"", "") + "\"";
            // For width 640 and height 480 this yields "640*480", passed to -s.
            string wxh = string.Format("{0}*{1}", width, height);
            string args = "-ss 0 -vframes 1 -r 1 -ac 1 -ab 2 -s " + wxh + dstParameter + srcParameter +" -y";

            if (args != null
                && !args.Equals(""))
            {
                Process p = null;
                try
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo("ffmpeg.exe", args)
                    {
                        CreateNoWindow = true,
                        UseShellExecute = false
                    };
                    p = Process.Start(startInfo);
                    p.WaitForExit();

                    if (p != null)
                    {
                        p.Close();
                    }
                    p.Dispose();
                }
                catch (Exception)
                {
                }
            }
            GC.Collect();
        }        
    }
}

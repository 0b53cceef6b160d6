// Stand-in for DirectShow's MediaDet (DexterLib): ffprobe reads the stream's length and ffmpeg
// writes the frame at a given time, scaled, as a BMP.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace DexterLib
{
    public class MediaDet
    {
        public string Filename { get; set; }
        public int CurrentStream { get; set; }

        /// <summary>
        /// Seconds.
        /// </summary>
        public double StreamLength
        {
            get
            {
                string output;
                FFmpeg.Run("ffprobe", "-v error -show_entries format=duration -of csv=p=0 \"" + Path.GetFullPath(Filename) + "\"", out output);
                return double.Parse(output.Trim(), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Past the end of the stream, the last frame.
        /// </summary>
        public void WriteBitmapBits(double StreamTime, int Width, int Height, string Filename)
        {
            string size = " -vf scale=" + Width + ":" + Height + " -pix_fmt bgr24 \"" + Path.GetFullPath(Filename) + "\"";
            string input = " -i \"" + Path.GetFullPath(this.Filename) + "\"";
            FFmpeg.Run("ffmpeg", "-y -v error -ss " + StreamTime.ToString(CultureInfo.InvariantCulture) + input + " -frames:v 1" + size);
            if (!File.Exists(Path.GetFullPath(Filename)))
            {
                FFmpeg.Run("ffmpeg", "-y -v error -sseof -0.5" + input + " -update 1" + size);
            }
        }
    }

    /// <summary>
    /// Runs Debian's ffmpeg or ffprobe; gives null on success, else what it printed on error.
    /// </summary>
    internal static class FFmpeg
    {
        public static string Run(string program, string arguments)
        {
            string output;
            return Run(program, arguments, out output);
        }

        public static string Run(string program, string arguments, out string output)
        {
            ProcessStartInfo start = new ProcessStartInfo(program, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process p = Process.Start(start))
            {
                var error = p.StandardError.ReadToEndAsync();
                output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode == 0 ? null : error.Result;
            }
        }
    }
}

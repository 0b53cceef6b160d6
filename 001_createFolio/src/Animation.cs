/*
 * Works out how long a slide's animations run, records the slide on its own as a video through
 * PowerPoint, and cuts that video into still images, with one folder for each animation step.
 * Effects of the slide's main sequence are grouped into steps: an effect set to start with the
 * previous one joins the current step, and any other effect opens a new one. A step lasts as long
 * as its longest effect. getAnimaitonNumWithPrevious gives the step sizes that getLargestTime,
 * getTotalDuration and each frame extractor walk in the same order, so they all depend on one
 * grouping. The extractors read a video file such as the one createAnimationVideo or
 * createAnimationVideo1 writes, so that file must exist first.
 */
using System;
using Microsoft.Office.Core;
using PPT2J = Microsoft.Office.Interop.PowerPoint;

using System.IO;
using System.Drawing;

using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Threading;
namespace createFolio
{
    /// <summary>
    /// Holds no fields; every method works only from the slide, presentation and paths it is given,
    /// so timing, recording and cutting can be done in separate calls.
    /// </summary>
    class Animation
    {

        /// <summary>
        /// Gives true only when the slide's main sequence has at least one effect and no shape on
        /// the slide is a sound or movie media object. Media shapes are checked across all of the
        /// slide's shapes, whether they are animated or not.
        /// </summary>
        public bool HasAnimationInSlide(PPT2J.Slide s)
        {
            bool flag = true;
            int count = 0;
            if (s.TimeLine.MainSequence.Count > 0)
            {
                foreach (PPT2J.Shape sh in s.Shapes)
                {
                    if ((sh.Type == MsoShapeType.msoMedia && sh.MediaType == PPT2J.PpMediaType.ppMediaTypeSound) ||
                         (sh.Type == MsoShapeType.msoMedia && sh.MediaType == PPT2J.PpMediaType.ppMediaTypeMovie))
                    {
                        flag = false;
                    }
                }
            }

            // count stays zero, so this test holds only for an empty main sequence, and that case
            // gives false.
            if (count == s.TimeLine.MainSequence.Count)
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Sums effect times in sequence order, skipping media shapes and effects that start with
        /// the previous one. Each step therefore counts only the time of the effect that opens it.
        /// getTotalDuration differs: it takes the longest effect of the step.
        /// </summary>
        public float getDurationTotalTime(PPT2J.Slide s)
        {
            float total_time = 0.0f;

            foreach (PPT2J.Effect e in s.TimeLine.MainSequence)
            {
                if (e.Shape.Type != MsoShapeType.msoMedia && e.Timing.TriggerType != PPT2J.MsoAnimTriggerType.msoAnimTriggerWithPrevious)
                {
                    total_time += getDurationTime(e);

                }

            }

            return total_time;
        }
        /// <summary>
        /// Estimates one effect's run time in seconds. Text animated by character or by word gets
        /// an extra tenth of the base duration for each unit after the first, and other effects
        /// keep the base duration. A media shape skips the estimate entirely.
        /// </summary>
        public float getDurationTime(PPT2J.Effect e)
        {
            float val = 0.0f;
            float delta_par_word = 0.1f; // 10% delay per word.
            if (e.Shape.Type != MsoShapeType.msoMedia)
            {
                if (e.EffectInformation.TextUnitEffect == PPT2J.MsoAnimTextUnitEffect.msoAnimTextUnitEffectByCharacter)
                {
                    PPT2J.TextRange text;
                    text = e.Shape.TextFrame.TextRange;

                    string txt = text.Text;
                    char[] delimeters = { ' ', '\x09' };
                    string[] words = txt.Split(delimeters);
                    int wcount = words.Length;
                    // Split gives one more piece than there are spaces and tabs, empty pieces
                    // included, so sp_count is exactly the number of those separators.
                    int sp_count = wcount - 1;
                    if (text != null)
                    {
                        // The unit count is the text length less the separators and less one.
                        // Example: "ab cd" with a duration of 1 has length 5 and one separator, so
                        // it has 3 units and val = 1 + 0.3 = 1.3.
                        val = e.Timing.Duration + e.Timing.Duration * delta_par_word * (text.Length - sp_count - 1);
                    }

                }
                else if (e.EffectInformation.TextUnitEffect == PPT2J.MsoAnimTextUnitEffect.msoAnimTextUnitEffectByWord)
                {

                    PPT2J.TextRange text, lines;
                    text = e.Shape.TextFrame.TextRange;

                    string txt = text.Text;
                    char[] delimeters = { ' ', '\x09' };
                    string[] words = txt.Split(delimeters);
                    int wcount = words.Length;
                    lines = text.Lines(-1, -1);
                    int lcount = lines.Count;
                    // n is the word count plus lcount - 1. Example: two words with lcount 1 give n
                    // = 2, so val = D + 0.1 × D × 1 = 1.1 × D.
                    int n = wcount + lcount - 1;
                    if (text != null)
                    {
                        val = e.Timing.Duration + e.Timing.Duration * delta_par_word * (n - 1);
                    }
                }
                else
                {
                    val = e.Timing.Duration;
                }

                // A near-zero estimate is raised to half a second, and an estimate above 10000 is
                // cut to 0.01. As a result, no single effect gives a zero span or a very large
                // one.
                if (val < 0.005)
                {
                    val = 0.5f;
                }

                if (val > 10000)
                {
                    val = 0.01f;
                }
                 
            }

            // Both text branches, the plain case and media shapes all end here. Example: a plain
            // 0.5 s effect with a 1 s trigger delay gives 0.5 + 1 + 0.5 = 2 s.
            return val + e.Timing.TriggerDelayTime + 0.5f;
        }
        /// <summary>
        /// Maps the trigger type to a code: 1 for a click on the page or on a shape, 2 for after
        /// previous, 3 for with previous, and 0 for anything else. Only code 3 matters to the
        /// grouping, where it keeps an effect in the current step.
        /// </summary>
        private int animationType(PPT2J.Effect e)
        {
            if (e.Timing.TriggerType == PPT2J.MsoAnimTriggerType.msoAnimTriggerOnShapeClick ||
                 e.Timing.TriggerType == PPT2J.MsoAnimTriggerType.msoAnimTriggerOnPageClick)
            {
                return 1;
            }
            else if (e.Timing.TriggerType == PPT2J.MsoAnimTriggerType.msoAnimTriggerAfterPrevious)
            {
                return 2;
            }
            else if (e.Timing.TriggerType == PPT2J.MsoAnimTriggerType.msoAnimTriggerWithPrevious)
            {
                return 3;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the longest getDurationTime among effects a+1 through b of the main sequence,
        /// counted from 1. This is the step whose running counts go from a to b in
        /// getTotalDuration. Example: a = 2 and b = 5 compare effects 3, 4 and 5; after the shift
        /// for a leading media effect, the same call compares 4, 5 and 6. The caller passes b
        /// greater than a.
        /// </summary>
        private float getLargestTime(int a, int b, PPT2J.Slide s)
        {
            // The window is shifted by one, both ends, when effect 1 is a media play, pause or
            // stop. This keeps the window in step with the grouping, which leaves that effect out
            // of the counts.
            if (s.TimeLine.MainSequence[1].Shape.Type == MsoShapeType.msoMedia)
            {
                if (s.TimeLine.MainSequence[1].EffectType == PPT2J.MsoAnimEffect.msoAnimEffectMediaPlay ||
                    s.TimeLine.MainSequence[1].EffectType == PPT2J.MsoAnimEffect.msoAnimEffectMediaPause ||
                    s.TimeLine.MainSequence[1].EffectType == PPT2J.MsoAnimEffect.msoAnimEffectMediaStop)
                {
                    a++;
                    b++;
                }
            }
            // The first effect of the window seeds the maximum, and the loop then checks the rest
            // of the window up to effect b.
            float lt = getDurationTime(s.TimeLine.MainSequence[a + 1]);
            if (b - a > 1)
            {
                for (int i = a + 1; i < b; i++)
                {
                    if (lt < getDurationTime(s.TimeLine.MainSequence[i + 1]))
                    {
                        lt = getDurationTime(s.TimeLine.MainSequence[i + 1]);
                    }
                }
            }
            return lt;
        }

        /// <summary>
        /// Adds up the longest effect time of each step, so the effects within a step are treated
        /// as running side by side. Example: step sizes [2, 2] with effect times 1.0, 1.5, 0.8 and
        /// 0.6 give 1.5 + 0.8 = 2.3 seconds. Each call reads the timings again from PowerPoint.
        /// </summary>
        public float getTotalDuration(PPT2J.Slide s)
        {
            float val = 0;
            int[] awp = getAnimaitonNumWithPrevious(s);
            int length = awp.Length;
            int total = 0;
            for (int i = 0; i < length; i++)
            {
                total = total + awp[i];
                // total - awp[i] is the running count before this step and total is the count
                // after it, which is the window getLargestTime expects.
                val = val + getLargestTime(total - awp[i], total, s);
            }
            return val;
        }
        /// <summary>
        /// Returns how many effects each step holds, in sequence order. The first counted effect
        /// always opens a step. After it, an effect triggered with previous adds to the current
        /// step, and any other effect opens a new one. Example: click, with previous, after
        /// previous, with previous gives [2, 2]. Effect 1 is read unconditionally, so the main
        /// sequence needs at least one effect.
        /// </summary>
        public int[] getAnimaitonNumWithPrevious(PPT2J.Slide s)
        {
            // num gets one slot per effect, which is the most steps there can be; only the first
            // numindx + 1 slots are filled.
            int[] num = new int[s.TimeLine.MainSequence.Count];
            num[0] = 1;
            int numindx = 0;
            int startn = 2;
            // When effect 1 is a media play, pause or stop the scan starts at effect 3, so effect 1
            // is left out of the counts and effect 2 opens the first step, as the walks expect.
            if (s.TimeLine.MainSequence[1].Shape.Type == MsoShapeType.msoMedia &&
                (s.TimeLine.MainSequence[1].EffectType == PPT2J.MsoAnimEffect.msoAnimEffectMediaPlay ||
                 s.TimeLine.MainSequence[1].EffectType == PPT2J.MsoAnimEffect.msoAnimEffectMediaPause ||
                 s.TimeLine.MainSequence[1].EffectType == PPT2J.MsoAnimEffect.msoAnimEffectMediaStop))
            {
                startn = 3;
            }
            for (int i = startn; i <= s.TimeLine.MainSequence.Count; i++)
            {
                if (animationType(s.TimeLine.MainSequence[i]) == 3)
                {
                    num[numindx]++;
                }
                else
                {
                    numindx++;
                    num[numindx] = 1;
                }
            }
            // Only the filled slots are kept. Each filled slot is at least 1, so the > 0 test
            // keeps all of them.
            int[] res = new int[numindx + 1];
            for (int i = 0; i <= numindx; i++)
            {
                if (num[i] > 0)
                {
                    res[i] = num[i];
                }
            }
            return res;
        }

        /// <summary>
        /// Cuts the slide video into stills, n per second, with one subfolder per step named 1, 2,
        /// 3 and so on under StrPath. Returns how many stills each step got. StrPath is deleted and
        /// made again first, so earlier output there is lost. It should end with a path separator,
        /// because subfolder names are appended to it directly. Stills are saved as PNG when format
        /// is "png" and as JPEG otherwise, always under the extension given in format.
        /// </summary>
        private int[] getFramesFromVideo4_3(string tmpVideo, string StrPath, int jpgWidth, int jpgHeight, int n, PPT2J.Slide s, string format, Log log)
        {
            int[] anum = getAnimaitonNumWithPrevious(s);
            int[] frames = new int[anum.Length];
            int cnt = 0;
            int i;

            float val = getTotalDuration(s);
            // index_total is the total duration rounded up to whole seconds, so 2.3 gives 3.
            // createAnimationVideo rounds the same way to set the video length.
            int index_total = (int)val;
            if (val - index_total > 0)
            {
                index_total++;
            }
            try
            {
                if (Directory.Exists(StrPath))
                {
                    Directory.Delete(StrPath, true);
                }

                string strFolder = StrPath;
                string strVideoFile = tmpVideo;
                // n is the number of frames per second, so n = 10 samples the video every 0.1 s.
                float dfTimeStep = 1.0f / n;


                int width = jpgWidth;
                int height = jpgHeight;
                float time = 0.0f;
                if (!Directory.Exists(strFolder))
                {
                    Directory.CreateDirectory(strFolder);
                }

                // MediaDet opens the video file and renders a still from stream 0 at a chosen
                // time.
                DexterLib.MediaDet mdet;
                mdet = new DexterLib.MediaDet();


                mdet.Filename = strVideoFile;
                //Get stream 0
                mdet.CurrentStream = 0;
                double dbLen = mdet.StreamLength;
                Image bitmap;

                System.Drawing.Imaging.ImageFormat format_type = System.Drawing.Imaging.ImageFormat.Jpeg;
                if (format.CompareTo("png") == 0)
                {
                    format_type = System.Drawing.Imaging.ImageFormat.Png;
                }

                int total = 0;
                for (int N = 0; N < anum.Length; N++)
                {
                    i = 0;
                    total = total + anum[N];
                    // Each step's span is its longest effect. A span under 0.05 s is widened to
                    // one second.
                    float val1 = getLargestTime(total - anum[N], total, s);
                    if (val1 < 0.05)
                    {
                        val1 = 1;
                    }
                    // The last step instead runs from the current time to the end of the rounded
                    // video. Example: index_total 3 with time 1.5 gives a span of 1.5.
                    if (N == (anum.Length - 1))
                    {
                        val1 = index_total - time;
                    }
                    // The end time is inclusive. Starting at time 0 with span 1.2 and n = 10, t
                    // takes 0, 0.1, and so on up to 1.2, giving about 13 frames, since float steps
                    // can land just past the end.
                    for (float t = time; t <= time + val1; t += dfTimeStep)
                    {
                        i++;

                        string strFolder1 = strFolder + (N + 1) + "\\";
                        if (!Directory.Exists(strFolder1))
                        {
                            Directory.CreateDirectory(strFolder1);
                        }


                        // Each name is the video's base name, an underscore, and the frame number
                        // within the step counted from 1 and padded to five digits, for example
                        // name_00001.
                        string strFileName1 = strFolder + (N + 1) + "\\" + Path.GetFileNameWithoutExtension(strVideoFile) + "_" + String.Format("{0:D5}", i);

                        // MediaDet writes a BMP, which is loaded, saved again in the chosen
                        // format, disposed, and then deleted.
                        mdet.WriteBitmapBits(t, width, height, strFileName1 + ".bmp");
                        bitmap = Image.FromFile(Path.GetFullPath(strFileName1 + ".bmp"));
                        bitmap.Save(Path.GetFullPath(strFileName1 + "." + format), format_type);
                        bitmap.Dispose();
                        File.Delete(strFileName1 + ".bmp");
                    }
                    // time carries over, so each step starts where the previous step ended in the
                    // video.
                    time = time + val1;
                    frames[cnt] = i;
                    cnt++;
                }
            }
            catch (Exception e)
            {
                // Any failure stops extraction and is logged. The counts gathered so far are
                // returned, and later steps are left at zero.
                Console.WriteLine("Error: " + e.Message);
                log.logUpdate(e.ToString());
            }
            return frames;
        }

        /// <summary>
        /// Works like getFramesFromVideo4_3, but for a video whose picture is three quarters of the
        /// target height. Each frame is drawn centred vertically on a black jpgWidth × jpgHeight
        /// canvas and saved as JPEG. Example: jpgHeight 768 takes frames 576 pixels high and draws
        /// them 96 pixels down, leaving black bars above and below.
        /// </summary>
        private int[] getFramesFromVideo16_9(string tmpVideo, string StrPath, int jpgWidth, int jpgHeight, int n, PPT2J.Slide s, Log log)
        {
            // The canvas is filled black once, pixel by pixel. Every frame is drawn over the same
            // middle band, so the bars stay black.
            System.Drawing.Bitmap bmpback = new System.Drawing.Bitmap(jpgWidth, jpgHeight);
            int x, y;
            for (x = 0; x < bmpback.Width; x++)
            {
                for (y = 0; y < bmpback.Height; y++)
                {
                    bmpback.SetPixel(x, y, Color.Black);
                }
            }

            int[] anum = getAnimaitonNumWithPrevious(s);
            int[] frames = new int[anum.Length];
            int cnt = 0;
            int i;

            float val = getTotalDuration(s);
            int index_total = (int)val;
            if (val - index_total > 0)
            {
                index_total++;
            }
            try
            {

                if (Directory.Exists(StrPath))
                {
                    Directory.Delete(StrPath, true);
                }

                string strFolder = StrPath;
                string strVideoFile = tmpVideo;
                float dfTimeStep = 1.0f / n;


                int width = jpgWidth;
                int height = jpgHeight;
                float time = 0.0f;
                if (!Directory.Exists(strFolder))
                {
                    Directory.CreateDirectory(strFolder);
                }

                DexterLib.MediaDet mdet;
                mdet = new DexterLib.MediaDet();


                mdet.Filename = strVideoFile;
                //Get stream 0
                mdet.CurrentStream = 0;
                double dbLen = mdet.StreamLength;
                Image bitmap;

                int total = 0;
                for (int N = 0; N < anum.Length; N++)
                {
                    i = 0;
                    total = total + anum[N];
                    float val1 = getLargestTime(total - anum[N], total, s);
                    if (val1 < 0.05)
                    {
                        val1 = 1;
                    }
                    if (N == (anum.Length - 1))
                    {
                        val1 = index_total - time;
                    }
                    for (float t = time; t <= time + val1; t += dfTimeStep)
                    {
                        i++;

                        string strFolder1 = strFolder + (N + 1) + "\\";
                        if (!Directory.Exists(strFolder1))
                        {
                            Directory.CreateDirectory(strFolder1);
                        }


                        string strFileName1 = strFolder + (N + 1) + "\\" + Path.GetFileNameWithoutExtension(strVideoFile) + "_" + String.Format("{0:D5}", i);

                        // This height matches the three-quarter video height that
                        // createAnimationVideo uses for a 16:9 slide with 4:3 output.
                        mdet.WriteBitmapBits(t, width, height * 3 / 4, strFileName1 + ".bmp");
                        bitmap = Image.FromFile(Path.GetFullPath(strFileName1 + ".bmp"));
                        Graphics gr = Graphics.FromImage(bmpback);
                        gr.DrawImage(bitmap, 0, (height - height * 3 / 4) / 2);
                        File.Delete(strFileName1 + ".jpg");
                        bmpback.Save(Path.GetFullPath(strFileName1 + ".jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
                        gr.Dispose();
                        bitmap.Dispose();
                        File.Delete(strFileName1 + ".bmp");
                    }
                    time = time + val1;
                    frames[cnt] = i;
                    cnt++;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
                log.logUpdate(e.ToString());
            }
            bmpback.Dispose();
            return frames;
        }

        /// <summary>
        /// Copies each .jpg that sits directly in fromPath, but none in its subfolders, into
        /// toPath, overwriting files of the same name. Destination names are toPath followed by the
        /// file name, so toPath should end with a path separator.
        /// </summary>
        public void copyAnimationImageToImages(string fromPath, string toPath)
        {
            if (!Directory.Exists(toPath))
            {
                Directory.CreateDirectory(toPath);
            }

            string[] files = Directory.GetFiles(fromPath, "*.jpg");
            foreach (string file in files)
            {
                string fileName = Path.GetFileName(file);
                string dest = toPath + fileName;
                File.Copy(file, dest, true);
            }
        }

        /// <summary>
        /// Records one slide on its own as a video file. A new windowless presentation in the same
        /// application gets the source's page size, a background-only first slide that is exported
        /// as an image, and a pasted copy of the slide whose text is then copied over again shape
        /// by shape. Next the background slide is deleted, the transition is removed, and the video
        /// is made at the slide's rounded-up animation time. Errors are logged and rethrown.
        /// </summary>
        public void createAnimationVideo(PPT2J.Presentation sourcePPT, PPT2J.Slide s, string videoFileName, string assetFileName, string overlayFileName, int width, int height, int framePerSec, Log log)
        {
            PPT2J.Application ps = sourcePPT.Application;
            PPT2J.Presentation p1 = ps.Presentations.Add(MsoTriState.msoFalse);
            // The new slide starts on the text layout and is then given the source's layout,
            // colour scheme, design and background setting.
            PPT2J.CustomLayout customLayout = p1.SlideMaster.CustomLayouts[PPT2J.PpSlideLayout.ppLayoutText];

            p1.PageSetup.SlideHeight = sourcePPT.PageSetup.SlideHeight;
            p1.PageSetup.SlideWidth = sourcePPT.PageSetup.SlideWidth;
            // The numbering starts from the source slide's number, so the copied slide carries
            // that number.
            p1.PageSetup.FirstSlideNumber = s.SlideNumber;

            p1.Slides.AddSlide(1, customLayout);


            try
            {

                p1.Slides[1].CustomLayout = s.CustomLayout;
                p1.Slides[1].ColorScheme = s.ColorScheme;
                p1.Slides[1].Design = s.Design;
                p1.Slides[1].FollowMasterBackground = s.FollowMasterBackground;

                // The background image name is the overlay name with .png replaced by _bg,
                // followed by .png, so overlay.png becomes overlay_bg.png.
                string bg_fileName = overlayFileName.Replace(".png", "_bg");
                p1.Slides[1].Export(bg_fileName + ".png", "png", width, height);


                // Copy and Paste(-1) go through the clipboard and add the slide at the end, as
                // slide 2, while the background slide is still slide 1. The text copies below also
                // use the clipboard, so they must come after this paste.
                s.Copy();
                p1.Slides.Paste(-1);
                // Shapes of the pasted slide are matched to source shapes by position, counted
                // from 1, which relies on the paste keeping the shape order. Groups are walked by
                // loop_in_groupshapes, and shapes with text get their text and formatting from
                // copy_shape_text.
                int cnt = 1;
                foreach (PPT2J.Shape sh in p1.Slides[2].Shapes)
                {
                    if (sh.Type == MsoShapeType.msoGroup)
                    {
                        loop_in_groupshapes(s.Shapes[cnt].GroupItems, sh.GroupItems);
                    }
                    else if (sh.HasTextFrame == MsoTriState.msoTrue)
                    {
                        if (sh.TextFrame.HasText == MsoTriState.msoTrue)
                        {
                            copy_shape_text(s.Shapes[cnt], sh);
                        }
                    }
                    cnt++;
                }

                // Deleting the background slide leaves the pasted slide as slide 1, which the
                // transition check and the video then use.
                p1.Slides[1].Delete();
                // Any entry transition is turned off and its duration made tiny, so the video
                // opens straight on the slide.
                if (p1.Slides[1].SlideShowTransition.EntryEffect != PPT2J.PpEntryEffect.ppEffectNone)
                {
                    p1.Slides[1].SlideShowTransition.EntryEffect = PPT2J.PpEntryEffect.ppEffectNone;
                    p1.Slides[1].SlideShowTransition.Duration = 0.00001f;
                }

                // IntVal is the animation total rounded up to whole seconds and is the per-slide
                // duration given to CreateVideo. The frame extractors round the same way to find
                // the end of the video.
                float val = getTotalDuration(s);
                int IntVal = (int)val;
                if (val - IntVal > 0)
                {
                    IntVal++;
                }

                // The source counts as 16:9 when its width over height is within 0.001 of
                // 1280/720. The output counts as 4:3 when width × 3 equals height × 4.
                float ratio_src = sourcePPT.PageSetup.SlideWidth / sourcePPT.PageSetup.SlideHeight;
                double ratio_jpg = 1280.0 / 720.0;
                // A 16:9 slide with 4:3 output is recorded at three quarters of the height. For
                // example, 1024 × 768 gives a video 576 lines high, which is 16:9 at 1024 wide.
                // Otherwise the video uses the given height. Both calls turn off timings and
                // narrations and use 30 frames per second at quality 85.
                if (ratio_src - ratio_jpg < 0.001 && ratio_src - ratio_jpg > -0.001 && width * 3 == height * 4)
                {
                    p1.CreateVideo(videoFileName, false, IntVal, height * 3 / 4, 30, 85);
                }
                else
                {
                    p1.CreateVideo(videoFileName, false, IntVal, height, 30, 85);
                }

                // CreateVideo runs asynchronously, so the status is polled every half second while
                // the video is queued or in progress.
                do
                {
                    Console.WriteLine("       Creating animation slide ... Status is " + p1.CreateVideoStatus.ToString());
                    Thread.Sleep(500);
                } while (p1.CreateVideoStatus == PPT2J.PpMediaTaskStatus.ppMediaTaskStatusQueued ||
                         p1.CreateVideoStatus == PPT2J.PpMediaTaskStatus.ppMediaTaskStatusInProgress);
                // A failed or cancelled video has no frames to give, so it ends this slide as an
                // error does.
                if (p1.CreateVideoStatus != PPT2J.PpMediaTaskStatus.ppMediaTaskStatusDone)
                {
                    throw new Exception("The animation video of slide " + s.SlideNumber + " could not be made.");
                }
            }
            catch (Exception e)
            {
                // The log line names the working presentation and the source slide number. The
                // exception is rethrown so the caller learns the slide failed, and the finally
                // block still closes the working presentation.
                log.logUpdate(p1.Name + ", Slide " + s.SlideNumber + "  " + e.ToString());
                throw e;
            }
            finally
            {
                // The working presentation is saved under the video's name with wmv replaced by
                // pptx, then closed, and that saved file is deleted, so none of it stays open or
                // on disk.
                string videoFileName1 = videoFileName.Replace("wmv", "pptx");
                p1.SaveAs(videoFileName1, PPT2J.PpSaveAsFileType.ppSaveAsOpenXMLPresentation,MsoTriState.msoFalse);
                p1.Close();
                File.Delete(videoFileName1);
            }
        }

        /// <summary>
        /// Uses the same steps, folders and names as getFramesFromVideo4_3, with frames taken at
        /// width × height. The image format is chosen for each frame: png gives PNG, jpg gives
        /// JPEG, and any other value keeps JPEG data under the given extension.
        /// </summary>
        private int[] exportFramesFromVideo(string tmpVideo, string StrPath, int width, int height, int n, PPT2J.Slide s, string format, Log log)
        {
            int[] anum = getAnimaitonNumWithPrevious(s);
            int[] frames = new int[anum.Length];
            int cnt = 0;
            int i;

            float val = getTotalDuration(s);
            int index_total = (int)val;
            if (val - index_total > 0)
            {
                index_total++;
            }
            try
            {
                if (Directory.Exists(StrPath))
                {
                    Directory.Delete(StrPath, true);
                }

                string strFolder = StrPath;
                string strVideoFile = tmpVideo;
                float dfTimeStep = 1.0f / n;


                float time = 0.0f;
                if (!Directory.Exists(strFolder))
                {
                    Directory.CreateDirectory(strFolder);
                }

                DexterLib.MediaDet mdet;
                mdet = new DexterLib.MediaDet();


                mdet.Filename = strVideoFile;
                //Get stream 0
                mdet.CurrentStream = 0;
                double dbLen = mdet.StreamLength;
                Image bitmap;

                System.Drawing.Imaging.ImageFormat format_type = System.Drawing.Imaging.ImageFormat.Jpeg;

                int total = 0;
                for (int N = 0; N < anum.Length; N++)
                {
                    i = 0;
                    total = total + anum[N];
                    float val1 = getLargestTime(total - anum[N], total, s);
                    if (val1 < 0.05)
                    {
                        val1 = 1;
                    }
                    if (N == (anum.Length - 1))
                    {
                        val1 = index_total - time;
                    }
                    for (float t = time; t <= time + val1; t += dfTimeStep)
                    {
                        i++;

                        string strFolder1 = strFolder + (N + 1) + "\\";
                        if (!Directory.Exists(strFolder1))
                        {
                            Directory.CreateDirectory(strFolder1);
                        }


                        string strFileName1 = strFolder + (N + 1) + "\\" + Path.GetFileNameWithoutExtension(strVideoFile) + "_" + String.Format("{0:D5}", i);

                        mdet.WriteBitmapBits(t, width, height, strFileName1 + ".bmp");
                        bitmap = Image.FromFile(Path.GetFullPath(strFileName1 + ".bmp"));
                        if (format.CompareTo("png") == 0)
                        {
                            format_type = System.Drawing.Imaging.ImageFormat.Png;
                        }
                        else if (format.CompareTo("jpg") == 0)
                        {
                            format_type = System.Drawing.Imaging.ImageFormat.Jpeg;
                        }
                        bitmap.Save(Path.GetFullPath(strFileName1 + "." + format), format_type);
                        bitmap.Dispose();
                        File.Delete(strFileName1 + ".bmp");
                    }
                    time = time + val1;
                    frames[cnt] = i;
                    cnt++;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
                log.logUpdate(e.ToString());
            }
            return frames;
        }

        /// <summary>
        /// Works like createAnimationVideo, with three differences. The working presentation's
        /// master background is set to black. Its single slide is saved as a PDF to assetFileName,
        /// and the source slide is exported as a PNG to overlayFileName at width × height. The
        /// video is always made at the given height. If that first export step fails, the working
        /// presentation is closed, and the error is logged and rethrown before any video work.
        /// </summary>
        public void createAnimationVideo1(PPT2J.Presentation sourcePPT, PPT2J.Slide s, string videoFileName, string assetFileName, string overlayFileName, int width, int height, int framePerSec, Log log)
        {
            PPT2J.Application ps = sourcePPT.Application;
            PPT2J.Presentation p1 = ps.Presentations.Add(MsoTriState.msoFalse);
            PPT2J.CustomLayout customLayout = p1.SlideMaster.CustomLayouts[PPT2J.PpSlideLayout.ppLayoutText];

            p1.PageSetup.SlideHeight = sourcePPT.PageSetup.SlideHeight;
            p1.PageSetup.SlideWidth = sourcePPT.PageSetup.SlideWidth;
            p1.PageSetup.FirstSlideNumber = s.SlideNumber;
            p1.SlideMaster.Background.Fill.ForeColor.RGB = ColorTranslator.ToOle(Color.Black);


            p1.Slides.AddSlide(1, customLayout);
            try
            {
                // The PDF is written while the working presentation holds only its new slide,
                // before that slide takes the source's design.
                p1.SaveAs(assetFileName, PPT2J.PpSaveAsFileType.ppSaveAsPDF,MsoTriState.msoFalse);
                s.Export(overlayFileName, "png", width, height);               
            }
            catch (Exception e)
            {
                log.logUpdate(sourcePPT.Name + ", Slide " + s.SlideNumber + "  " + e.ToString());
                p1.Close();
                throw e;
 
            }
            try
            {

                p1.Slides[1].CustomLayout = s.CustomLayout;
                p1.Slides[1].ColorScheme = s.ColorScheme;
                p1.Slides[1].Design = s.Design;
                p1.Slides[1].FollowMasterBackground = s.FollowMasterBackground;

                string bg_fileName = overlayFileName.Replace(".png", "_bg");
                p1.Slides[1].Export(bg_fileName + ".png", "png", width, height);


                s.Copy();
                p1.Slides.Paste(-1);
                int cnt = 1;
                foreach (PPT2J.Shape sh in p1.Slides[2].Shapes)
                {
                    if (sh.Type == MsoShapeType.msoGroup)
                    {
                        loop_in_groupshapes(s.Shapes[cnt].GroupItems, sh.GroupItems);
                    }
                    else if (sh.HasTextFrame == MsoTriState.msoTrue)
                    {
                        if (sh.TextFrame.HasText == MsoTriState.msoTrue)
                        {
                            copy_shape_text(s.Shapes[cnt], sh);
                        }
                    }
                    cnt++;
                }

                p1.Slides[1].Delete();
                if (p1.Slides[1].SlideShowTransition.EntryEffect != PPT2J.PpEntryEffect.ppEffectNone)
                {
                    p1.Slides[1].SlideShowTransition.EntryEffect = PPT2J.PpEntryEffect.ppEffectNone;
                    p1.Slides[1].SlideShowTransition.Duration = 0.00001f;
                }

                float val = getTotalDuration(s);
                int IntVal = (int)val;
                if (val - IntVal > 0)
                {
                    IntVal++;
                }

                // There is no aspect check here, so the video height is always the given height.
                p1.CreateVideo(videoFileName, false, IntVal, height, 30, 85);
                do
                {
                    Console.WriteLine("       Creating animation slide ... Status is " + p1.CreateVideoStatus.ToString());
                    Thread.Sleep(500);
                } while (p1.CreateVideoStatus == PPT2J.PpMediaTaskStatus.ppMediaTaskStatusQueued ||
                         p1.CreateVideoStatus == PPT2J.PpMediaTaskStatus.ppMediaTaskStatusInProgress);
                // A failed or cancelled video has no frames to give, so it ends this slide as an
                // error does.
                if (p1.CreateVideoStatus != PPT2J.PpMediaTaskStatus.ppMediaTaskStatusDone)
                {
                    throw new Exception("The animation video of slide " + s.SlideNumber + " could not be made.");
                }
            }
            catch (Exception e)
            {
                log.logUpdate(p1.Name + ", Slide " + s.SlideNumber + "  " + e.ToString());
                throw e;
            }
            finally
            {
                string videoFileName1 = videoFileName.Replace("wmv", "pptx");
                p1.SaveAs(videoFileName1, PPT2J.PpSaveAsFileType.ppSaveAsOpenXMLPresentation, MsoTriState.msoFalse);
                p1.Close();
                File.Delete(videoFileName1);
            }
        }

        /// <summary>
        /// Walks a copied group and its source group together by position, counted from 1. It
        /// recurses into nested groups and copies text into each shape that has text. Both groups
        /// must hold their items in the same order.
        /// </summary>
        private void loop_in_groupshapes(PPT2J.GroupShapes source, PPT2J.GroupShapes target)
        {
            int cnt = 1;
            foreach (PPT2J.Shape ts in target)
            {
                if (ts.Type == MsoShapeType.msoGroup)
                {
                    loop_in_groupshapes(source[cnt].GroupItems, ts.GroupItems);
                }
                else if (ts.HasTextFrame == MsoTriState.msoTrue)
                {
                    if (ts.TextFrame.HasText == MsoTriState.msoTrue)
                    {
                        copy_shape_text(source[cnt], ts);
                    }
                }
                cnt++;
            }
        }

        /// <summary>
        /// Pastes the source text over the target's text through the clipboard, then sets each
        /// listed font and paragraph property on the target wherever it differs from the source.
        /// The clipboard is left holding the source text.
        /// </summary>
        private void copy_shape_text(PPT2J.Shape source, PPT2J.Shape target)
        {
            source.TextFrame.TextRange.Copy();
            target.TextFrame.TextRange.Paste();
            // Each property is written only when it differs. Tri-state and enum values are
            // compared with CompareTo, and sizes, offsets and names with !=.
            if (source.TextFrame.TextRange.Font.Size != target.TextFrame.TextRange.Font.Size)
            {
                target.TextFrame.TextRange.Font.Size = source.TextFrame.TextRange.Font.Size;
            }
            if (source.TextFrame.TextRange.Font.AutoRotateNumbers.CompareTo(target.TextFrame.TextRange.Font.AutoRotateNumbers) != 0)
            {
                target.TextFrame.TextRange.Font.AutoRotateNumbers = source.TextFrame.TextRange.Font.AutoRotateNumbers;
            }
            if (source.TextFrame.TextRange.Font.BaselineOffset != target.TextFrame.TextRange.Font.BaselineOffset)
            {
                target.TextFrame.TextRange.Font.BaselineOffset = source.TextFrame.TextRange.Font.BaselineOffset;
            }
            if (source.TextFrame.TextRange.Font.Bold.CompareTo(target.TextFrame.TextRange.Font.Bold) != 0)
            {
                target.TextFrame.TextRange.Font.Bold = source.TextFrame.TextRange.Font.Bold;
            }
            if (source.TextFrame.TextRange.Font.Emboss.CompareTo(target.TextFrame.TextRange.Font.Emboss) != 0)
            {
                target.TextFrame.TextRange.Font.Emboss = source.TextFrame.TextRange.Font.Emboss;
            }
            if (source.TextFrame.TextRange.Font.Italic.CompareTo(target.TextFrame.TextRange.Font.Italic) != 0)
            {
                target.TextFrame.TextRange.Font.Italic = source.TextFrame.TextRange.Font.Italic;
            }
            if (source.TextFrame.TextRange.Font.Name != target.TextFrame.TextRange.Font.Name)
            {
                target.TextFrame.TextRange.Font.Name = source.TextFrame.TextRange.Font.Name;
            }
            if (source.TextFrame.TextRange.Font.NameAscii != target.TextFrame.TextRange.Font.NameAscii)
            {
                target.TextFrame.TextRange.Font.NameAscii = source.TextFrame.TextRange.Font.NameAscii;
            }
            if (source.TextFrame.TextRange.Font.NameComplexScript != target.TextFrame.TextRange.Font.NameComplexScript)
            {
                target.TextFrame.TextRange.Font.NameComplexScript = source.TextFrame.TextRange.Font.NameComplexScript;
            }
            if (source.TextFrame.TextRange.Font.NameFarEast != target.TextFrame.TextRange.Font.NameFarEast)
            {
                target.TextFrame.TextRange.Font.NameFarEast = source.TextFrame.TextRange.Font.NameFarEast;
            }
            if (source.TextFrame.TextRange.Font.NameOther != target.TextFrame.TextRange.Font.NameOther)
            {
                target.TextFrame.TextRange.Font.NameOther = source.TextFrame.TextRange.Font.NameOther;
            }
            if (source.TextFrame.TextRange.Font.Shadow.CompareTo(target.TextFrame.TextRange.Font.Shadow) != 0)
            {
                target.TextFrame.TextRange.Font.Shadow = source.TextFrame.TextRange.Font.Shadow;
            }
            if (source.TextFrame.TextRange.Font.Subscript.CompareTo(target.TextFrame.TextRange.Font.Subscript) != 0)
            {
                target.TextFrame.TextRange.Font.Subscript = source.TextFrame.TextRange.Font.Subscript;
            }
            if (source.TextFrame.TextRange.Font.Superscript.CompareTo(target.TextFrame.TextRange.Font.Superscript) != 0)
            {
                target.TextFrame.TextRange.Font.Superscript = source.TextFrame.TextRange.Font.Superscript;
            }
            if (source.TextFrame.TextRange.Font.Underline.CompareTo(target.TextFrame.TextRange.Font.Underline) != 0)
            {
                target.TextFrame.TextRange.Font.Underline = source.TextFrame.TextRange.Font.Underline;
            }

            //ParagraphFormat
            if (source.TextFrame.TextRange.ParagraphFormat.Alignment.CompareTo(target.TextFrame.TextRange.ParagraphFormat.Alignment) != 0)
            {
                target.TextFrame.TextRange.ParagraphFormat.Alignment = source.TextFrame.TextRange.ParagraphFormat.Alignment;
            }
            if (source.TextFrame.TextRange.ParagraphFormat.BaseLineAlignment.CompareTo(target.TextFrame.TextRange.ParagraphFormat.BaseLineAlignment) != 0)
            {
                target.TextFrame.TextRange.ParagraphFormat.BaseLineAlignment = source.TextFrame.TextRange.ParagraphFormat.BaseLineAlignment;
            }
            if (source.TextFrame.TextRange.ParagraphFormat.FarEastLineBreakControl.CompareTo(target.TextFrame.TextRange.ParagraphFormat.FarEastLineBreakControl) != 0)
            {
                target.TextFrame.TextRange.ParagraphFormat.FarEastLineBreakControl = source.TextFrame.TextRange.ParagraphFormat.FarEastLineBreakControl;
            }
            if (source.TextFrame.TextRange.ParagraphFormat.HangingPunctuation.CompareTo(target.TextFrame.TextRange.ParagraphFormat.HangingPunctuation) != 0)
            {
                target.TextFrame.TextRange.ParagraphFormat.HangingPunctuation = source.TextFrame.TextRange.ParagraphFormat.HangingPunctuation;
            }
            if (source.TextFrame.TextRange.ParagraphFormat.LineRuleAfter.CompareTo(target.TextFrame.TextRange.ParagraphFormat.LineRuleAfter) != 0)
            {
                target.TextFrame.TextRange.ParagraphFormat.LineRuleAfter = source.TextFrame.TextRange.ParagraphFormat.LineRuleAfter;
            }
            if (source.TextFrame.TextRange.ParagraphFormat.LineRuleBefore.CompareTo(target.TextFrame.TextRange.ParagraphFormat.LineRuleBefore) != 0)
            {
                target.TextFrame.TextRange.ParagraphFormat.LineRuleBefore = source.TextFrame.TextRange.ParagraphFormat.LineRuleBefore;
            }
            if (source.TextFrame.TextRange.ParagraphFormat.LineRuleWithin.CompareTo(target.TextFrame.TextRange.ParagraphFormat.LineRuleWithin) != 0)
            {
                target.TextFrame.TextRange.ParagraphFormat.LineRuleWithin = source.TextFrame.TextRange.ParagraphFormat.LineRuleWithin;
            }
            // SpaceAfter and SpaceBefore are read into floats first, so CompareTo compares float
            // values.
            float sa = source.TextFrame.TextRange.ParagraphFormat.SpaceAfter;
            if (sa.CompareTo(target.TextFrame.TextRange.ParagraphFormat.SpaceAfter) != 0)
            {
                target.TextFrame.TextRange.ParagraphFormat.SpaceAfter = source.TextFrame.TextRange.ParagraphFormat.SpaceAfter;
            }
            float sb = source.TextFrame.TextRange.ParagraphFormat.SpaceBefore;
            if (sb.CompareTo(target.TextFrame.TextRange.ParagraphFormat.SpaceBefore) != 0)
            {
                target.TextFrame.TextRange.ParagraphFormat.SpaceBefore = source.TextFrame.TextRange.ParagraphFormat.SpaceBefore;
            }
            if (source.TextFrame.TextRange.ParagraphFormat.SpaceWithin.CompareTo(target.TextFrame.TextRange.ParagraphFormat.SpaceWithin) != 0)
            {
                target.TextFrame.TextRange.ParagraphFormat.SpaceWithin = source.TextFrame.TextRange.ParagraphFormat.SpaceWithin;
            }
            if (source.TextFrame.TextRange.ParagraphFormat.TextDirection.CompareTo(target.TextFrame.TextRange.ParagraphFormat.TextDirection) != 0)
            {
                target.TextFrame.TextRange.ParagraphFormat.TextDirection = source.TextFrame.TextRange.ParagraphFormat.TextDirection;
            }
            if (source.TextFrame.TextRange.ParagraphFormat.WordWrap.CompareTo(target.TextFrame.TextRange.ParagraphFormat.WordWrap) != 0)
            {
                target.TextFrame.TextRange.ParagraphFormat.WordWrap = source.TextFrame.TextRange.ParagraphFormat.WordWrap;
            }

        }

        /// <summary>
        /// Passes straight to exportFramesFromVideo and returns its frame count per step, with the
        /// frames saved in numbered subfolders of StrPath.
        /// </summary>
        public int[] getFramesFromVideo1(string tmpVideo, string StrPath, int width, int height, int n, PPT2J.Slide s, string format, Log log)
        {
            int[] anum = getAnimaitonNumWithPrevious(s);
            int[] frames = new int[anum.Length];
            frames = exportFramesFromVideo(tmpVideo, StrPath, width, height, n, s, format, log);

            return frames;
        }

        /// <summary>
        /// Chooses how frames are cut. When the display size equals the slide image size,
        /// getFramesFromVideo4_3 saves frames at that size. Otherwise getFramesFromVideoMulti
        /// centres slide-sized frames on a black canvas the size of the display.
        /// </summary>
        public int[] getFramesFromVideo2(string tmpVideo, string StrPath, int d_width, int d_height, int ppt_width, int ppt_height, int n, PPT2J.Slide s, string format, Log log)
        {
            int[] anum = getAnimaitonNumWithPrevious(s);
            int[] frames = new int[anum.Length];
            
            if (d_width == ppt_width && d_height == ppt_height)
            {
                frames = getFramesFromVideo4_3(tmpVideo, StrPath, ppt_width, ppt_height, n, s, format, log);
            }
            else
            {
                frames = getFramesFromVideoMulti(tmpVideo, StrPath, d_width, d_height, ppt_width, ppt_height, n, s, format, log);
            }

            return frames;
        }

        /// <summary>
        /// Takes frames at ppt_width × ppt_height and draws each one centred on a black d_width ×
        /// d_height canvas. The result is saved as PNG for format png and as JPEG otherwise, using
        /// the same steps, folders and names as getFramesFromVideo4_3. Example: a 1280 × 800
        /// display with a 1280 × 720 slide draws each frame at (0, 40).
        /// </summary>
        private int[] getFramesFromVideoMulti(string tmpVideo, string StrPath, int d_width, int d_height, int ppt_width, int ppt_height, int n, PPT2J.Slide s, string format, Log log)
        {
            // The canvas is blackened once and reused for every frame; each frame covers the same
            // centred area, so the margins stay black.
            System.Drawing.Bitmap bmpback = new System.Drawing.Bitmap(d_width, d_height);
            int x, y;
            for (x = 0; x < bmpback.Width; x++)
            {
                for (y = 0; y < bmpback.Height; y++)
                {
                    bmpback.SetPixel(x, y, Color.Black);
                }
            }

            int[] anum = getAnimaitonNumWithPrevious(s);
            int[] frames = new int[anum.Length];
            int cnt = 0;
            int i;

            float val = getTotalDuration(s);
            int index_total = (int)val;
            if (val - index_total > 0)
            {
                index_total++;
            }
            try
            {
                if (Directory.Exists(StrPath))
                {
                    Directory.Delete(StrPath, true);
                }

                string strFolder = StrPath;
                string strVideoFile = tmpVideo;
                float dfTimeStep = 1.0f / n;


                float time = 0.0f;
                if (!Directory.Exists(strFolder))
                {
                    Directory.CreateDirectory(strFolder);
                }

                DexterLib.MediaDet mdet;
                mdet = new DexterLib.MediaDet();


                mdet.Filename = strVideoFile;
                //Get stream 0
                mdet.CurrentStream = 0;
                double dbLen = mdet.StreamLength;
                Image bitmap;
                System.Drawing.Imaging.ImageFormat format_type = System.Drawing.Imaging.ImageFormat.Jpeg;
                if (format.CompareTo("png") == 0)
                {
                    format_type = System.Drawing.Imaging.ImageFormat.Png;
                }


                int total = 0;
                for (int N = 0; N < anum.Length; N++)
                {
                    i = 0;
                    total = total + anum[N];
                    float val1 = getLargestTime(total - anum[N], total, s);
                    if (val1 < 0.05)
                    {
                        val1 = 1;
                    }
                    if (N == (anum.Length - 1))
                    {
                        val1 = index_total - time;
                    }
                    for (float t = time; t <= time + val1; t += dfTimeStep)
                    {
                        i++;

                        string strFolder1 = strFolder + (N + 1) + "\\";
                        if (!Directory.Exists(strFolder1))
                        {
                            Directory.CreateDirectory(strFolder1);
                        }


                        string strFileName1 = strFolder + (N + 1) + "\\" + Path.GetFileNameWithoutExtension(strVideoFile) + "_" + String.Format("{0:D5}", i);

                        mdet.WriteBitmapBits(t, ppt_width, ppt_height, strFileName1 + ".bmp");
                        bitmap = Image.FromFile(Path.GetFullPath(strFileName1 + ".bmp"));
                        Graphics gr = Graphics.FromImage(bmpback);
                        gr.DrawImage(bitmap, (d_width - ppt_width) / 2, (d_height - ppt_height) / 2);
                        // Any older file of the same name is removed before the canvas is saved.
                        File.Delete(strFileName1 + "." + format);
                        bmpback.Save(Path.GetFullPath(strFileName1 + "." + format), format_type);
                        gr.Dispose();
                        bitmap.Dispose();
                        File.Delete(strFileName1 + ".bmp");
                    }
                    time = time + val1;
                    frames[cnt] = i;
                    cnt++;

                }
                
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
                log.logUpdate(e.ToString());
            }
            bmpback.Dispose();
            return frames;
        }


    }
}

/*
 * Turns the presentation that is active in PowerPoint into a folio: a folder tree of Folio.xml
 * files, page assets and overlay resources, packed by FolioBuild2.CompressZip into one .folio per
 * article under miniFolios and one combined .folio beside the work folder. Main copies the
 * positional arguments into static fields, attaches to PowerPoint through COM, derives the device
 * size from the slide orientation and calls folioMaker. folioMaker writes the top-level Folio.xml
 * and hands off to one of two builders: the PDF builder makes one article per section with one PDF
 * page per slide, and the raster builder makes one article per slide with a PNG page. Both
 * builders share helpers that add animation-frame, video, audio and hyperlink overlays, scaling
 * slide point coordinates into the article's pixel area. The page XML writer is stateful, so each
 * start or add call made here must be matched by the endElement calls in the order they appear.
 */
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Office;
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace createFolio
{
    /// <summary>
    /// Holds the run's settings as static fields that Main writes once and every builder reads.
    /// multiSlideInArticle is the one field changed later: each content builder sets it before
    /// emitting any links.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Folder names created inside each article folder. The same names are also used as the
        /// relative prefix of paths written into the XML, such as
        /// "OverlayResources/VideoShape_5.mp4", so renaming one changes both the folder and the
        /// references.
        /// </summary>
        private const string STACKRESOURCES = "StackResources";
        private const string OVERLAYRESOURCES = "OverlayResources";
        private const string THUMB_FILENAME = "thumb";
        private const string SCRUB_FILENAME = "scrub";
        private const string TOC_FILENAME = "toc";
        /// <summary>
        /// Every file-system path is built with this backslash, so the output layout is
        /// Windows-style. Paths written into XML use '/' instead.
        /// </summary>
        private const string SEPARATOR = @"\";
        private const string PNG_SUFFIX = "png";
        private const string JPG_SUFFIX = "jpg";
        /// <summary>
        /// CONTENT_FORMAT takes the same value as PNG_SUFFIX, because a const can be built from
        /// another const.
        /// </summary>
        private const string CONTENT_FORMAT = PNG_SUFFIX;
        private const string CONTENT_PDF = "content.pdf";
        private const string BLANK_PDF = "blank.pdf";
        /// <summary>
        /// The same rate is passed to video rendering, frame extraction and each frame-sequence
        /// overlay, so all three work from one value.
        /// </summary>
        private const int FramePerSec = 16;
        /// <summary>
        /// Replaced from args[10] only when exactly 11 arguments are given. With 12 or 13 arguments
        /// it stays "27".
        /// </summary>
        private static string ViewerVersion = "27";
        private static string FileNamePath;//en: To get the path of PowerPoint file.
        private static string FolioName;//en: To get the name of the folio that will be created.
        private static string PublicationName;//en: To get the publication name.
        private static string FolioNumber;//en: To get the folio number.
        private static string AuthorName;//en: To get the author name.
        private static string WideValue;//en: To get the wide value.
        private static string NarrowValue;//en: To get the narrow value.
        private static string Orientation;//en: To get the orientation type.
        private static string Binding;//en: To get the binding type on the left or right.
        /// <summary>
        /// Only the exact string "Enable" turns on animation, media and link overlays. Any other
        /// value, including "enable", produces pages without overlays.
        /// </summary>
        private static string Interactive = "Enable";//en: Judge whether InteractiveMenu is created or not.
        /// <summary>
        /// "PDF" selects createPDFContent2 and "Raster" selects createRasterContent1. Any other
        /// value leaves only the top-level Folio.xml, with no articles. It is replaced from
        /// args[12] only when exactly 13 arguments are given.
        /// </summary>
        private static string AssetType = "PDF";
        /// <summary>
        /// The page image format (PNG) used for raster pages and raster overlays.
        /// ANIME_RASTER_FORMAT is the JPEG format used for animation frames.
        /// </summary>
        private static string ASSET_RASTER_FORMAT = PNG_SUFFIX;
        private static string ANIME_RASTER_FORMAT = JPG_SUFFIX;
        /// <summary>
        /// In the PDF builder, decides how a letterboxed slide is placed over the blank page. "PDF"
        /// references the slide's page in the section PDF; any other value re-exports the slide as
        /// a PNG into OverlayResources.
        /// </summary>
        private static string overlayAssetType = "PDF";
        /// <summary>
        /// Set in Main from the orientation, with Wide and Narrow swapped for portrait slides. Only
        /// the raster animation helpers use these as container and frame sizes.
        /// </summary>
        private static int deviceWidth = 0;//en: To get the folio width.
        private static int deviceHeight = 0;//en: To get the folio height.
        /// <summary>
        /// Root of all output. It holds the article folder tree, miniFolios, the video folder, the
        /// empty slideNNNN.log progress markers and the final .folio file.
        /// </summary>
        private static String folioDirPath; //ia: path of the created Folio Directory.
        private static String logPath;//en: Path of the log directory
        /// <summary>
        /// True only when exactly 12 arguments are given and the twelfth is "Apple". In that case
        /// folioMaker keeps the device size instead of fitting it to the slide, and the PDF builder
        /// centres each slide on a black page.
        /// </summary>
        private static bool letterBox = false;
        private static bool multiSlideInArticle = true;

        /// <summary>
        /// With 10 to 13 arguments, the presentation already open in PowerPoint is used. With
        /// fewer, the usage is printed and the exit code is 1: the names and sizes come only from
        /// the arguments.
        /// </summary>
        static void Main(string[] args)
        {
            //en: open the PowerPoint File
            Presentation pptApp = null;
            // Progress goes to the console; the Log object is created only after the log folder
            // exists further down.
            Console.WriteLine("FolioMaker Starting ..... ");
            // Fewer than ten arguments ends the process with exit code 1 before PowerPoint is
            // touched. The bracketed items in the usage text are the optional eleventh to
            // thirteenth arguments.
            if (args.Length < 10)
            {
                Console.WriteLine("Usage: createFolio <work folder>.tmp <folio name> <publication name> <folio number> <author> <wide> <narrow> <orientation> <binding> <Enable|Disable> [<viewer version> [Apple | <vendor> PDF|Raster]]");
                Environment.Exit(1);
            }

            // The ten required arguments are copied by position. The numeric sizes stay strings
            // until they are parsed below, so a bad size only fails at Int32.Parse.
            if (args.Length >= 10)//en: Startup with FolioMaker
            {
                FileNamePath = args[0];
                FolioName = args[1];
                PublicationName = args[2];
                FolioNumber = args[3];
                AuthorName = args[4];
                WideValue = args[5];
                NarrowValue = args[6];
                Orientation = args[7];
                Binding = args[8];
                Interactive = args[9];
            }


            // Each optional argument is read only when the count is exactly that number. For
            // example, 13 arguments set AssetType but leave ViewerVersion at "27" and letterBox
            // false.
            if (args.Length == 11)//en: Startup with FolioMaker
            {
                ViewerVersion = args[10];
            }

            // CompareTo returns 0 only for an exact match, so "apple" does not turn on letterBox.
            if (args.Length == 12 &&  args[11].CompareTo("Apple") ==0)//en: Startup with FolioMaker
            {
                letterBox = true;
            }

            // The thirteenth argument is copied as is; folioMaker later compares it to "PDF" and
            // "Raster".
            if (args.Length == 13)// Startup with FolioMaker
            {
                AssetType = args[12];
            }

            // Get the currently active instance of PowerPoint.

            Microsoft.Office.Interop.PowerPoint.Application appExist = null;
            // Marshal.GetActiveObject attaches to an already running PowerPoint. A COMException
            // means none is running, so a new instance is created from its registered class id. An
            // InvalidCastException is only printed and leaves appExist null, so the run stops at
            // the first use of appExist below.
            try
            {
                appExist = (Microsoft.Office.Interop.PowerPoint.Application)Marshal.GetActiveObject("PowerPoint.Application");
            }
            catch (System.Runtime.InteropServices.COMException) 
            {
                Type t = Type.GetTypeFromCLSID(new Guid("91493441-5A91-11CF-8700-00AA0060263B"));
                appExist = (Microsoft.Office.Interop.PowerPoint.Application)Activator.CreateInstance(t);
            }
            catch (System.InvalidCastException)
            {
                Console.WriteLine("InvalidCastException");
            }
            catch (NotImplementedException)
            {
                // Mono has no COM, so the application object is created directly.
                appExist = new Microsoft.Office.Interop.PowerPoint.Application();
            }
            
            // The presentation converted is whichever one is active in PowerPoint. FileNamePath
            // only names the output folders, and its file is not opened in this branch.
            if (args.Length >= 10)//en: Startup with FolioMaker
            {
                pptApp = appExist.ActivePresentation;

                // Replace removes every ".tmp" in the path. For example, "C:\work\deck.tmp" gives
                // the log folder "C:\work\deck\", which is the same folder folioMaker uses as
                // folioDirPath.
                string tempfile =  FileNamePath.Replace(".tmp", "");
                logPath = tempfile +SEPARATOR;

            }
            else
            {
                // Add presentations object.
                pptApp = appExist.Presentations.Open(FileNamePath, Microsoft.Office.Core.MsoTriState.msoFalse,
                Microsoft.Office.Core.MsoTriState.msoFalse,
                Microsoft.Office.Core.MsoTriState.msoFalse);

                // Only the text before the first dot is kept, so "q1.final.pptx" gives the folder
                // name "q1".
                string[] fo = pptApp.Name.Split('.');
                string tmp = pptApp.Path + SEPARATOR + fo[0];

                logPath = tmp + SEPARATOR;

            }
            
            // The folder must exist before Log is constructed with it.
            if (!Directory.Exists(logPath))
            {
                Directory.CreateDirectory(logPath);
            }
            Log log = new Log(logPath);
            log.logUpdate(pptApp.Slides.Count +" Slides Conversion Start");

            // The device size follows the slide orientation. With Wide "1024" and Narrow "768", a
            // vertical presentation gets deviceWidth 768 and deviceHeight 1024 and the orientation
            // "portrait". Int32.Parse throws a FormatException for a non-integer size such as
            // "1024.5".
            if (pptApp.PageSetup.SlideOrientation == Microsoft.Office.Core.MsoOrientation.msoOrientationHorizontal)
            {
                deviceWidth = Int32.Parse(WideValue);
                deviceHeight = Int32.Parse(NarrowValue);
                Orientation = "landscape";
            }
            else if (pptApp.PageSetup.SlideOrientation == Microsoft.Office.Core.MsoOrientation.msoOrientationVertical)
            {
                deviceWidth = Int32.Parse(NarrowValue);
                deviceHeight = Int32.Parse(WideValue);
                Orientation = "portrait";
            }
            else
            {
                // A mixed orientation is treated the same as horizontal.
                deviceWidth = Int32.Parse(WideValue);
                deviceHeight = Int32.Parse(NarrowValue);
                Orientation = "landscape";
            }

            // Invoke folioMaker function.
            string[] pathList = folioMaker(pptApp, args, log);

            // pathList[0] is the folio root and pathList[1] its parent. For "C:\work\deck.tmp"
            // with folio name "Issue1", the folder "C:\work\deck\deck" is packed into
            // "C:\work\deck\Issue1.folio".
            FolioBuild2 folioBuild = new FolioBuild2();
            folioBuild.CompressZip(pathList[0], pathList[1] + @"\" + FolioName + ".folio");

            // conclusion
            Console.WriteLine("Conversion has been completed.");

            // The process is ended explicitly with success; an earlier PDF export failure ends it
            // with exit code 1.
            Environment.Exit(0);
        }

        //en: create Folio
        private static string[] folioMaker(Microsoft.Office.Interop.PowerPoint.Presentation ppt, string[] args, Log log)
        {
            //en: XML file settings
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            // Indented UTF-8 settings for XML writing.
            xmlSettings.Indent = true;
            xmlSettings.IndentChars = ("    ");
            xmlSettings.Encoding = System.Text.Encoding.UTF8;

            //en: Check for TMP file
            if (args.Length >= 10)//en: Startup with FolioMaker
            {
                // Gives the same folder as the log path, without the trailing separator.
                String folioDir = FileNamePath.Replace(".tmp", ""); 
                folioDirPath = folioDir; 
            }
            else 
            {
                string[] fName = ppt.Name.Split('.'); 
                // Create a Folio for each powerpoint 
                folioDirPath = ppt.Path + SEPARATOR + fName[0]; 
            }
            if (!Directory.Exists(folioDirPath))
                Directory.CreateDirectory(folioDirPath);
            //en: End of checks for TMP

            string miniFolios;

            // Only the file name without its extension is kept. For "C:\work\deck.tmp" that is
            // "deck", giving the folio root "C:\work\deck\deck", which holds one sub-folder per
            // article.
            string folioName = Path.GetFileNameWithoutExtension(FileNamePath);
            String folioRootPath = folioDirPath + SEPARATOR + folioName;//ia: name of created Folio that will be inside a Directory created with name of PPT file 
            if (!Directory.Exists(folioRootPath))
                Directory.CreateDirectory(folioRootPath);


            // Each article's own .folio file is written here by the builders.
            miniFolios = folioDirPath + SEPARATOR + "miniFolios";
            if (!Directory.Exists(miniFolios))
                Directory.CreateDirectory(miniFolios);

            // Collects the top-level Folio.xml. createFolioXml must run before the builders call
            // addFolioXml for each article, and endFolioXml runs only after the chosen builder
            // returns.
            DocFolioXML df = new DocFolioXML();

            int Fperspective,slideperspective;
            String newwideValue = WideValue;
            String newnarrValue = NarrowValue;
            // Unless letterBox is set, the page size is fitted to the slide's aspect ratio so
            // slides fill the page with no bars. Ratios are compared as truncated percentages.
            if (!letterBox)
            {
                slideperspective = 0;
                // For example, 1024 by 768 gives a device ratio of 133.
                Fperspective = (int)((float.Parse(WideValue) / float.Parse(NarrowValue)) * 100f);
                if (ppt.PageSetup.SlideOrientation == Microsoft.Office.Core.MsoOrientation.msoOrientationVertical)
                {
                    // For a portrait slide the ratio is height over width, so a taller slide gives
                    // a larger value.
                    slideperspective = (int)((ppt.PageSetup.SlideHeight / ppt.PageSetup.SlideWidth) * 100f);
                    if (slideperspective > Fperspective)
                    {
                        int temp;
                        newwideValue = WideValue;
                        // The slide is relatively taller than the device, so Wide is kept and the
                        // narrow side is cut to match the slide. For example, a 540 by 960 point
                        // slide with Wide 1024 gives a narrow side of 540 × 1024 / 960 = 576.
                        temp = (int)(ppt.PageSetup.SlideWidth * (float.Parse(WideValue) / ppt.PageSetup.SlideHeight));
                        newnarrValue = temp.ToString();
                    }
                    else
                    {
                        int temp;
                        // Otherwise Narrow is kept and the wide side is derived from it.
                        temp = (int)(ppt.PageSetup.SlideHeight * (float.Parse(NarrowValue) / ppt.PageSetup.SlideWidth));
                        newwideValue = temp.ToString();
                        newnarrValue = NarrowValue;
                    }
                }
                else if (ppt.PageSetup.SlideOrientation == Microsoft.Office.Core.MsoOrientation.msoOrientationHorizontal || ppt.PageSetup.SlideOrientation == Microsoft.Office.Core.MsoOrientation.msoOrientationMixed)
                {
                    // For example, a 16:9 slide of 960 by 540 points has a ratio of 177. That is
                    // above the device's 133, so the width is kept and the height becomes 540 ×
                    // 1024 / 960 = 576.
                    slideperspective = (int)((ppt.PageSetup.SlideWidth / ppt.PageSetup.SlideHeight) * 100f);
                    if (slideperspective > Fperspective)
                    {
                        int temp;
                        temp = (int)(ppt.PageSetup.SlideHeight * (float.Parse(WideValue) / ppt.PageSetup.SlideWidth));
                        newnarrValue = temp.ToString();
                        newwideValue = WideValue;
                    }
                    else
                    {
                        newnarrValue = NarrowValue;
                        int temp;
                        // For example, a 4:3 slide of 720 by 540 points on a 1024 by 600 device
                        // has a ratio of 133, below the device's 170. Narrow 600 is kept and the
                        // width becomes 720 × 600 / 540 = 800.
                        temp = (int)(ppt.PageSetup.SlideWidth * (float.Parse(NarrowValue) / ppt.PageSetup.SlideHeight));
                        newwideValue = temp.ToString();
                    }
                }
            }

            // The fitted sizes, not the raw arguments, go into the top-level XML and into both
            // builders. With letterBox they are the raw arguments unchanged.
            df.createFolioXml(folioRootPath, PublicationName, FolioNumber, newwideValue, newnarrValue, Orientation, Binding, ViewerVersion);
            df.createMimeType(folioRootPath);

            // String CompareTo is 0 only for the exact text, so "pdf" matches neither builder.
            if (AssetType.CompareTo("PDF") == 0)
                createPDFContent2(ppt, df, folioRootPath, PublicationName, AuthorName, newwideValue, newnarrValue, Orientation, Binding, miniFolios, Interactive, log);
            else if (AssetType.CompareTo("Raster") == 0)
                createRasterContent1(ppt, df, folioRootPath, PublicationName, AuthorName, newwideValue, newnarrValue, Orientation, Binding, miniFolios, Interactive, log);

            // The top-level XML is closed only after every article has been added by the builder.
            df.endFolioXml();
            string[] pathList = { folioRootPath, folioDirPath };
            return pathList;
        }

        /// <summary>
        /// Builds the state overlay for an animated slide in the raster builder. An outer container
        /// holds one state per click-started animation group plus an initial state, the first frame
        /// is shown as an image, and createMovingImage2 adds the frame sequences. It only works
        /// together with createMovingImage2, which continues inside the containers opened here.
        /// </summary>
        private static void createAnimationOverlay(Microsoft.Office.Interop.PowerPoint.Presentation ppt, PageFolioXML f, Microsoft.Office.Interop.PowerPoint.Slide sld, string overlayPath, string videoFileName, int[] frameCount, string id, int[] animationNumWithPrevious, Log log)
        {


            //en: create xml code
            f.addOverlay_Container(id, deviceWidth, deviceHeight);
            // One id per animation group plus one for the initial state is the most that can be
            // used, because only click-triggered groups take an id.
            String[] ids = new String[animationNumWithPrevious.Length + 1];
            float rate = 0;//en: To get the xyz
            int n = 0;
            int next = 1;

            // MainSequence is 1-based. A leading media play, pause or stop effect on a media shape
            // is skipped, so counting starts at effect 2. The same rule is repeated in
            // createMovingImage2 so that both walk the same effects.
            if (sld.TimeLine.MainSequence[1].Shape.Type == Microsoft.Office.Core.MsoShapeType.msoMedia)
            {
                if (sld.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaPlay ||
                        sld.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaPause ||
                           sld.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaStop)
                {
                    next = 2;
                }
            }

            // Each entry in animationNumWithPrevious is the number of effects in one group, so
            // adding it to next jumps to the first effect of the following group.
            for (int i = 0; i < animationNumWithPrevious.Length; i++)
            {
                Microsoft.Office.Interop.PowerPoint.Effect animEffect = sld.TimeLine.MainSequence[next];
                next = next + animationNumWithPrevious[i];

                // Groups chained after or with the previous group join the preceding state and get
                // no id of their own.
                if (animEffect.Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerAfterPrevious ||
                        animEffect.Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerWithPrevious)
                    continue;

                // The index is read before n++ runs, so the first click group gets ids[0] = id +
                // "_0" and n becomes 1. With groups that are click, after-previous, click, the ids
                // become x_0 and x_1, and the line after the loop adds x_2 with n = 2.
                ids[n] = id + "_" + n++;
            }
            // The last id is written even when no group is click-triggered, so ids[0] always
            // exists for the initial container.
            ids[n] = id +"_"+n;

            // rate stays 0 here, and n is the number of click-started states.
            f.addOverlay_1stData(ids, rate, n);
            f.addOverlay_Children();
            f.addOverlay_Container(ids[0], deviceWidth, deviceHeight);
            f.addOverlay_AnimateData();
            f.addOverlay_Children();

            int prev = 0;

            // next is reset so the check below looks at the first real animation effect, not the
            // one the loop stopped on.
            next = 1;
            if (sld.TimeLine.MainSequence[1].Shape.Type == Microsoft.Office.Core.MsoShapeType.msoMedia)
            {
                if (sld.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaPlay ||
                         sld.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaPause ||
                            sld.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaStop)
                {
                    next = 2;
                }
            }
            // prev is 1 when the first effect runs on its own, after or with the previous one,
            // rather than waiting for a click.
            if (sld.TimeLine.MainSequence[next].Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerAfterPrevious ||
                        sld.TimeLine.MainSequence[next].Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerWithPrevious)
            {
                prev = 1;
            }

            // Shows the first frame extracted into images\1 as the initial picture. The name has
            // the form video{slide}_00001 and must match how the frames were written.
            f.imageOverlay(ids[0], prev, FramePerSec, "video" + sld.SlideNumber + "_00001", "OverlayResources/images/1/video" + sld.SlideNumber + "_00001.jpg", deviceWidth, deviceHeight);

            // createMovingImage2 closes and reopens containers as it goes, so the five closes
            // below apply to whatever it leaves open.
            createMovingImage2(ppt, f, sld, ids, overlayPath + @"\images\", videoFileName, frameCount);

            // The number of endElement calls here must stay in step with the addOverlay_* calls
            // above and with the closes made inside createMovingImage2.
            f.endElement();
            f.endElement();
            f.endElement();
            f.endElement();
            f.endElement();
        }

        /// <summary>
        /// Adds one frame sequence per animation group under the state containers that
        /// createAnimationOverlay opened. Click-started groups close the current state and open the
        /// next id; chained groups are appended to the current state.
        /// </summary>
        private static void createMovingImage2(Microsoft.Office.Interop.PowerPoint.Presentation ppt, PageFolioXML f, Microsoft.Office.Interop.PowerPoint.Slide s, string[] ids, string Path, string videoFileName, int[] framecount)
        {

            // rate codes the trigger: 1 for a click, 2 for after-previous, 3 for with-previous, 0
            // for any other trigger.
            int rate = 0;
            int prev = 0;
            int count = 1;
            string containerId = null;

            Animation animation = new Animation();
            int next = 1;
            // Uses the same leading-media skip as the caller so that group i here is the same
            // effect group as there.
            if (s.TimeLine.MainSequence[1].Shape.Type == Microsoft.Office.Core.MsoShapeType.msoMedia)
            {
                if (s.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaPlay ||
                        s.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaPause ||
                            s.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaStop)
                {
                    next = 2;
                }
            }
            // Must give the same group sizes the caller used to size ids, or ids[count2] can go
            // past the ids that were filled.
            int[] animationNumWithPrevious = animation.getAnimaitonNumWithPrevious(s);

            // count2 starts at 1 because ids[0] is the initial state already opened by the caller.
            int count2 = 1;
            for (int i = 0; i < animationNumWithPrevious.Length; i++)
            {

                // For example, with groups that are click, after-previous, click: i = 0 opens x_1
                // with frames from folder 1; i = 1 appends x_1_movie from folder 2; i = 2 opens
                // x_2 with folder 3.
                containerId = ids[count2];
                Microsoft.Office.Interop.PowerPoint.Effect animEffect = s.TimeLine.MainSequence[next];
                next = next + animationNumWithPrevious[i]; 

                //en: Condition of execution of Animation
                if (animEffect.Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerOnShapeClick ||
                        animEffect.Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerOnPageClick)
                {
                    rate = 1;
                }
                else if (animEffect.Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerAfterPrevious)
                {
                    rate = 2;
                }
                else if (animEffect.Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerWithPrevious)
                {
                    rate = 3;
                }
                else
                {
                    rate = 0;
                }

                // Frames for group i are read from the folder numbered i + 1, as in
                // "...\images\3\" for the third group.
                String newPath = Path + count + @"\";


                // A chained group plays inside the state that is already open, so its id comes
                // from the previous state id, ids[count2 - 1].
                if (rate == 2 || rate == 3)
                {
                    // framecount[count - 1] is the number of frames extracted for this group.
                    f.overlayAsset((ids[count2 - 1] + "_movie"), newPath, videoFileName, prev, FramePerSec, rate, 0, 0, deviceWidth, deviceHeight, framecount[count -1], count);
                }
                else
                {
                    // Five closes end the current state before the next click-started state is
                    // opened at the same nesting depth.
                    f.endElement();
                    f.endElement();
                    f.endElement();
                    f.endElement();
                    f.endElement();

                    f.addOverlay_Container(containerId, deviceWidth, deviceHeight);
                    f.addOverlay_AnimateData();
                    f.addOverlay_Children();


                    // count2 moves forward only here, so it counts the click states opened so far.
                    f.addOverlay_360((containerId + "_movie"), newPath, videoFileName, prev, FramePerSec, rate, deviceWidth, deviceHeight, framecount[count - 1], count);
                    count2++;
                }

                count++;
            }
        }

        //en: Hyperlink judgment
        private static bool hasHyperLink(Microsoft.Office.Interop.PowerPoint.Slide s)
        {
            // The result depends only on whether the slide has any hyperlink; the switch below
            // matches types but changes nothing.
            if (s.Hyperlinks.Count > 0)
            {
                foreach (Microsoft.Office.Interop.PowerPoint.Hyperlink hyperlink in s.Hyperlinks)
                {
                    switch (hyperlink.Type)
                    {
                        case Microsoft.Office.Core.MsoHyperlinkType.msoHyperlinkRange:
                            break;
                        case Microsoft.Office.Core.MsoHyperlinkType.msoHyperlinkShape:
                            break;
                        case Microsoft.Office.Core.MsoHyperlinkType.msoHyperlinkInlineShape:
                            break;
                    }
                }
                return true;
            }
            return false;
        }

        //en: Get the play setting of the first audio on the slide, -1 when there is none
        private static int hasAudioContent(Microsoft.Office.Interop.PowerPoint.Slide s)
        {
            //en: It is used to find the Object of Microsoft PowerPoint.
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in s.Shapes)
            {
                //en: used to judge whether maltimedia and MediaType that exist as audio are included or not.
                if ((shape.Type == Microsoft.Office.Core.MsoShapeType.msoMedia) && (shape.MediaType == Microsoft.Office.Interop.PowerPoint.PpMediaType.ppMediaTypeSound))
                {
                    // Returns the StopAfterSlides play setting of the first sound shape found in
                    // shape order. Later sound shapes are not looked at. LinkAudio1 receives this
                    // value as its c argument.
                    int duration = shape.AnimationSettings.PlaySettings.StopAfterSlides;
                    return duration;
                }
            }

            return -1;
        }

        //en: Shape Hyperlink judgment1
        private static bool HyperLinkInShape(PageFolioXML f, Microsoft.Office.Interop.PowerPoint.Shape shape, int slideCount, int slideNumber, float x, float y, float w, float h)
        {
            Console.WriteLine("HyperLinkInShape: " + shape.Type.ToString());
            // prev holds the target slide number for the navigation cases below.
            int prev = 1;
            // Each ActionSetting of the shape is handled on its own, so a shape with link actions
            // on both of its settings gets two overlays with the same rectangle.
            foreach (Microsoft.Office.Interop.PowerPoint.ActionSetting action in shape.ActionSettings)
            {
                String href = null;
                switch (action.Action)
                {
                    case Microsoft.Office.Interop.PowerPoint.PpActionType.ppActionHyperlink:
                        // An external Address takes priority over an in-document SubAddress.
                        if (action.Hyperlink.Address != null)
                            href = action.Hyperlink.Address;
                        else if (action.Hyperlink.SubAddress != null)
                        {
                            // The second comma-separated field is parsed as the target slide
                            // number. A SubAddress with fewer than two fields throws
                            // IndexOutOfRangeException, and a non-numeric field throws
                            // FormatException, which stops the caller.
                            String targetSlide = action.Hyperlink.SubAddress;
                            String[] targetSlideStr = targetSlide.Split(',');
                            if (multiSlideInArticle)
                            {
                                href = "navto://slide0001";
                                if ((Int32.Parse(targetSlideStr[1]) - 1) > 0)
                                {
                                    href += "#" + (Int32.Parse(targetSlideStr[1]) - 1);
                                }
                            }
                            else
                            {
                                href = "navto://" + string.Format("slide{0:0000}", (Int32.Parse(targetSlideStr[1])));
                            }
                        }
                        break;
                    case Microsoft.Office.Interop.PowerPoint.PpActionType.ppActionFirstSlide:
                        // The first slide link is the same in both modes because slide0001 page 0
                        // is the first slide.
                        href = "navto://" + string.Format("slide{0:0000}", 1);
                        break;
                    case Microsoft.Office.Interop.PowerPoint.PpActionType.ppActionLastSlide:
                        prev = slideCount;
                        if (multiSlideInArticle)
                        {
                            href = "navto://slide0001";
                            if ((prev - 1) > 0)
                            {
                                href += "#" + (prev - 1);
                            }
                        }
                        else
                        {
                            href = "navto://" + string.Format("slide{0:0000}", (prev));
                        }
                        break;
                    case Microsoft.Office.Interop.PowerPoint.PpActionType.ppActionNextSlide:
                        // The next slide is clamped to the last one, so slide 8 of 8 links to
                        // itself.
                        prev = slideCount;
                        if (slideNumber < slideCount) prev = slideNumber + 1;
                        if (multiSlideInArticle)
                        {
                            href = "navto://slide0001";
                            if ((prev - 1) > 0)
                            {
                                href += "#" + (prev - 1);
                            }
                        }
                        else
                        {
                            href = "navto://" + string.Format("slide{0:0000}", (prev));
                        }
                        break;
                    case Microsoft.Office.Interop.PowerPoint.PpActionType.ppActionPreviousSlide:
                        // The previous slide is clamped to 1, so slide 1 links to itself.
                        prev = 1;
                        if (slideNumber > 1) prev = slideNumber - 1;
                        if (multiSlideInArticle)
                        {
                            href = "navto://slide0001";
                            if ((prev - 1) > 0)
                            {
                                href += "#" + (prev - 1);
                            }
                        }
                        else
                        {
                            href = "navto://" + string.Format("slide{0:0000}", (prev));
                        }
                        break;
                    case Microsoft.Office.Interop.PowerPoint.PpActionType.ppActionNone:
                        break;
                }
                // Actions such as ppActionNone leave href null and add nothing. The rectangle is
                // the one the caller already scaled into page pixels.
                if (href != null)
                {
                    f.addOverlay_HyperLink(shape.Name, href, x, y, w, h);
                }
            }
            // The result is true whether or not any link was written.
            return true;
        }

        //en: Folio file delete
        private static void deleteFiles(string fileName, Log log)
        {
            // A delete failure is logged and printed but not rethrown, so the caller goes on to
            // the next step.
            if (File.Exists(fileName))
            {
                try { File.Delete(fileName); }
                catch (Exception err) { log.logUpdate("Can not delete a " + fileName + " : " + err.Message); Console.WriteLine("Can not delete a " + fileName + " : " + err.Message);}
            }
        }

        /// <summary>
        /// Returns a display label for a shape type, or "" for a type not listed. It is an instance
        /// method, so a static caller would need a Program object to use it.
        /// </summary>
        private string getShapeTypeName(Microsoft.Office.Core.MsoShapeType type) 
        {
            string rtn = "";
            switch (type)
            {
                case Microsoft.Office.Core.MsoShapeType.msoAutoShape:
                    rtn = "AutoShape";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoCallout:
                    rtn = "Callout";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoCanvas:
                    rtn = "Canvas";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoChart:
                    rtn = "Chart";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoComment:
                    rtn = "Comment";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoDiagram:
                    rtn = "Diagram";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoEmbeddedOLEObject:
                    rtn = "EmbeddedOLEObject";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoFormControl:
                    rtn = "FormControl";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoFreeform:
                    rtn = "FreeForm";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoGroup:
                    rtn = "Group";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoInk:
                    rtn = "Ink";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoInkComment:
                    rtn = "InkComment";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoLine:
                    rtn = "Line";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoLinkedOLEObject:
                    rtn = "LinkedOLE";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoLinkedPicture:
                    rtn = "Pictures";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoMedia:
                    rtn = "Media";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoOLEControlObject:
                    rtn = "OLEControlObject";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoPicture:
                    rtn = "Picture";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoPlaceholder:
                    rtn = "PlaceHolder";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoScriptAnchor:
                    rtn = "ScriptAnchor";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoShapeTypeMixed:
                    rtn = "TypeMixed";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoSlicer:
                    rtn = "Slider";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoSmartArt:
                    rtn = "SmartArt";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoTable:
                    rtn = "Table";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoTextBox:
                    rtn = "TextBox";
                    break;
                case Microsoft.Office.Core.MsoShapeType.msoTextEffect:
                    rtn = "TextEffect";
                    break;
            }
            return rtn;
        }

        private static void createRasterContent1(Microsoft.Office.Interop.PowerPoint.Presentation ppt, DocFolioXML df, String folioRootPath, String title, String author, String wide, String narrow, String orientation, String binding, String miniFolios, string interactive, Log log)
        {
            // Builds one raster article per visible slide. It works out the letterboxed picture
            // size, then for each slide exports the page PNG and thumbnails, writes the page XML
            // and overlays, packs the article into miniFolios and leaves a slideNNNN.log marker.
            int rw, rh;
            String stackResources = "";
            String overlayResources = "";

            int scrub1Width, scrub1Height, thumb2Width, thumb2Height;

            // One article per slide, so links must name the slide's own article.
            multiSlideInArticle = false;

            float wideFloat, narrowFloat;
            int currentPerspective;
            int newPerspective;

            // rw and rh end up as the pixel size of the slide picture fitted inside the page of
            // wideFloat by narrowFloat.
            if (ppt.PageSetup.SlideWidth > ppt.PageSetup.SlideHeight)
            {
                wideFloat = float.Parse(wide);
                narrowFloat = float.Parse(narrow);
                // When folioMaker has already fitted the size (letterBox off), the ratios usually
                // agree. A 960 by 540 slide on a 1024 by 576 page gives 177 for both, so the slide
                // fills the page.
                currentPerspective = (int)((wideFloat / narrowFloat) * 100f);

                newPerspective = (int)((ppt.PageSetup.SlideWidth / ppt.PageSetup.SlideHeight) * 100f);
                if (newPerspective != currentPerspective)
                {
                    if (newPerspective > currentPerspective)
                    {
                        rw = (int)(wideFloat);
                        // The slide is relatively wider, so it takes the full width. On a 1024 by
                        // 768 page, a 960 by 540 slide becomes 1024 by 576.
                        rh = (int)(ppt.PageSetup.SlideHeight * (wideFloat / ppt.PageSetup.SlideWidth));
                    }
                    else
                    {
                        rw = (int)(ppt.PageSetup.SlideWidth * narrowFloat / ppt.PageSetup.SlideHeight);
                        rh = (int)(narrowFloat);
                    }
                }
                else
                {
                    rw = (int)(wideFloat);
                    rh = (int)(narrowFloat);
                }

            }
            else
            {   
                // For a portrait slide the names swap meaning: wideFloat is the page width taken
                // from the narrow argument, and narrowFloat is the page height taken from the wide
                // argument.
                narrowFloat = float.Parse(wide);
                wideFloat = float.Parse(narrow);
                currentPerspective = (int)((narrowFloat / wideFloat) * 100f);
                newPerspective = (int)((ppt.PageSetup.SlideHeight / ppt.PageSetup.SlideWidth) * 100f);
                if (newPerspective != currentPerspective)
                {
                    if (newPerspective > currentPerspective)
                    {
                        rh = (int)(narrowFloat);
                        rw = (int)(narrowFloat / ppt.PageSetup.SlideHeight * ppt.PageSetup.SlideWidth);
                    }
                    else
                    {
                        rh = (int)(wideFloat / ppt.PageSetup.SlideWidth * ppt.PageSetup.SlideHeight);
                        rw = (int)wideFloat;
                    }
                }
                else
                {
                    rw = (int)(wideFloat);
                    rh = (int)(narrowFloat);
                }
                
            }

            // Thumbnail and scrub images are a quarter of the picture size, for example 256 by 144
            // for 1024 by 576. Integer division drops any remainder.
            scrub1Width = thumb2Width = rw / 4;
            scrub1Height = thumb2Height = rh / 4;

            Microsoft.Office.Interop.PowerPoint._Application pptApplication = ppt.Application;
            // A second presentation is created without a window to hold the letterboxed copies. It
            // is closed once at the end of this method.
            Microsoft.Office.Interop.PowerPoint._Presentation presentation1 = (Microsoft.Office.Interop.PowerPoint._Presentation)pptApplication.Presentations.Add(Microsoft.Office.Core.MsoTriState.msoFalse);
            // Copies are made only when the ratios differ; otherwise slides are exported straight
            // from the source.
            if (newPerspective != currentPerspective)
            {
                presentation1.PageSetup.SlideWidth = wideFloat;
                presentation1.PageSetup.SlideHeight = narrowFloat;
                int ii = 1;
                // Every slide, hidden ones included, is copied in order starting at 1, so
                // presentation1.Slides[k] later matches ppt.Slides[k].
                foreach (Slide slide in ppt.Slides)
                {
                    // One temp BMP path is reused for every slide, so it is removed before the
                    // export and again after the picture is inserted.
                    if (File.Exists(Path.GetTempPath() + "Slide.bmp"))
                        File.Delete(Path.GetTempPath() + "Slide.bmp");
                    slide.Export(Path.GetTempPath() + "Slide.bmp", "bmp", rw, rh);
                        Microsoft.Office.Interop.PowerPoint.CustomLayout layout = presentation1.SlideMaster.CustomLayouts[Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutTitleOnly];
                    Microsoft.Office.Interop.PowerPoint.Slide slide1 = presentation1.Slides.AddSlide(ii, layout);
                    Color RGB = Color.Black;
                    int black = ColorTranslator.ToOle(RGB);

                    slide1.FollowMasterBackground = Microsoft.Office.Core.MsoTriState.msoFalse;
                    slide1.Background.Fill.Background();
                    slide1.Background.Fill.ForeColor.RGB = black;

                    // The picture is centred on a black background. A 1024 by 576 picture on a
                    // 1024 by 768 page sits at left 0 and top 96.
                    slide1.Shapes.AddPicture(Path.GetTempPath() + "Slide.bmp",
                        Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue,
                            (wideFloat - rw)/2, (narrowFloat - rh)/2, rw, rh);

                    File.Delete(Path.GetTempPath() + "Slide.bmp");
                    
                    
                    ii = ii + 1;
                }
            }


            // Only the exact text "Enable" turns overlays on.
            bool interactiveEnable = false;
            if (interactive.CompareTo("Enable") == 0)
            {
                interactiveEnable = true;
            }

            FolioBuild2 folioBuild = new FolioBuild2();
            Animation animation = new Animation();
            PageFolioXML f = new PageFolioXML();

            // k is the 1-based slide index, which also names the article folder, as in slide0003.
            for (int k = 1; k <= ppt.Slides.Count; k++)
            {
                string newfolioName = string.Format(@"slide{0:0000}", k);
                string folioDir = folioRootPath + SEPARATOR + newfolioName;

                //ia: (404) Check if slide exists in pptx, but is hidden. Folio will not be generated for a hidden slide.
                string dummyLog = folioDirPath + SEPARATOR + newfolioName + ".log";
                // A hidden slide gets only an empty progress marker and no folder, XML entry or
                // .folio, so article numbers can skip.
                if (ppt.Slides[k].SlideShowTransition.Hidden == MsoTriState.msoTrue)
                {
                    FileStream fs1 = new FileStream(dummyLog, FileMode.Create, FileAccess.Write);//en: Create and open as rw start the log
                    fs1.Close();
                    continue;
                }

                if (!Directory.Exists(folioDir))
                    Directory.CreateDirectory(folioDir);

                // Registers the article in the top-level XML before its own files are written.
                df.addFolioXml(newfolioName);

                stackResources = folioDir + SEPARATOR + STACKRESOURCES;
                if (!Directory.Exists(stackResources))
                {
                    Directory.CreateDirectory(stackResources);
                }

                overlayResources = folioDir + SEPARATOR + OVERLAYRESOURCES;
                if (!Directory.Exists(overlayResources))
                {
                    Directory.CreateDirectory(overlayResources);
                }

                // Pages are exported from the letterboxed copy when one exists, so the bars are
                // part of the images.
                if (newPerspective != currentPerspective)
                {
                    // thumb and scrub use the same quarter size, because the width and height
                    // variables were set together above.
                    presentation1.Slides[k].Export(stackResources + SEPARATOR + "thumb.jpg", JPG_SUFFIX, scrub1Width, scrub1Height);
                    presentation1.Slides[k].Export(stackResources + SEPARATOR + "scrub.jpg", JPG_SUFFIX, thumb2Width, thumb2Height);
                    // The table-of-contents image has a fixed 70 by 70 size whatever the page
                    // shape.
                    presentation1.Slides[k].Export(stackResources + SEPARATOR + "toc.jpg", JPG_SUFFIX, 70, 70);
                    // The full page image is named after the article, for example slide0003.png,
                    // and is the asset referenced below when the slide has no animation.
                    presentation1.Slides[k].Export(folioDir + SEPARATOR + newfolioName + "." + ASSET_RASTER_FORMAT, ASSET_RASTER_FORMAT, (int)wideFloat, (int)narrowFloat);
                }
                else
                {
                    ppt.Slides[k].Export(stackResources + SEPARATOR + "thumb.jpg", JPG_SUFFIX, scrub1Width, scrub1Height);
                    ppt.Slides[k].Export(stackResources + SEPARATOR + "scrub.jpg", JPG_SUFFIX, thumb2Width, thumb2Height);
                    ppt.Slides[k].Export(stackResources + SEPARATOR + "toc.jpg", JPG_SUFFIX, 70, 70);
                    ppt.Slides[k].Export(folioDir + SEPARATOR + newfolioName + "." + ASSET_RASTER_FORMAT, ASSET_RASTER_FORMAT, (int)wideFloat, (int)narrowFloat);
                }

                Microsoft.Office.Interop.PowerPoint.Slide s = ppt.Slides[k];

                System.Console.WriteLine("Creating the Raster folio from Slide #" + k + " .....");

                // type starts as "pdf" but both branches below set it to "raster". The asset name
                // still ends in ".pdf" and is listed in the package properties.
                string type = "pdf";
                string overlay = "";
                string asset = @"asset" + s.SlideNumber + "." + type;
                string assetTarget = "StackResources/" + asset;

                if (animation.HasAnimationInSlide(s) && interactiveEnable == true)
                {
                    // Animated pages with overlays on use the first extracted animation frame as
                    // their page image.
                    type = "raster";
                    overlay = @"OverlayResources/images/1/video" + s.SlideNumber + "_00001" + "." + ANIME_RASTER_FORMAT;
                }
                else
                {
                    type = "raster";
                    overlay = newfolioName + "." + ASSET_RASTER_FORMAT;
                }


                //-------------------------------------------------------------------------//
                //MetaINF
                //en: Folio.pkg Create Setting - Create Start
                MetaINF met = new MetaINF();
                // The package list is started here and closed by endPkgProperties only after the
                // overlays are written.
                met.createPkgProperties(folioDir);

                //en: Copy the files to xml
                met.addPkgProperties("Folio.xml");
                // These entries list the XML, the asset reference and the thumbnails. The toc
                // image is not added to the package list in this builder.
                met.addPkgProperties(assetTarget);
                met.addPkgProperties("StackResources/thumb.jpg");
                met.addPkgProperties("StackResources/scrub.jpg");
                //-------------------------------------------------------------------------//


                String powerpointOrientation = null;
                // The value stays null for any orientation other than the three listed here.
                switch (ppt.PageSetup.SlideOrientation)
                {
                    case Microsoft.Office.Core.MsoOrientation.msoOrientationHorizontal:
                        powerpointOrientation = "horizontal";
                        break;
                    case Microsoft.Office.Core.MsoOrientation.msoOrientationVertical:
                        powerpointOrientation = "vertical";
                        break;
                    case Microsoft.Office.Core.MsoOrientation.msoOrientationMixed:
                        powerpointOrientation="mixed";
                        break;
                }
                f.createFolioXml(folioDir, newfolioName, title, wide, narrow, orientation, binding,powerpointOrientation, ViewerVersion);

                //----- Create a New Overlay from Overlay -------//
                string title1 = "";
                // A slide without a title placeholder throws here; the error is logged and the
                // title stays "".
                try
                {
                    title1 = s.Shapes.Title.TextFrame.TextRange.Text;
                }
                catch (Exception err)
                {
                    log.logUpdate(err.Message);
                }

                // Contents, regions, assets and then overlay must open in this order for the
                // closes further down to match.
                f.startConents("StackResources/toc.jpg");
                f.addRegions((int)wideFloat, (int)narrowFloat, title1, author);
                f.addAssets(overlay, overlay, type, (int)wideFloat, (int)narrowFloat, "StackResources/thumb.jpg", "StackResources/scrub.jpg");
                f.startOverlay();

                if (interactiveEnable == true)
                {
                    if (animation.HasAnimationInSlide(s))
                    {
                        System.Console.WriteLine("    Find the Animation Contents.");
                        // The rendered video is kept outside the article folder, so it is not
                        // packed with the article and is deleted after its frames are extracted.
                        string videoDirPath = folioDirPath + @"\video";
                        if (!Directory.Exists(videoDirPath))
                            Directory.CreateDirectory(videoDirPath);

                        string videoFileName = videoDirPath + @"\video" + s.SlideNumber + ".wmv";
                        String inputFileName = stackResources + SEPARATOR + asset;
                        String outputFileName = overlayResources + SEPARATOR + "overlay" + s.SlideNumber + "." + ASSET_RASTER_FORMAT;
                        animation.createAnimationVideo(ppt, s, videoFileName, inputFileName, outputFileName, (int)wideFloat, (int)narrowFloat, FramePerSec, log);
                        // The frames are extracted into OverlayResources\images\N\ folders, and
                        // framecount gives the number of frames per animation group for the
                        // overlay helpers.
                        int[] framecount = animation.getFramesFromVideo2(videoFileName, overlayResources + @"\images\", (int)wideFloat, (int)narrowFloat, rw, rh, FramePerSec, s, ANIME_RASTER_FORMAT, log);
                        int[] animaitonNumWithPrevious = animation.getAnimaitonNumWithPrevious(s);

                        String originFileName = Path.GetFileName(ppt.FullName);
                        String[] animValue = originFileName.Split('.');
                        // For example, "deck.pptx" slide 3 gives "deck_3", which is the prefix of
                        // every state id in this slide's overlay.
                        String animationName = animValue[0] + "_" + s.SlideNumber;

                        createAnimationOverlay(ppt, f, s, overlayResources, videoFileName, framecount, animationName, animaitonNumWithPrevious, log);
                        deleteFiles(videoFileName, log);


                        // These three closes end the elements left open after
                        // createAnimationOverlay.
                        f.endElement();
                        f.endElement();
                        f.endElement();

                        // One button is added for the first click-triggered effect, and break
                        // stops after it. Slides whose effects all run automatically get no
                        // button.
                        foreach (Microsoft.Office.Interop.PowerPoint.Effect pptEffect in s.TimeLine.MainSequence)
                        {

                            if (pptEffect.Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerOnPageClick ||
                                    pptEffect.Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerOnShapeClick)
                            {
                                // The values are a twentieth and nine tenths of the page size. On
                                // a 1024 by 768 page the arguments are 51, 38, 922 and 692.
                                f.buttonOverlay(overlayResources + @"\button.png", animationName, (int)wideFloat / 10 / 2, (int)narrowFloat / 10 / 2,
                                        (int)wideFloat - ((int)wideFloat / 10), (int)narrowFloat - ((int)narrowFloat / 10), log);
                                break;
                            }
                        }

                        // The height argument is an eighth of the page height, for example 96 for
                        // 768.
                        f.returnLib("BackLib", overlayResources + @"\backLib.png", (int)wideFloat, (int)narrowFloat / 8, log);
                    }

                    // The offsets are where the letterboxed picture sits on the page, so media and
                    // link rectangles line up with the slide image. For 1024 by 576 on 768 they
                    // are 0 and 96.
                    createInteractiveOverlay1(ppt, f, s, overlayResources, ((int)wideFloat - rw)/2, ((int)narrowFloat - rh)/2, rw, rh, log);

                }

                // These closes end the overlay, contents and their parents opened by startConents
                // and startOverlay, before the page XML is finished.
                f.endElement();
                f.endElement();
                f.endElement();
                f.endElement();
                f.endFolioXML();

                met.endPkgProperties();
                df.createMimeType(folioDir);
                // Each visible slide becomes its own .folio, named like its folder, inside
                // miniFolios.
                folioBuild.CompressZip(folioDir, miniFolios + @"\" + newfolioName + ".folio");

                log.logUpdate(@"Slide " + k + " of " + ppt.Slides.Count + " : Completed");
                // The marker is written only after the slide's .folio is made, so its presence
                // means that slide finished.
                FileStream fs2 = new FileStream(dummyLog, FileMode.Create, FileAccess.Write);//en: Create and open as rw start the log
                fs2.Close();
            }

            // The letterbox presentation is closed even when no copies were made.
            presentation1.Close();
        }

        //en: Create Animation Overlay1
        private static void createAnimationOverlay1(Microsoft.Office.Interop.PowerPoint.Presentation ppt, PageFolioXML f, Microsoft.Office.Interop.PowerPoint.Slide sld, string overlayPath, string videoFileName, int[] frameCount, string id, int[] animationNumWithPrevious, int cx, int cy, int width, int height, string animationBackground, Log log)
        {
            //en: create xml code
            f.addOverlay_Image1(id + "_bg", animationBackground, cx, cy, width, height);
            // Variant of createAnimationOverlay for the PDF builder. A background image and the
            // outer container are placed at the picture's position cx, cy on the stacked page, and
            // the inner containers use coordinates relative to it.
            f.addOverlay_Container1(id, cx,cy,width,height);
            // The ids are built with the same click-group rule as in createAnimationOverlay; see
            // there for a worked example.
            String[] ids = new String[animationNumWithPrevious.Length + 1];
            float rate = 0;//en: To get the xyz
            int n = 0;
            int next = 1;

            if (sld.TimeLine.MainSequence[1].Shape.Type == Microsoft.Office.Core.MsoShapeType.msoMedia)
            {
                if (sld.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaPlay ||
                        sld.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaPause ||
                           sld.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaStop)
                {
                    next = 2;
                }
            }

            for (int i = 0; i < animationNumWithPrevious.Length; i++)
            {
                Microsoft.Office.Interop.PowerPoint.Effect animEffect = sld.TimeLine.MainSequence[next];
                next = next + animationNumWithPrevious[i];

                if (animEffect.Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerAfterPrevious ||
                        animEffect.Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerWithPrevious)
                    continue;

                ids[n] = id + "_" + n++;
            }
            ids[n] = id + "_" + n;

            f.addOverlay_1stData(ids, rate, n);
            f.addOverlay_Children();
            // Inner states sit at 0,0 because they are positioned inside the outer container,
            // which already carries cx and cy.
            f.addOverlay_Container1(ids[0], 0,0,width,height);
            f.addOverlay_AnimateData();
            f.addOverlay_Children();

            int prev = 0;
            next = 1;
            if (sld.TimeLine.MainSequence[1].Shape.Type == Microsoft.Office.Core.MsoShapeType.msoMedia)
            {
                if (sld.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaPlay ||
                         sld.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaPause ||
                            sld.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaStop)
                {
                    next = 2;
                }
            }
            
            if (sld.TimeLine.MainSequence[next].Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerAfterPrevious ||
                        sld.TimeLine.MainSequence[next].Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerWithPrevious)
            {
                prev = 1;
            }

            // For example, slide 7 gives "...\OverlayResources\images\slide0007\".
            // createPDFContent2 extracts this slide's frames into numbered folders here.
            string slidesPath = overlayPath + @"\images\slide" + string.Format(@"{0:D4}", sld.SlideNumber) + @"\"; 
            // The initial state shows a one-frame sequence from folder 0. createPDFContent2 fills
            // that folder by copying the first frame of folder 1.
            f.addOverlay_360_1(
                ids[0] + "_movie",
                slidesPath + @"0\",
                videoFileName,
                0,
                FramePerSec,
                0,
                0,
                0,
                width,
                height,
                1,
                1, ANIME_RASTER_FORMAT);
              

            // createMovingImage3 reads group i's frames from folder i + 1 under the same
            // slidesPath.
            createMovingImage3(ppt, f, sld, ids, slidesPath, videoFileName, frameCount, cx, cy, width, height);

            // These closes must stay in step with the opens above and with the container switching
            // inside createMovingImage3.
            f.endElement();
            f.endElement();
            f.endElement();
            f.endElement();
            f.endElement();
        }

        /// <summary>
        /// Same walk as createMovingImage2, but containers and sequences use positions relative to
        /// the outer container and take the frame file format as an argument. The x and y arguments
        /// are not used in the positions.
        /// </summary>
        private static void createMovingImage3(Microsoft.Office.Interop.PowerPoint.Presentation ppt, PageFolioXML f, Microsoft.Office.Interop.PowerPoint.Slide s, string[] ids, string path, string videoFileName, int[] framecount, int x, int y, int width, int height)
        {
            int rate = 0;
            int prev = 0;
            int count = 1;
            string containerId = null;

            Animation animation = new Animation();
            int next = 1;
            if (s.TimeLine.MainSequence[1].Shape.Type == Microsoft.Office.Core.MsoShapeType.msoMedia)
            {
                if (s.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaPlay ||
                        s.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaPause ||
                            s.TimeLine.MainSequence[1].EffectType == Microsoft.Office.Interop.PowerPoint.MsoAnimEffect.msoAnimEffectMediaStop)
                {
                    next = 2;
                }
            }
            // The group sizes must match the ones the caller used to build ids.
            int[] animationNumWithPrevious = animation.getAnimaitonNumWithPrevious(s);

            int count2 = 1;
            for (int i = 0; i < animationNumWithPrevious.Length; i++)
            {

                containerId = ids[count2];
                Microsoft.Office.Interop.PowerPoint.Effect animEffect = s.TimeLine.MainSequence[next];
                next = next + animationNumWithPrevious[i];

                //en: Condition of execution of Animation
                if (animEffect.Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerOnShapeClick ||
                        animEffect.Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerOnPageClick)
                {
                    rate = 1;
                }
                else if (animEffect.Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerAfterPrevious)
                {
                    rate = 2;
                }
                else if (animEffect.Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerWithPrevious)
                {
                    rate = 3;
                }
                else
                {
                    rate = 0;
                }

                // Frames for the i-th group come from folder i + 1 under the slide's path.
                String newPath = path + count + @"\";
                
                if (rate == 2 || rate == 3)
                {
                    f.overlayAsset((ids[count2 - 1] + "_movie"), newPath, videoFileName, prev, FramePerSec, rate, 0, 0, width, height, framecount[count-1], count);
                }

                else
                {
                    f.endElement();
                    f.endElement();
                    f.endElement();
                    f.endElement();
                    f.endElement();

                    f.addOverlay_Container1(containerId,0,0,width,height);
                    f.addOverlay_AnimateData();
                    f.addOverlay_Children();

                    f.addOverlay_360_1((containerId + "_movie"), newPath, videoFileName, prev, FramePerSec, rate, 0, 0, width, height, framecount[count - 1], count, ANIME_RASTER_FORMAT);
                    count2++;
                }

                count++;
            }
        }

        //en: Create Interactive Overlay1
        private static void createInteractiveOverlay1(Microsoft.Office.Interop.PowerPoint.Presentation ppt, PageFolioXML f, Microsoft.Office.Interop.PowerPoint.Slide sld, string overlayPath, int x, int y, int width, int height, Log log)
        {
            // Media overlays are added before link overlays, in the order video, audio, range
            // links, shape links, and this decides their order in the XML. Each check runs one
            // full pass over the slide.
            int check = 0;
            if ((check = hasVideoContent1(sld)) > 0)
            {
                Console.WriteLine("    Find the Video Contents. {0}", check);
                LinkVideo3(ppt, f, sld, overlayPath, x, y, width,height, log);

            }

            if ((check = hasAudioContent1(sld)) > 0)
            {
                Console.WriteLine("    Find the Audio Contents. {0}", check);
                // c is the first sound shape's StopAfterSlides value, and the same value is used
                // for every audio overlay on the slide.
                LinkAudio1(ppt, f, sld, overlayPath, hasAudioContent(sld), x, y, width,height, log);
            }

            if ((check = hasRangeHyperLink1(sld)) > 0)
            {
                Console.WriteLine("    Find the Range hyperLink Contents. {0}", check);
                HyperLinkInTextFrame3(ppt, f, sld,  x, y, width, height);
                
            }

            if ((check = hasShapeHyperLink1(sld)) > 0)
            {
                Console.WriteLine("    Find the Shape hyperLink Contents. {0}", check);
                HyperLinkInObject3(ppt, f, sld, x, y, width, height);
            }

            
        }

        //en: Shape HyperLink judgment2
        private static int hasRangeHyperLink1(Microsoft.Office.Interop.PowerPoint.Slide s)
        {
            // Counts only text-range links; shape links are counted by hasShapeHyperLink1.
            int count = 0;
            foreach (Microsoft.Office.Interop.PowerPoint.Hyperlink hyperlink in s.Hyperlinks)
            {
                switch (hyperlink.Type)
                {
                    case Microsoft.Office.Core.MsoHyperlinkType.msoHyperlinkRange:
                        count++;
                        break;
                }
            }
            return count;
        }

        //en: Shape HyperLink judgment3
        private static int hasShapeHyperLink1(Microsoft.Office.Interop.PowerPoint.Slide s)
        {
            // Counts hyperlinks attached to whole shapes.
            int count = 0;
            foreach (Microsoft.Office.Interop.PowerPoint.Hyperlink hyperlink in s.Hyperlinks)
            {
                switch (hyperlink.Type)
                {
                    case Microsoft.Office.Core.MsoHyperlinkType.msoHyperlinkShape:
                        count++;
                        break;
                }
            }
            return count;
        }




        //en: Video content judgment after HyperLink judgment
        private static int hasVideoContent1(Microsoft.Office.Interop.PowerPoint.Slide s)
        {
            // Counts movie media shapes; any count above 0 makes the caller run LinkVideo3.
            int count = 0;
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in s.Shapes)
            {
                if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoMedia && shape.MediaType == Microsoft.Office.Interop.PowerPoint.PpMediaType.ppMediaTypeMovie)
                {
                    count++;
                }
            }
            return count;
        }


        //en: Audio content judgment after Hyperlink judgment
        private static int hasAudioContent1(Microsoft.Office.Interop.PowerPoint.Slide s)
        {
            // Returns 1 as soon as a sound shape is found and 0 otherwise; it is a presence check,
            // not a count.
            int count = 0;
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in s.Shapes)
            {
                if ((shape.Type == Microsoft.Office.Core.MsoShapeType.msoMedia) && (shape.MediaType == Microsoft.Office.Interop.PowerPoint.PpMediaType.ppMediaTypeSound))
                {
                    //audio length
                    int duration = shape.AnimationSettings.PlaySettings.StopAfterSlides;

                    count++;
                    break;
                }
            }
            return count;
        }


        
        //en: Range HyperLink
        private static bool HyperLinkInTextFrame3(Microsoft.Office.Interop.PowerPoint.Presentation ppt, PageFolioXML f, Microsoft.Office.Interop.PowerPoint.Slide s, int x, int y, int width, int height)
        {
            // Shapes with a text frame are scanned as text, and table shapes cell by cell. Group
            // shapes match neither test, so links in grouped text are not found here.
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in s.Shapes)
            {
                if (shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                    DoYouFindAHyperLinkInRange1(ppt, f, shape, shape.TextFrame.TextRange, 0, 0, s, x, y, width, height);
                else if (shape.HasTable == Microsoft.Office.Core.MsoTriState.msoTrue)
                    DoYouFindAHyperLinkInTable1(ppt, f, shape, s, x, y, width, height);

            }
            // The result is false whatever was found.
            return false;
        }

        /// <summary>
        /// Scales each text run's bounds from slide points into the target area and adds a link
        /// overlay for every link action found. topOffset and leftOffset shift table cell text by
        /// the table's position.
        /// </summary>
        private static bool DoYouFindAHyperLinkInRange1(Microsoft.Office.Interop.PowerPoint.Presentation ppt, PageFolioXML f, Microsoft.Office.Interop.PowerPoint.Shape shape, Microsoft.Office.Interop.PowerPoint.TextRange textRanger, float topOffset, float leftOffset, Microsoft.Office.Interop.PowerPoint.Slide s, int cx, int cy, int cwidth, int cheight)
        {
            bool foundTextRange = false;
            float pageHeight = ppt.PageSetup.SlideHeight;
            float pageWidth = ppt.PageSetup.SlideWidth;
            int targetSlideNum = 1;
            int pageCount = ppt.Slides.Count;
            int currentSlideNum = s.SlideNumber;
            int overlayCount = 1;
            foreach (Microsoft.Office.Interop.PowerPoint.TextRange tr in textRanger)
            {
                // For example, on a 960-point slide drawn 1024 pixels wide at cx 0, a run at
                // BoundLeft 480 maps to x 512.
                float ox = cwidth * (tr.BoundLeft + leftOffset) / pageWidth + cx;
                float oy = cheight * (tr.BoundTop + topOffset) / pageHeight + cy;
                float ow = cwidth * tr.BoundWidth / pageWidth;
                float oh = cheight * tr.BoundHeight / pageHeight;

                // Actions are resolved with the same rules as HyperLinkInShape, but the slide
                // numbers come from the presentation.
                foreach (Microsoft.Office.Interop.PowerPoint.ActionSetting action in tr.ActionSettings)
                {
                    String href = null;
                    switch (action.Action)
                    {
                        case Microsoft.Office.Interop.PowerPoint.PpActionType.ppActionHyperlink:
                            if (action.Hyperlink.Address != null)
                                href = action.Hyperlink.Address;
                            else if (action.Hyperlink.SubAddress != null)
                            {
                                String targetSlide = action.Hyperlink.SubAddress;
                                String[] targetSlideStr = targetSlide.Split(',');
                                if (multiSlideInArticle)
                                {
                                    href = "navto://slide0001";
                                    if ((Int32.Parse(targetSlideStr[1]) - 1) > 0)
                                    {
                                        href += "#" + (Int32.Parse(targetSlideStr[1]) - 1);
                                    }
                                }
                                else
                                {
                                    href = "navto://" + string.Format("slide{0:0000}", (Int32.Parse(targetSlideStr[1])));
                                }
                            }
                            break;
                        case Microsoft.Office.Interop.PowerPoint.PpActionType.ppActionFirstSlide:
                            href = "navto://" + string.Format("slide{0:0000}", 1);
                            break;
                        case Microsoft.Office.Interop.PowerPoint.PpActionType.ppActionLastSlide:
                            targetSlideNum = pageCount;
                            if (multiSlideInArticle)
                            {
                                href = "navto://slide0001";
                                if ((targetSlideNum - 1) > 0)
                                {
                                    href += "#" + (targetSlideNum - 1);
                                }
                            }
                            else
                            {
                                href = "navto://" + string.Format("slide{0:0000}", (targetSlideNum));
                            }
                            break;
                        case Microsoft.Office.Interop.PowerPoint.PpActionType.ppActionNextSlide:
                            targetSlideNum = pageCount;
                            if (currentSlideNum < pageCount) targetSlideNum = currentSlideNum + 1;
                            if (multiSlideInArticle)
                            {
                                href = "navto://slide0001";
                                if ((targetSlideNum - 1) > 0)
                                {
                                    href += "#" + (targetSlideNum - 1);
                                }
                            }
                            else
                            {
                                href = "navto://" + string.Format("slide{0:0000}", (targetSlideNum));
                            }
                            break;
                        case Microsoft.Office.Interop.PowerPoint.PpActionType.ppActionPreviousSlide:
                            targetSlideNum = 1;
                            if (currentSlideNum > 1) targetSlideNum = currentSlideNum - 1;
                            if (multiSlideInArticle)
                            {
                                href = "navto://slide0001";
                                if ((targetSlideNum - 1) > 0)
                                {
                                    href += "#" + (targetSlideNum - 1);
                                }
                            }
                            else
                            {
                                href = "navto://" + string.Format("slide{0:0000}", (targetSlideNum));
                            }
                            break;
                        // A mixed action rescans the shape's Characters(-1, -1) range. Links found
                        // there are added by the recursive call, and href stays null here.
                        case Microsoft.Office.Interop.PowerPoint.PpActionType.ppActionMixed:
                            DoYouFindAHyperLinkInRange1(ppt, f, shape, shape.TextFrame.TextRange.Characters(-1,-1), 0, 0, s, cx, cy, cwidth, cheight);
                            break;
                    }
                    if (href != null)
                    {
                        // The id joins the shape name, a running count and the position, so
                        // several links in one shape get distinct ids.
                        f.addOverlay_HyperLink(shape.Name + "_" + overlayCount + "_" + ox + "_" + oy, href, ox, oy, ow, oh);
                        overlayCount++;
                    }
                        // The flag becomes true once any action setting has been seen, whether or
                        // not a link was written.
                        foundTextRange = true;
                }
            }
            return foundTextRange;
        }

        //en: Table HyperLink
        private static bool DoYouFindAHyperLinkInTable1(Microsoft.Office.Interop.PowerPoint.Presentation ppt, PageFolioXML f, Microsoft.Office.Interop.PowerPoint.Shape shape, Microsoft.Office.Interop.PowerPoint.Slide s, int cx, int cy, int cwidth, int cheight)
        {
            // Columns are the outer loop, so cells are visited column by column. The table's own
            // Top and Left are passed as offsets for each cell's text.
            for (int col = 1; col <= shape.Table.Columns.Count; col++)
            {
                for (int row = 1; row <= shape.Table.Rows.Count; row++)
                {
                    Microsoft.Office.Interop.PowerPoint.Cell tableCell = shape.Table.Cell(row, col);
                    Microsoft.Office.Interop.PowerPoint.Shape tableShape = tableCell.Shape;
                    if (tableShape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                        DoYouFindAHyperLinkInRange1(ppt, f, shape, tableShape.TextFrame.TextRange, shape.Top, shape.Left, s, cx, cy, cwidth, cheight);
                }

            }
            return true;
        }

        //en: Shape HyperLink judgment1 - Shape
        private static bool HyperLinkInObject3(Microsoft.Office.Interop.PowerPoint.Presentation ppt, PageFolioXML f, Microsoft.Office.Interop.PowerPoint.Slide s, int cx, int cy, int cwidth, int cheight)
        {
            // Each shape's rectangle is scaled from slide points into the target area, the same
            // way as for text runs.
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in s.Shapes)
            {
                float ox = cwidth * shape.Left / ppt.PageSetup.SlideWidth + cx;
                float oy = cheight * shape.Top / ppt.PageSetup.SlideHeight + cy;
                float ow = cwidth * shape.Width / ppt.PageSetup.SlideWidth;
                float oh = cheight * shape.Height / ppt.PageSetup.SlideHeight;

                // Members of a group are each checked, but they get the whole group's rectangle
                // rather than their own.
                if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                {
                    foreach (Microsoft.Office.Interop.PowerPoint.Shape gShape in shape.GroupItems)
                    {
                        HyperLinkInShape(f, gShape, ppt.Slides.Count, s.SlideNumber, ox, oy, ow, oh);

                    }
                }
                else
                    HyperLinkInShape(f, shape, ppt.Slides.Count, s.SlideNumber, ox, oy, ow, oh);

            }
            return true;
        }

        //en: Shape HyperLink judgment2 - Video
        private static void LinkVideo3(Microsoft.Office.Interop.PowerPoint.Presentation ppt, PageFolioXML f, Microsoft.Office.Interop.PowerPoint.Slide s, string overlayPath, int cx, int cy, int cwidth, int cheight, Log log)
        {
            // Only movie shapes with a play action produce overlays. Embedded movies are extracted
            // through VideoGet and linked ones are copied from their source file into
            // OverlayResources.
            Console.WriteLine("    Find the Video3 Contents: " + s.Shapes.Count);
            //---------- Extract to be out of the loop otherwise to overwrite the file from the collection -------//
            int videoCount = 0;
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in s.Shapes)
            {
                float ox = cwidth * shape.Left / ppt.PageSetup.SlideWidth + cx;
                float oy = cheight * shape.Top / ppt.PageSetup.SlideHeight + cy;
                float ow = cwidth * shape.Width / ppt.PageSetup.SlideWidth;
                float oh = cheight * shape.Height / ppt.PageSetup.SlideHeight;
                String outName = null;

                if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoMedia && shape.MediaType == Microsoft.Office.Interop.PowerPoint.PpMediaType.ppMediaTypeMovie)
                {
                    VideoGet get = new VideoGet();

                    foreach (Microsoft.Office.Interop.PowerPoint.ActionSetting action in shape.ActionSettings)
                    {
                        if (action.Action == Microsoft.Office.Interop.PowerPoint.PpActionType.ppActionPlay)
                        {

                            // The extension comes from the shape's name. A shape named "Movie 3"
                            // gives "" and a shape named "clip.mp4" gives ".mp4"; the branches
                            // below add the real extension when it differs.
                            outName = OVERLAYRESOURCES + "/VideoShape_" + shape.Id + Path.GetExtension(shape.Name);
                            String[] linkVideoName = shape.Name.Split('.');

                            bool isLinkAuto;
                            // The video starts on its own only when PowerPoint is set to play it
                            // on entry.
                            if (shape.AnimationSettings.PlaySettings.PlayOnEntry == Microsoft.Office.Core.MsoTriState.msoTrue)
                                isLinkAuto = true;
                            else
                                isLinkAuto = false;

                            try
                            {

                                // Embedded movies are extracted by VideoGet, and the overlay path
                                // takes whatever extension it reports.
                                if (shape.MediaFormat.IsEmbedded == true)
                                {
                                    String videoDir = overlayPath + @"\";
                                    String orgMedia = overlayPath + @"\VideoShape_" + shape.Id + Path.GetExtension(shape.Name);
                                    videoCount++;
                                    get.get(s, ppt, videoDir, orgMedia, videoCount);
                                    // When the name's extension differs, the reported one is
                                    // appended, so "VideoShape_5" can become "VideoShape_5.mp4"
                                    // while a matching name is left as is.
                                    if (Path.GetExtension(shape.Name) != get.GetVideoExtention())
                                    {
                                        orgMedia += get.GetVideoExtention();
                                        outName += get.GetVideoExtention();
                                    }
                                    f.addOverlay_LinkVideo(shape.Name, outName, ox, oy, ow, oh, isLinkAuto, get.GetVideoFullScreen());
                                }
                                else if (shape.MediaFormat.IsLinked == true)
                                {
                                    // A linked movie is copied from its source; overwrite is true,
                                    // so reruns replace earlier copies.
                                    String orgMedia = overlayPath + @"\VideoShape_" + shape.Id + Path.GetExtension(shape.Name);

                                    if (File.Exists(shape.LinkFormat.SourceFullName))
                                    {
                                        if (Path.GetExtension(shape.Name) != Path.GetExtension(shape.LinkFormat.SourceFullName))
                                        {
                                            orgMedia += Path.GetExtension(shape.LinkFormat.SourceFullName);
                                            outName += Path.GetExtension(shape.LinkFormat.SourceFullName);
                                        }
                                        System.IO.File.Copy(shape.LinkFormat.SourceFullName, orgMedia, true);
                                        // Linked movies are named by the shape name up to its
                                        // first dot, while embedded ones keep the full shape name.
                                        f.addOverlay_LinkVideo(linkVideoName[0], outName, ox, oy, ow, oh, isLinkAuto, get.GetVideoFullScreen());
                                    }
                                    else
                                    {
                                        Console.WriteLine(shape.LinkFormat.SourceFullName + " was not found.\\n");
                                    }
                                }
                            }
                            catch (Exception err)
                            {
                                // After an error the linked copy is tried once more when the
                                // source exists; embedded movies are only reported.
                                log.logUpdate(err.Message);
                                // Embedded media has no link format, so there is no file to fall
                                // back on.
                                if (shape.MediaFormat.IsEmbedded == true)
                                {
                                    Console.WriteLine("Error: " + err.Message);
                                }
                                else if (!File.Exists(shape.LinkFormat.SourceFullName))
                                {
                                    Console.WriteLine(shape.LinkFormat.SourceFullName + " was not found.\\n");
                                }
                                else
                                {
                                    String orgMedia = overlayPath + @"\VideoShape_" + shape.Id + Path.GetExtension(shape.Name);
                                    if (Path.GetExtension(shape.Name) != Path.GetExtension(shape.LinkFormat.SourceFullName))
                                    {
                                        orgMedia += Path.GetExtension(shape.LinkFormat.SourceFullName);
                                        outName += Path.GetExtension(shape.LinkFormat.SourceFullName);
                                    }
                                    System.IO.File.Copy(shape.LinkFormat.SourceFullName, orgMedia, true);
                                    f.addOverlay_LinkVideo(linkVideoName[0], outName, ox, oy, ow, oh, isLinkAuto, get.GetVideoFullScreen());
                                }
                            }
                        }
                    }

                }
            }

        }

        //en: Shape HyperLink judgment2 - Audio
        private static void LinkAudio1(Microsoft.Office.Interop.PowerPoint.Presentation ppt, PageFolioXML f, Microsoft.Office.Interop.PowerPoint.Slide s, string overlayPath, int c, int cx, int cy, int cwidth, int cheight, Log log)
        {
            // Every sound shape with a play action goes through AudioGet, whether embedded or
            // linked. The embed flag tells it which it is.
            AudioGet get = new AudioGet();
            // audioNum goes up only when an overlay is written, so ids like "Audio 1_1" and "Audio
            // 1_2" stay distinct even for shapes with the same name.
            int audioNum = 1;
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in s.Shapes)
            {

                // This is printed once per shape on the slide, not once per audio shape.
                Console.WriteLine("    Find the Audio Contents: " + s.Shapes.Count);
                float ox = cwidth * shape.Left / ppt.PageSetup.SlideWidth + cx;
                float oy = cheight * shape.Top / ppt.PageSetup.SlideHeight + cy;
                float ow = cwidth * shape.Width / ppt.PageSetup.SlideWidth;
                float oh = cheight * shape.Height / ppt.PageSetup.SlideHeight;
                String outName = null;

                if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoMedia && shape.MediaType == Microsoft.Office.Interop.PowerPoint.PpMediaType.ppMediaTypeSound)
                {
                    
                    foreach (Microsoft.Office.Interop.PowerPoint.ActionSetting action in shape.ActionSettings)
                    {
                        if (action.Action == Microsoft.Office.Interop.PowerPoint.PpActionType.ppActionPlay)
                        {
                            outName = OVERLAYRESOURCES + "/AudioShape_" + shape.Id + Path.GetExtension(shape.Name);
                            String[] linkAudioName = shape.Name.Split('.');

                            bool isLinkAuto;
                            if (shape.AnimationSettings.PlaySettings.PlayOnEntry == Microsoft.Office.Core.MsoTriState.msoTrue)
                                isLinkAuto = true;
                            else
                                isLinkAuto = false;


                            try
                            {
                                //en: Check whether the audio is embedded or linked.
                                bool embed = true;
                                // A shape counts as embedded unless it reports being linked.
                                if (shape.MediaFormat.IsLinked == true)
                                    embed = false;

                                //en: for rename file    
                                String audioDir = overlayPath + @"\";
                                String orgMediaPath = overlayPath + @"\AudioShape_" + shape.Id + Path.GetExtension(shape.Name);
                                get.get(s, ppt, audioDir, orgMediaPath, audioNum, embed);
                                // The extension reported by AudioGet is appended when it differs
                                // from the shape name's extension, as for video.
                                if (Path.GetExtension(shape.Name) != get.GetAudioExtension())
                                {
                                    orgMediaPath += get.GetAudioExtension();
                                    outName += get.GetAudioExtension();
                                }
                                
                                // c is passed to every audio overlay on the slide, as
                                // createInteractiveOverlay1 supplied it.
                                f.addOverlay_Audio(shape.Name + "_" + audioNum, outName, ox, oy, ow, oh, isLinkAuto, c);
                                audioNum++;

                            }
                            catch (Exception err)
                            {
                                // The fallback copies the linked source directly when it exists
                                // and then adds the overlay, as in the try block.
                                log.logUpdate(err.Message);
                                // Embedded media has no link format, so there is no file to fall
                                // back on.
                                if (shape.MediaFormat.IsEmbedded == true)
                                {
                                    Console.WriteLine("Error: " + err.Message);
                                }
                                else if (!File.Exists(shape.LinkFormat.SourceFullName))
                                {
                                    Console.WriteLine(shape.LinkFormat.SourceFullName + " was not found.\\n");
                                }
                                else
                                {
                                    String orgMedia = overlayPath + @"\AudioShape_" + shape.Id + Path.GetExtension(shape.Name);
                                    //en: check if the extension of file is not equals
                                    if (Path.GetExtension(shape.Name) != Path.GetExtension(shape.LinkFormat.SourceFullName))
                                    {
                                        orgMedia += Path.GetExtension(shape.LinkFormat.SourceFullName);
                                        outName += Path.GetExtension(shape.LinkFormat.SourceFullName);
                                    }

                                    System.IO.File.Copy(shape.LinkFormat.SourceFullName, orgMedia, true);
                                    f.addOverlay_Audio(shape.Name + "_" + audioNum, outName, ox, oy, ow, oh, isLinkAuto, c);
                                    audioNum++;
                                }
                            }
                        }
                    }
                    
                }
            }

        }

        //en: Create PDF content
        private static void createPDFContent2(Microsoft.Office.Interop.PowerPoint.Presentation ppt, DocFolioXML df, String folioRootPath, String title, String author, String wide, String narrow, String orientation, String binding, String miniFolios, string interactive, Log log)
        {
            // Builds one PDF article per PowerPoint section, or a single article when there are no
            // sections. Each section is exported as a PDF, its visible slides become pages, and
            // every overlay is offset down by one page height per earlier visible page.
            int tw, th, rw, rh;
            String contentDirPath = "";
            String overlayResources = "";
            String contentFilePath = "";
            String blankFilePath = "";

            int scrub1Width;
            int scrub1Height;
            int ii;

            int newPerspective;
            int previousPerspective = 0;
            float wideFloat, narrowFloat;

            // Links in this builder point to pages inside slide0001.
            multiSlideInArticle = true;

            int currentPerspective;
            // This compares with the orientation string set in Main. The portrait branch swaps the
            // meanings of wideFloat and narrowFloat exactly as in createRasterContent1.
            if (orientation == "landscape")
            {
                wideFloat = float.Parse(wide);
                narrowFloat = float.Parse(narrow);
                currentPerspective = (int)((wideFloat / narrowFloat) * 100f);

                newPerspective = (int)((ppt.PageSetup.SlideWidth / ppt.PageSetup.SlideHeight) * 100f);
                if (newPerspective != currentPerspective)
                {
                    if (newPerspective > currentPerspective)
                    {
                        rw = (int)(wideFloat);
                        // For example, a 960 by 540 slide on a 1024 by 768 page gives a 1024 by
                        // 576 picture.
                        rh = (int)(ppt.PageSetup.SlideHeight * (wideFloat / ppt.PageSetup.SlideWidth));
                    }
                    else
                    {
                        rw = (int)(ppt.PageSetup.SlideWidth * narrowFloat / ppt.PageSetup.SlideHeight);
                        rh = (int)(narrowFloat);
                    }
                }
                else
                {
                    rw = (int)(wideFloat);
                    rh = (int)(narrowFloat);
                }
            }
            else
            {
                narrowFloat = float.Parse(wide);
                wideFloat = float.Parse(narrow);
                currentPerspective = (int)((narrowFloat / wideFloat) * 100f);
                newPerspective = (int)((ppt.PageSetup.SlideHeight / ppt.PageSetup.SlideWidth) * 100f);
                if (newPerspective != currentPerspective)
                {
                    if (newPerspective > currentPerspective)
                    {
                        rh = (int)(narrowFloat);
                        rw = (int)(narrowFloat / ppt.PageSetup.SlideHeight * ppt.PageSetup.SlideWidth);
                    }
                    else
                    {
                        rh = (int)(wideFloat / ppt.PageSetup.SlideWidth * ppt.PageSetup.SlideHeight);
                        rw = (int)wideFloat;
                    }
                }
                else
                {
                    rw = (int)(wideFloat);
                    rh = (int)(narrowFloat);
                }

            }

            bool interactiveEnable = false;
            if (interactive.CompareTo("Enable") == 0)
            {
                interactiveEnable = true;
            }

            FolioBuild2 folioBuild = new FolioBuild2();
            Animation animation = new Animation();
            PageFolioXML f = new PageFolioXML();

            bool createCover = true;
            bool isArticles = false;

            // Any section at all makes every section its own article.
            int n_section = ppt.SectionProperties.Count;
            if (n_section > 0)
            {
                isArticles = true;
            }

            // Thumbnail and scrub images share one quarter size, so tw and scrub1Width are equal.
            tw = scrub1Width = rw / 4;
            th = scrub1Height = rh / 4;

            int pageEnd;
            int section;
            int start_slide;
            int n_slides;
            int k;

            Console.WriteLine("createPDFConten2: " + rh + "x" + rw + " (" + newPerspective + ") " + narrowFloat + "x" + wideFloat + " (" + currentPerspective + ")");
            contentDirPath = folioRootPath + SEPARATOR + "content";
            section = 1;
            start_slide = 1;

            // Without sections, the whole deck is treated as a single section 1.
            if (!isArticles)
            {
                n_section = 1;
            }

            n_slides = 0;
            // newPerspective may be swapped out during a section in letterbox mode;
            // previousPerspective keeps the value to restore at the end of the section.
            previousPerspective = newPerspective;
            while (section <= n_section)
            {
                if (isArticles)
                {
                    // An empty section is skipped without moving start_slide. With sections of 3,
                    // 0 and 2 slides, section 1 covers slides 1 to 3, section 2 is skipped and
                    // section 3 covers 4 to 5, giving slide0001 and slide0003.
                    k = ppt.SectionProperties.SlidesCount(section);
                    if (k == 0)
                    {
                        section++;
                        continue;
                    }
                    pageEnd = (start_slide + k) - 1;
                }
                else
                {
                    pageEnd = ppt.Slides.Count;
                    k = pageEnd;
                }
                // n_slides counts the ranges added here, so Ranges[n_slides] is the range just
                // added only if the collection held no ranges before this method.
                ppt.PrintOptions.Ranges.Add(start_slide, pageEnd);
                n_slides++;

                contentFilePath = contentDirPath + @"\content" + string.Format(@"_{0:D4}", section) + ".pdf";
                blankFilePath = contentDirPath + SEPARATOR + BLANK_PDF;

                if (!Directory.Exists(contentDirPath))
                {
                    Directory.CreateDirectory(contentDirPath);
                }

                try
                {
                    // The seventh argument, msoTrue, exports hidden slides too. That keeps PDF
                    // page numbers equal to slideIndex - start_slide + 1, the formula the page
                    // references use below.
                    ppt.ExportAsFixedFormat(contentFilePath, PpFixedFormatType.ppFixedFormatTypePDF, PpFixedFormatIntent.ppFixedFormatIntentScreen,
                        MsoTriState.msoFalse, PpPrintHandoutOrder.ppPrintHandoutVerticalFirst, PpPrintOutputType.ppPrintOutputSlides, MsoTriState.msoTrue,
                        ppt.PrintOptions.Ranges[n_slides], PpPrintRangeType.ppPrintSlideRange, "", false, true,
                        true, true, false, System.Type.Missing);
                }
                catch (Exception ee)
                {
                    // A failed export shows a message box and ends the whole process with exit
                    // code 1.
                    log.logUpdate(ee.Message);
                    MessageBox.Show("Can not save as PDF,Error:" + ee.Message);
                    Environment.Exit(1);
                }
                // When the slide does not fit the page ratio, a windowless presentation at page
                // size is used either to rebuild the section PDF with black bars or to make a
                // one-page black blank.pdf.
                if (newPerspective != currentPerspective)
                {
                    Microsoft.Office.Interop.PowerPoint._Application pptApplication = ppt.Application;
                    Microsoft.Office.Interop.PowerPoint._Presentation presentation1 = (Microsoft.Office.Interop.PowerPoint._Presentation)pptApplication.Presentations.Add(Microsoft.Office.Core.MsoTriState.msoFalse);
                    Microsoft.Office.Interop.PowerPoint.CustomLayout Clayout = presentation1.SlideMaster.CustomLayouts[Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutTitleOnly];

                    presentation1.PageSetup.SlideHeight = narrowFloat;
                    presentation1.PageSetup.SlideWidth = wideFloat;
                    if (letterBox)
                    {
                        int jj = 0;
                        // ii runs over source slide numbers, and jj is the 1-based position in the
                        // new presentation.
                        for (ii = start_slide; ii <= pageEnd; ii++)
                        {
                            jj++;
                            ppt.Slides[ii].Export(contentDirPath + @"\tmp" + ii + ".bmp", "bmp", rw, rh);
                            Microsoft.Office.Interop.PowerPoint.Slide slide1 = presentation1.Slides.AddSlide(jj, Clayout);

                            slide1.FollowMasterBackground = Microsoft.Office.Core.MsoTriState.msoFalse;
                            slide1.Background.Fill.Background();
                            slide1.Background.Fill.ForeColor.RGB = ColorTranslator.ToOle(Color.Black);
                            float xx = 0;
                            float yy = 0;
                            if (rw != (int)wideFloat)
                            {
                                // Integer division centres the picture. For a 1024 by 576 picture
                                // on 1024 by 768, xx is 0 and yy is 96.
                                xx = ((int)wideFloat - rw) / 2;
                            }
                            if (rh != (int)narrowFloat)
                            {
                                yy = ((int)narrowFloat - rh) / 2;
                            }
                            Console.WriteLine("createPDFContent2: " + xx + "x" + yy);

                            slide1.Shapes.AddPicture(contentDirPath + @"\tmp" + ii + ".bmp",
                                Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue,
                                xx, yy, rw, rh);

                            // Each temporary BMP is deleted as soon as it has been inserted.
                            File.Delete(contentDirPath + @"\tmp" + ii + ".bmp");

                        }
                        // The letterboxed copy overwrites the section PDF exported above.
                        presentation1.ExportAsFixedFormat(contentFilePath, PpFixedFormatType.ppFixedFormatTypePDF, PpFixedFormatIntent.ppFixedFormatIntentScreen,
                            MsoTriState.msoFalse, PpPrintHandoutOrder.ppPrintHandoutVerticalFirst, PpPrintOutputType.ppPrintOutputSlides, MsoTriState.msoTrue,
                           null, PpPrintRangeType.ppPrintAll, "", false, true,
                           true, true, false, System.Type.Missing);
                        // With letterboxed pages in the PDF, the rest of this section acts as if
                        // the ratios match, so pages reference the PDF directly. newPerspective is
                        // restored at the end of the loop.
                        previousPerspective = newPerspective;
                        newPerspective = currentPerspective;
                    }
                    else
                    {
                        presentation1.SlideMaster.Background.Fill.ForeColor.RGB = ColorTranslator.ToOle(Color.Black);
                        presentation1.Slides.AddSlide(1, Clayout);
                        try
                        {
                            // Without letterBox, each page shows this black blank.pdf, and the
                            // slide itself is placed over it later as an overlay.
                            presentation1.SaveAs(blankFilePath, PpSaveAsFileType.ppSaveAsPDF, MsoTriState.msoFalse);
                        }
                        catch (Exception err)
                        {
                            throw err;
                        }
                    }
                    // The helper presentation is saved as a .pptx beside the content PDF, closed,
                    // and the .pptx is deleted at once.
                    string textFilePath = Path.ChangeExtension(contentFilePath, "pptx");
                    presentation1.SaveAs(textFilePath, PpSaveAsFileType.ppSaveAsOpenXMLPresentation, MsoTriState.msoFalse);
                    presentation1.Close();
                    File.Delete(textFilePath);
                }

                // The article is named by the section number, so skipped empty sections leave gaps
                // in the numbering.
                string newfolioName = string.Format(@"slide" + string.Format(@"{0:D4}", section));
                string folioDir = folioRootPath + SEPARATOR + newfolioName;
                if (!Directory.Exists(folioDir))
                    Directory.CreateDirectory(folioDir);

                // Registers the article in the top-level XML before its files are written.
                df.addFolioXml(newfolioName);

                string stackResources = folioDir + SEPARATOR + STACKRESOURCES;
                if (!Directory.Exists(stackResources))
                    Directory.CreateDirectory(stackResources);

                contentFilePath = contentDirPath + @"\content" + string.Format(@"_{0:D4}", section) + ".pdf";

                string type = "pdf";
                string videoFileName = "";
                string asset = "";
                string overlay;

                // File.Move throws if the target already exists, so the article's StackResources
                // must not still hold this PDF from an earlier run.
                File.Move(contentFilePath, folioDir + SEPARATOR + STACKRESOURCES + @"\content" + string.Format(@"_{0:D4}", section) + ".pdf");
                string assetTarget = "StackResources/content" + string.Format(@"_{0:D4}", section) + ".pdf";

                // blank.pdf exists only when it was just made in the non-letterbox branch above,
                // and it is moved into this section's folder each time.
                if (newPerspective != currentPerspective)
                {
                    File.Move(blankFilePath, folioDir + SEPARATOR + STACKRESOURCES + SEPARATOR + BLANK_PDF);
                }

                //-------------------------------------------------------------------------//
                //MetaINF
                //en: Folio.pkg Create Setting - Create Start
                MetaINF met = new MetaINF();
                // The package list starts with only the XML and the section PDF; image entries are
                // added per page below.
                met.createPkgProperties(folioDir);

                //en: Copy the files to xml
                met.addPkgProperties("Folio.xml");
                met.addPkgProperties(assetTarget);
                //-------------------------------------------------------------------------//

                String powerpointOrientation = null;

                // The value stays null for any orientation other than the three listed here.
                Microsoft.Office.Core.MsoOrientation pptOrientation = ppt.PageSetup.SlideOrientation;
                switch (pptOrientation)
                {
                    case Microsoft.Office.Core.MsoOrientation.msoOrientationHorizontal:
                        powerpointOrientation = "horizontal";
                        break;
                    case Microsoft.Office.Core.MsoOrientation.msoOrientationVertical:
                        powerpointOrientation = "vertical";
                        break;
                    case Microsoft.Office.Core.MsoOrientation.msoOrientationMixed:
                        powerpointOrientation = "mixed";
                        break;
                }

                f.createFolioXml(folioDir, newfolioName, title, wide, narrow, orientation, binding, powerpointOrientation, ViewerVersion);

                // The toc image name uses the section number and is exported for the section's
                // first visible slide.
                f.startConents("StackResources/toc_" + section + ".jpg");

                string title1 = "";
                try
                {
                    // The title is the section name, or the first slide's title for "Untitled
                    // Section", or "Article N" when that title is empty. Any failure, such as a
                    // missing title placeholder, falls back to the title argument.
                    String sectionName = ppt.SectionProperties.Name(section);
                    title1 = sectionName;
                    if (sectionName == "Untitled Section")
                    {
                        title1 = ppt.Slides[start_slide].Shapes.Title.TextFrame.TextRange.Text;
                    }
                    if (title1 == "")
                        title1 = "Article " + (section);
                }
                catch (Exception)
                {
                    title1 = title;
                }

                // Pages are stacked vertically in one region, so its height is the page height
                // times the section's slide count, hidden slides included. For example, 3 slides
                // at 768 give 2304.
                int regionHeight = (int)narrowFloat * k;

                f.addRegions((int)wideFloat, regionHeight, title1, author);
                f.addAssetsWithOutAsset();

                int pageNumber = 1;
                for (int slideIndex = start_slide; slideIndex <= pageEnd; slideIndex++)
                {
                    // Hidden slides stay in the PDF but get no page entry, thumbnail or overlay.
                    if (ppt.Slides[slideIndex].SlideShowTransition.Hidden != MsoTriState.msoTrue)
                    {
                        //en: Cover Page
                        if (createCover)
                        {
                            // The cover is made once per run, from the first visible slide of the
                            // first section that has one.
                            String coverName;
                            if (orientation == "landscape")
                                coverName = "coverL";
                            else
                                coverName = "coverP";

                            String coverPath = folioRootPath + @"\..\" + coverName + ".jpg";

                            // For example, in landscape the slide is exported to coverL.jpg in the
                            // folder above the folio root, then rotated a quarter turn and saved
                            // as coverP.jpg. Portrait does the reverse.
                            ppt.Slides[slideIndex].Export(coverPath, JPG_SUFFIX, rw, rh);
                            // Image.FromFile keeps its file open until Dispose, so the rotated
                            // copy is saved under the other name before disposing.
                            System.Drawing.Image cover = System.Drawing.Image.FromFile(Path.GetFullPath(coverPath));
                            cover.RotateFlip(RotateFlipType.Rotate90FlipNone);
                            if (orientation == "landscape")
                                coverName = "coverP";
                            else
                                coverName = "coverL";
                            coverPath = folioRootPath + @"\..\" + coverName + ".jpg";
                            cover.Save(Path.GetFullPath(coverPath), ImageFormat.Jpeg);
                            cover.Dispose();
                            createCover = false;
                        }

                        // Thumbnail and scrub names carry the source slide number, so they stay
                        // unique within the article.
                        ppt.Slides[slideIndex].Export(stackResources + @"\thumb_" + slideIndex + ".jpg", JPG_SUFFIX, tw, th);
                        ppt.Slides[slideIndex].Export(stackResources + @"\scrub_" + slideIndex + ".jpg", JPG_SUFFIX, scrub1Width, scrub1Height);

                        Console.WriteLine("Creating the Folio from Slide #" + slideIndex + " .....");
                        met.addPkgProperties("StackResources/thumb_" + slideIndex + ".jpg");
                        met.addPkgProperties("StackResources/scrub_" + slideIndex + ".jpg");

                        // The toc image comes from the section's first visible slide.
                        if (pageNumber == 1)
                        {
                            ppt.Slides[slideIndex].Export(stackResources + @"\toc_" + section + ".jpg", JPG_SUFFIX, tw, th);
                            met.addPkgProperties("StackResources/toc_" + section + ".jpg");
                        }

                        //----- PDF File ------//
                        assetTarget = "StackResources/content" + string.Format(@"_{0:D4}", section) + ".pdf";

                        // When the ratios match, each page is its own page of the section PDF. For
                        // example, slide 5 in a section starting at slide 4 is
                        // "content_0003.pdf#2". Otherwise every page shows page 1 of blank.pdf.
                        if (newPerspective == currentPerspective)
                            overlay = assetTarget + "#" + (slideIndex - start_slide + 1);
                        else
                            overlay = "StackResources/" + BLANK_PDF + "#1";

                        // An animated slide with overlays on points at asset.pdf page 1 instead,
                        // and assetTarget is reset below because of this change.
                        if (animation.HasAnimationInSlide(ppt.Slides[slideIndex]))
                        {
                            if (interactiveEnable == true)
                            {
                                asset = "asset.pdf";
                                assetTarget = "StackResources/" + asset;
                                overlay = assetTarget + "#1";
                            }
                        }
                        //------------------//

                        Console.WriteLine("Slide #" + slideIndex + " " + overlay + " " + type);
                        f.addAsset(overlay, type, (int)wideFloat, (int)narrowFloat, "StackResources/thumb_" + slideIndex + ".jpg", "StackResources/scrub_" + slideIndex + ".jpg", orientation);
                        pageNumber++;
                    }
                }

                // Closes the asset list opened by addAssetsWithOutAsset.
                f.endElement();

                // The reset undoes the asset.pdf value an animated slide may have left, so
                // overlays below reference the section PDF.
                assetTarget = "StackResources/content" + string.Format(@"_{0:D4}", section) + ".pdf";
                f.startOverlay();
                // overlayCount counts visible slides whose overlays finished. Each overlay's y
                // position adds (overlayCount - 1) page heights to reach its page in the stack.
                int overlayCount = 1;
                for (int ii2 = start_slide; ii2 <= pageEnd; ii2++)
                {
                    overlayResources = folioDir + SEPARATOR + OVERLAYRESOURCES;
                    if (!Directory.Exists(overlayResources))
                    {
                        Directory.CreateDirectory(overlayResources);
                    }
                    Microsoft.Office.Interop.PowerPoint.Slide s = ppt.Slides[ii2];
                    if (s.SlideShowTransition.Hidden != MsoTriState.msoTrue)
                    {
                        // An error in one slide's overlays is logged and the next slide goes on.
                        // overlayCount is not increased for the failed slide.
                        try
                        {
                            if (interactiveEnable == true)
                            {
                                if (animation.HasAnimationInSlide(s))
                                {
                                    System.Console.WriteLine("    Find the Animation Contents.");
                                    string videoDirPath = folioDirPath + @"\video";
                                    if (!Directory.Exists(videoDirPath))
                                    {
                                        Directory.CreateDirectory(videoDirPath);
                                    }
                                    // The video is named by the source slide number. Unlike the
                                    // raster builder, this method does not delete it after the
                                    // frames are extracted.
                                    videoFileName = videoDirPath + @"\video" + ii2 + ".wmv";
                                    String inputFileName = stackResources + SEPARATOR + asset;
                                    String outputFileName = overlayResources + @"\overlay" + ii2 + ".png";
                                    animation.createAnimationVideo1(ppt, s, videoFileName, inputFileName, outputFileName, rw, rh, FramePerSec, log);
                                    // The frames go into images\slideNNNN\ with one numbered
                                    // folder per animation group, which createAnimationOverlay1
                                    // and createMovingImage3 read back.
                                    int[] framecount = animation.getFramesFromVideo1(videoFileName, overlayResources + @"\images\slide" + string.Format(@"{0:D4}", ii2) + @"\", rw, rh, FramePerSec, s, ANIME_RASTER_FORMAT, log);
                                    try
                                    {
                                        // The first frame of group 1 is copied into folder 0 to
                                        // serve as the initial state. An old copy is deleted first
                                        // because File.Copy without overwrite throws when the
                                        // target exists; a failure here is only logged.
                                        string copyRegion = overlayResources + @"\images\slide" + string.Format(@"{0:D4}", ii2) + @"\0";
                                        if (!Directory.Exists(copyRegion))
                                        {
                                            Directory.CreateDirectory(copyRegion);
                                        }

                                        string sourceRegion = overlayResources + @"\images\slide" + string.Format(@"{0:D4}", ii2) + @"\1\video" + ii2 + @"_" + string.Format(@"{0:D5}", 1) + ".jpg";
                                        string copyRegion1 = copyRegion + @"\video" + ii2 + @"_" + string.Format(@"{0:D5}", 1) + ".jpg";
                                        if(File.Exists(copyRegion1))
                                        {
                                            File.Delete(copyRegion1);
                                        }

                                        File.Copy(sourceRegion, copyRegion1);
                                    }
                                    catch(Exception err)
                                    {
                                        log.logUpdate(err.Message);
                                    }
                                    int[] animaitonNumWithPrevious = animation.getAnimaitonNumWithPrevious(s);

                                    String originFileName = Path.GetFileName(ppt.FullName);
                                    String[] animValue = originFileName.Split('.');
                                    // For example, "deck.pptx" slide 7 gives "deck_7".
                                    String animationName = animValue[0] + "_" + ii2;

                                    int ceterX = 0;
                                    int ceterY = 0;

                                    // A letterboxed picture is centred on the axis where it is
                                    // shorter. For example, a 1024 by 576 picture on a 1024 by 768
                                    // page gets x 0 and y 96.
                                    if (newPerspective != currentPerspective || letterBox)
                                    {
                                        if (wideFloat == rw)
                                        {
                                            ceterX = 0;
                                            ceterY = ((int)narrowFloat - rh) / 2;
                                        }
                                        else if (narrowFloat == rh)
                                        {
                                            ceterX = ((int)wideFloat - rw) / 2;
                                            ceterY = 0;
                                        }
                                    }
                                    
                                    // The picture is moved down to its own page. The third visible
                                    // page at 768 pixels with y 96 ends up at 96 + 1536 = 1632.
                                    ceterY = ceterY + ((overlayCount - 1) * (int)narrowFloat);

                                    createAnimationOverlay1(ppt, f, s, overlayResources, videoFileName, framecount, animationName, animaitonNumWithPrevious,
                                            ceterX, ceterY, rw, rh, "OverlayResources/overlay" + ii2 + "_bg.png", log);

                                    // These three closes end the elements left open after
                                    // createAnimationOverlay1.
                                    f.endElement();
                                    f.endElement();
                                    f.endElement();

                                    foreach (Microsoft.Office.Interop.PowerPoint.Effect pptEffect in s.TimeLine.MainSequence)
                                    {

                                        if (pptEffect.Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerOnPageClick ||
                                                pptEffect.Timing.TriggerType == Microsoft.Office.Interop.PowerPoint.MsoAnimTriggerType.msoAnimTriggerOnShapeClick)
                                        {
                                            // The button is set a twentieth of the page in from
                                            // the page edge on that page, with full width and nine
                                            // tenths of the height. On 1024 by 768 the arguments
                                            // are 51, 38 on the first page, 1024 and 692.
                                            ceterX = (int)wideFloat / 10 / 2;
                                            ceterY = (int)narrowFloat / 10 / 2;

                                            ceterY = ceterY + ((overlayCount - 1) * (int)narrowFloat);
                                            f.buttonOverlay(overlayResources + @"\button.png", animationName,
                                                                ceterX, ceterY,
                                                                (int)wideFloat, (int)narrowFloat - (int)narrowFloat / 10, log);
                                            break;
                                        }
                                    }

                                    // Media and link overlays here are placed from the page's
                                    // top-left corner, not from the centred picture.
                                    ceterX = 0;
                                    ceterY = 0;

                                    ceterY = ceterY + ((overlayCount - 1) * (int)narrowFloat);
                                    createInteractiveOverlay1(ppt, f, s, overlayResources, ceterX, ceterY, rw, rh, log);

                                    // Two strips a twentieth of the page high are added, one at
                                    // the top and one at the bottom of the page. At 768 they are
                                    // 38 high, at y 0 and y 730 on the first page.
                                    f.returnLib1(animationName + "_upSpot", overlayResources + @"\backLib.png",
                                      ceterX, ceterY, (int)wideFloat, (int)narrowFloat / 10 / 2, log);


                                    f.returnLib1(animationName + "_lowSpot", overlayResources + @"\backLib.png",
                                      ceterX, ceterY + (int)narrowFloat - (int)narrowFloat / 10 / 2, (int)wideFloat, (int)narrowFloat / 10 / 2, log);


                                }
                                else
                                {
                                    int ceterX = 0;
                                    int ceterY = 0;
                                    // With mismatched ratios the slide picture is wrapped in a
                                    // container at the centred position, so the image and links
                                    // inside use 0,0 as their origin.
                                    if (newPerspective != currentPerspective)
                                    {
                                        if (narrowFloat == rh)
                                        {
                                            ceterX = ((int)wideFloat - rw) / 2;
                                            ceterY = 0;
                                        }
                                        else    //en: wideFloat == rw
                                        {
                                            ceterX = 0;
                                            ceterY = ((int)narrowFloat - rh) / 2;
                                        }

                                        ceterY = ceterY + ((overlayCount - 1) * (int)narrowFloat);

                                        // The container uses the article name as its id, so every
                                        // slide of the section shares the same container id.
                                        f.addOverlay_Container1(newfolioName, ceterX, ceterY, rw, rh);
                                        f.addOverlay_AnimateData();
                                        f.addOverlay_Children();
                                        ceterX = 0;
                                        ceterY = 0;

                                        // overlayAssetType picks between a page reference into the
                                        // section PDF and a PNG exported at picture size.
                                        if (overlayAssetType.CompareTo("PDF") == 0)
                                            f.imageOverlayWithPDFAsset(newfolioName, newfolioName, assetTarget + "#" + (ii2 - start_slide + 1), ceterX, ceterY, rw, rh);
                                        else
                                        {
                                            s.Export(overlayResources + @"\overlayAsset" + ii2 + "." + ASSET_RASTER_FORMAT, ASSET_RASTER_FORMAT, rw, rh);
                                            f.imageOverlayWithRasterAsset(newfolioName, newfolioName, "OverlayResources/overlayAsset" + ii2 + "." + ASSET_RASTER_FORMAT, ceterX, ceterY, rw, rh);
                                        }
                                    }
                                    else
                                    {
                                        // With letterBox the section PDF already has centred
                                        // slides, so links are offset to the picture's position on
                                        // the page. Without it, the slide fills the page and only
                                        // the page offset applies.
                                        if (letterBox)
                                        {
                                            if (narrowFloat == rh)
                                            {
                                                ceterX = ((int)wideFloat - rw) / 2;
                                                ceterY = 0;
                                            }
                                            else
                                            {
                                                ceterX = 0;
                                                ceterY = ((int)narrowFloat - rh) / 2;
                                            }
                                        }
                                        ceterY = ceterY + ((overlayCount - 1) * (int)narrowFloat);
                                    }
                                    createInteractiveOverlay1(ppt, f, s, overlayResources, ceterX, ceterY, rw, rh, log);
                                    // These closes end the container opened in the mismatched
                                    // branch above; the other branch opened none.
                                    if (newPerspective != currentPerspective)
                                    {
                                        f.endElement();
                                        f.endElement();
                                        f.endElement();
                                    }
                                }
                            }
                            else
                            {
                                System.Console.WriteLine("createPDFContent2: non interactive");
                                // Without overlays, only letterboxed slides need the slide placed
                                // over blank.pdf. Matching slides already show their own PDF page.
                                if (newPerspective != currentPerspective)
                                {
                                    int ceterX;
                                    int ceterY;
                                    if ((int)narrowFloat == rh)
                                    {
                                        ceterX = ((int)wideFloat - rw) / 2;
                                        ceterY = 0;
                                    }
                                    else    //en: wideFloat == rw
                                    {
                                        ceterX = 0;
                                        ceterY = ((int)narrowFloat - rh) / 2;
                                    }
                                    ceterY = ceterY + ((overlayCount - 1) * (int)narrowFloat);
                                    if (overlayAssetType.CompareTo("PDF") == 0)
                                        f.imageOverlayWithPDFAsset(newfolioName, newfolioName, assetTarget + "#" + (ii2 - start_slide + 1), ceterX, ceterY, rw, rh);
                                    else
                                    {
                                        s.Export(overlayResources + @"\overlayAsset" + ii2 + "." + ASSET_RASTER_FORMAT, ASSET_RASTER_FORMAT, rw, rh);
                                        f.imageOverlayWithRasterAsset(newfolioName, newfolioName, "OverlayResources/overlayAsset" + ii2 + "." + ASSET_RASTER_FORMAT, ceterX, ceterY, rw, rh);
                                    }
                                }
                            }
                            // The count moves only after a slide's overlays succeed, so the next
                            // slide's y offset depends on it.
                            overlayCount++;
                            //en: Log update
                            String logFile = folioDirPath + @"\slide" + string.Format(@"{0:D4}", ii2) + ".log";
                            FileStream fs1 = new FileStream(logFile, FileMode.Create, FileAccess.Write);//en: Create and open as rw start the log
                            fs1.Close();

                        }
                        catch (Exception err)
                        {
                            log.logUpdate(err.Message + err.StackTrace);
                        }
                    }
                }

                // These four closes end the overlay and contents elements before the page XML is
                // finished.
                f.endElement();
                f.endElement();

                f.endElement();
                f.endElement();


                f.endFolioXML();

                met.endPkgProperties();
                df.createMimeType(folioDir);
                // Each section becomes its own .folio inside miniFolios, named like its article
                // folder.
                folioBuild.CompressZip(folioDir, miniFolios + @"\" + newfolioName + ".folio");
                log.logUpdate(@"Section " + section + " of " + n_section + " : Completed");

                // The next section starts right after this one's last slide, whether or not those
                // slides were hidden.
                start_slide = (pageEnd + 1);
                section++;

                // Undoes the letterbox swap of newPerspective so the next section re-runs the same
                // mismatch check.
                newPerspective = previousPerspective;
            }
        }
    }

   
}

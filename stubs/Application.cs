// Stand-in for PowerPoint's object model (Microsoft.Office.Interop.PowerPoint): the application,
// its presentations and the presentation itself, as plain classes. PowerPoint can't run here; this
// opens the deck file described in stubs/sample/deck.xml and does the plain work that the callers ask.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DexterLib;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// The add-in's own copy of Slides derives from this.
    /// </summary>
    public interface Collection : IEnumerable
    {
    }

    public class _Application
    {
        // A createFolio started from a process that opened a deck finds it through this variable,
        // as the real one finds the running PowerPoint.
        internal const string PresentationVariable = "POWERPOINT_PRESENTATION";

        public Presentations Presentations { get; }

        public _Application()
        {
            Presentations = new Presentations((Application)this);
        }

        public Presentation ActivePresentation
        {
            get
            {
                if (Presentations.Opened != null)
                {
                    return Presentations.Opened;
                }
                // Unlike PowerPoint, where ActivePresentation is the presentation in the active
                // window, the stub returns the last deck that Open read, or else opens the deck
                // named in this variable, which Open sets.
                string deck = Environment.GetEnvironmentVariable(PresentationVariable);
                if (string.IsNullOrEmpty(deck))
                {
                    throw new InvalidOperationException("No presentation is open.");
                }
                return Presentations.Open(deck);
            }
        }
    }

    public class Application : _Application
    {
    }

    public class Presentations
    {
        private readonly Application application;
        private readonly List<Presentation> list = new List<Presentation>();
        private int untitled = 0;
        internal Presentation Opened;

        internal Presentations(Application application)
        {
            this.application = application;
        }

        public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse,
            MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            string fullName = Path.GetFullPath(FileName);
            // ReadOnly, Untitled and WithWindow are ignored here, where PowerPoint honors them and
            // opens a window by default.
            Presentation p = Deck.Read(application, fullName);
            list.Add(p);
            Opened = p;
            Environment.SetEnvironmentVariable(_Application.PresentationVariable, fullName);
            return p;
        }

        public Presentation Add(MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            untitled++;
            Presentation p = new Presentation(application, "Presentation" + untitled, "", 720, 540);
            list.Add(p);
            return p;
        }

        internal void Remove(Presentation p)
        {
            list.Remove(p);
            if (Opened == p)
            {
                Opened = null;
            }
        }
    }

    public class _Presentation
    {
        public string Name { get; internal set; }
        public string Path { get; internal set; }
        public string FullName { get { return Path == "" ? Name : System.IO.Path.Combine(Path, Name); } }
        public Application Application { get; }
        public Slides Slides { get; }
        public PageSetup PageSetup { get; } = new PageSetup();
        public SectionProperties SectionProperties { get; } = new SectionProperties();
        public PrintOptions PrintOptions { get; } = new PrintOptions();
        public Master SlideMaster { get; } = new Master();
        public PpMediaTaskStatus CreateVideoStatus { get; private set; }

        internal _Presentation(Application application, string name, string path, float width, float height)
        {
            Application = application;
            Name = name;
            Path = path;
            PageSetup.SlideWidth = width;
            PageSetup.SlideHeight = height;
            Slides = new Slides((Presentation)this);
        }

        public void ExportAsFixedFormat(string Path, PpFixedFormatType FixedFormatType,
            PpFixedFormatIntent Intent = PpFixedFormatIntent.ppFixedFormatIntentScreen,
            MsoTriState FrameSlides = MsoTriState.msoFalse,
            PpPrintHandoutOrder HandoutOrder = PpPrintHandoutOrder.ppPrintHandoutVerticalFirst,
            PpPrintOutputType OutputType = PpPrintOutputType.ppPrintOutputSlides,
            MsoTriState PrintHiddenSlides = MsoTriState.msoFalse, PrintRange PrintRange = null,
            PpPrintRangeType RangeType = PpPrintRangeType.ppPrintAll, string SlideShowName = "",
            bool IncludeDocProperties = false, bool KeepIRMSettings = true, bool DocStructureTags = true,
            bool BitmapMissingFonts = true, bool UseISO19005_1 = false, object ExternalExporter = null)
        {
            int first = 1;
            int last = Slides.Count;
            if (RangeType == PpPrintRangeType.ppPrintSlideRange && PrintRange != null)
            {
                first = PrintRange.Start;
                last = PrintRange.End;
            }
            List<Slide> pages = new List<Slide>();
            for (int i = first; i <= last; i++)
            {
                if (Slides[i].SlideShowTransition.Hidden != MsoTriState.msoTrue || PrintHiddenSlides == MsoTriState.msoTrue)
                {
                    pages.Add(Slides[i]);
                }
            }
            // This writes a PDF whatever FixedFormatType asks, where PowerPoint also writes XPS;
            // Intent, FrameSlides, HandoutOrder, OutputType and the other options are ignored.
            PdfWriter.Write(Path, pages, PageSetup.SlideWidth, PageSetup.SlideHeight);
        }

        public void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsPresentation,
            MsoTriState EmbedTrueTypeFonts = MsoTriState.msoFalse)
        {
            if (FileFormat == PpSaveAsFileType.ppSaveAsPDF)
            {
                ExportAsFixedFormat(FileName, PpFixedFormatType.ppFixedFormatTypePDF, PrintHiddenSlides: MsoTriState.msoTrue);
            }
            else
            {
                // Every format other than PDF goes to PptxWriter here and EmbedTrueTypeFonts is
                // ignored, where PowerPoint writes the format that was asked for.
                PptxWriter.Write(FileName, (Presentation)this);
            }
        }

        public void Close()
        {
            Application.Presentations.Remove((Presentation)this);
        }

        /// <summary>
        /// Draws slide 1 and encodes it with ffmpeg for the given seconds; the container follows
        /// the file's extension.
        /// </summary>
        public void CreateVideo(string FileName, bool UseTimingsAndNarrations = true, int DefaultSlideDuration = 5,
            int VertResolution = 720, int FramesPerSecond = 30, int Quality = 85)
        {
            // Unlike PowerPoint, which returns at once and makes the video in the background while
            // the caller polls CreateVideoStatus, this returns only when the video is done, shows
            // slide 1 alone for DefaultSlideDuration seconds, and ignores UseTimingsAndNarrations
            // and Quality.
            CreateVideoStatus = PpMediaTaskStatus.ppMediaTaskStatusInProgress;
            int height = VertResolution - VertResolution % 2;
            int width = (int)(height * PageSetup.SlideWidth / PageSetup.SlideHeight);
            width -= width % 2;
            string picture = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            Slides[1].Export(picture, "png", width, height);
            try
            {
                string error = FFmpeg.Run("ffmpeg", "-y -v error -loop 1 -i \"" + picture + "\" -t " + DefaultSlideDuration +
                    " -r " + FramesPerSecond + " -pix_fmt yuv420p \"" + System.IO.Path.GetFullPath(FileName) + "\"");
                if (error != null)
                {
                    CreateVideoStatus = PpMediaTaskStatus.ppMediaTaskStatusFailed;
                    throw new IOException("The video could not be made: " + error);
                }
            }
            finally
            {
                File.Delete(picture);
            }
            CreateVideoStatus = PpMediaTaskStatus.ppMediaTaskStatusDone;
        }
    }

    public class Presentation : _Presentation
    {
        internal Presentation(Application application, string name, string path, float width, float height)
            : base(application, name, path, width, height)
        {
        }
    }

    public class PageSetup
    {
        public float SlideWidth { get; set; }
        public float SlideHeight { get; set; }
        public int FirstSlideNumber { get; set; } = 1;

        public MsoOrientation SlideOrientation
        {
            get { return SlideWidth >= SlideHeight ? MsoOrientation.msoOrientationHorizontal : MsoOrientation.msoOrientationVertical; }
        }
    }

    public class SectionProperties
    {
        internal readonly List<string> Names = new List<string>();
        internal readonly List<int> Counts = new List<int>();

        public int Count { get { return Names.Count; } }
        public int SlidesCount(int sectionIndex) { return Counts[sectionIndex - 1]; }
        public string Name(int sectionIndex) { return Names[sectionIndex - 1]; }
    }

    public class PrintOptions
    {
        public PrintRanges Ranges { get; } = new PrintRanges();
    }

    public class PrintRanges
    {
        private readonly List<PrintRange> list = new List<PrintRange>();

        public PrintRange Add(int Start, int End)
        {
            PrintRange r = new PrintRange { Start = Start, End = End };
            list.Add(r);
            return r;
        }

        public PrintRange this[int index] { get { return list[index - 1]; } }
    }

    public class PrintRange
    {
        public int Start { get; internal set; }
        public int End { get; internal set; }
    }

    public class Master
    {
        public ShapeRange Background { get; } = new ShapeRange();
        public CustomLayouts CustomLayouts { get; } = new CustomLayouts();
    }

    public class CustomLayouts
    {
        /// <summary>
        /// Any argument gives a new, empty layout here, where PowerPoint returns an existing layout
        /// of the master and fails for one that is out of range.
        /// </summary>
        public CustomLayout this[PpSlideLayout layout] { get { return new CustomLayout(); } }
    }

    public class CustomLayout
    {
    }

    public class ColorScheme
    {
    }

    public class Design
    {
    }
}

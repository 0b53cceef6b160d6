// Stand-in for PowerPoint's object model (Microsoft.Office.Interop.PowerPoint): slides, their
// timeline, transition, background and hyperlinks. Export draws a plain picture of the slide; there
// is no layout or animation engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Slides.Paste returns nothing in this stub, while PowerPoint's returns a SlideRange of the
    /// pasted slides.
    /// </summary>
    public class Slides : Collection
    {
        private readonly Presentation presentation;
        internal readonly List<Slide> List = new List<Slide>();

        internal Slides(Presentation presentation)
        {
            this.presentation = presentation;
        }

        public int Count { get { return List.Count; } }
        public Slide this[int index] { get { return List[index - 1]; } }
        public IEnumerator GetEnumerator() { return List.ToArray().GetEnumerator(); }

        public Slide AddSlide(int Index, CustomLayout pCustomLayout)
        {
            Slide s = new Slide(presentation) { CustomLayout = pCustomLayout };
            List.Insert(Index - 1, s);
            return s;
        }

        /// <summary>
        /// Reads the deck file again and inserts copies of its slides first to last after Index.
        /// </summary>
        public int InsertFromFile(string FileName, int Index, int SlideStart = 1, int SlideEnd = -1)
        {
            Presentation source = Deck.Read(presentation.Application, Path.GetFullPath(FileName));
            if (SlideEnd < 0)
            {
                SlideEnd = source.Slides.Count;
            }
            for (int i = SlideStart; i <= SlideEnd; i++)
            {
                List.Insert(Index + i - SlideStart, source.Slides[i].CopyTo(presentation));
            }
            return SlideEnd - SlideStart + 1;
        }

        public void Paste(int Index = -1)
        {
            Slide copy = Slide.Clipboard.CopyTo(presentation);
            List.Insert(Index < 0 ? List.Count : Index - 1, copy);
        }
    }

    public class Slide
    {
        internal static Slide Clipboard;
        private readonly Presentation presentation;

        public Shapes Shapes { get; } = new Shapes();
        public TimeLine TimeLine { get; } = new TimeLine();
        public SlideShowTransition SlideShowTransition { get; } = new SlideShowTransition();
        public ShapeRange Background { get; } = new ShapeRange();
        public MsoTriState FollowMasterBackground { get; set; } = MsoTriState.msoTrue;
        public CustomLayout CustomLayout { get; set; }
        public ColorScheme ColorScheme { get; set; } = new ColorScheme();
        public Design Design { get; set; } = new Design();

        internal Slide(Presentation presentation)
        {
            this.presentation = presentation;
        }

        public Application Application { get { return presentation.Application; } }

        public int SlideNumber
        {
            get { return presentation.Slides.List.IndexOf(this) + presentation.PageSetup.FirstSlideNumber; }
        }

        /// <summary>
        /// One for each click action other than none and play, in shape order.
        /// </summary>
        public Hyperlinks Hyperlinks
        {
            get
            {
                Hyperlinks links = new Hyperlinks();
                foreach (Shape shape in Shapes)
                {
                    shape.CollectHyperlinks(links.List);
                }
                return links;
            }
        }

        /// <summary>
        /// This stub keeps a reference to the slide instead of a snapshot on the system clipboard
        /// as PowerPoint does. Changes made to the slide between Copy and Paste therefore show up
        /// in the pasted copy.
        /// </summary>
        public void Copy()
        {
            Clipboard = this;
        }

        public void Delete()
        {
            presentation.Slides.List.Remove(this);
        }

        internal Slide CopyTo(Presentation target)
        {
            Slide s = new Slide(target)
            {
                CustomLayout = CustomLayout,
                FollowMasterBackground = FollowMasterBackground,
            };
            s.Background.Fill.ForeColor.RGB = Background.Fill.ForeColor.RGB;
            s.SlideShowTransition.Hidden = SlideShowTransition.Hidden;
            s.SlideShowTransition.EntryEffect = SlideShowTransition.EntryEffect;
            Dictionary<Shape, Shape> copies = new Dictionary<Shape, Shape>();
            foreach (Shape shape in Shapes)
            {
                s.Shapes.List.Add(shape.Clone(copies));
            }
            foreach (Effect e in TimeLine.MainSequence)
            {
                s.TimeLine.MainSequence.List.Add(new Effect
                {
                    Shape = copies[e.Shape],
                    EffectType = e.EffectType,
                    Timing = e.Timing,
                    EffectInformation = e.EffectInformation,
                });
            }
            return s;
        }

        /// <summary>
        /// Draws the background, pictures into their boxes and other shapes as outlined boxes with
        /// their text, at exactly Width x Height pixels.
        /// </summary>
        public void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0)
        {
            // A ScaleWidth or ScaleHeight of zero makes a zero-sized Bitmap, which System.Drawing
            // rejects with ArgumentException. PowerPoint instead uses the slide's own size when
            // these are omitted.
            using (Bitmap bitmap = Draw(ScaleWidth, ScaleHeight))
            {
                bitmap.Save(Path.GetFullPath(FileName), ImageFormatOf(FilterName));
            }
        }

        internal Bitmap Draw(int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height);
            int ole = FollowMasterBackground == MsoTriState.msoFalse
                ? Background.Fill.ForeColor.RGB : presentation.SlideMaster.Background.Fill.ForeColor.RGB;
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(ColorTranslator.FromOle(ole));
                g.ScaleTransform(width / presentation.PageSetup.SlideWidth, height / presentation.PageSetup.SlideHeight);
                foreach (Shape shape in Shapes)
                {
                    shape.Draw(g);
                }
            }
            return bitmap;
        }

        internal static ImageFormat ImageFormatOf(string filter)
        {
            // Any filter other than png or bmp, gif and tif included, is written as JPEG here,
            // whereas PowerPoint writes those formats.
            switch (filter.ToLowerInvariant())
            {
                case "png":
                    return ImageFormat.Png;
                case "bmp":
                    return ImageFormat.Bmp;
                default:
                    return ImageFormat.Jpeg;
            }
        }
    }

    public class SlideShowTransition
    {
        public MsoTriState Hidden { get; set; } = MsoTriState.msoFalse;
        public PpEntryEffect EntryEffect { get; set; } = PpEntryEffect.ppEffectNone;
        public float Duration { get; set; }
    }

    public class ShapeRange
    {
        public FillFormat Fill { get; } = new FillFormat();
    }

    public class FillFormat
    {
        public ColorFormat ForeColor { get; } = new ColorFormat();

        /// <summary>
        /// Empty in this stub; in PowerPoint this makes the fill match the slide background.
        /// </summary>
        public void Background()
        {
        }
    }

    public class ColorFormat
    {
        /// <summary>
        /// An OLE colour; white until set.
        /// </summary>
        public int RGB { get; set; } = 0xFFFFFF;
    }

    public class Hyperlinks : IEnumerable
    {
        internal readonly List<Hyperlink> List = new List<Hyperlink>();

        public int Count { get { return List.Count; } }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
    }

    public class Hyperlink
    {
        public string Address { get; internal set; }
        public string SubAddress { get; internal set; }
        public MsoHyperlinkType Type { get; internal set; }
    }

    public class TimeLine
    {
        public Sequence MainSequence { get; } = new Sequence();
    }

    public class Sequence : IEnumerable
    {
        internal readonly List<Effect> List = new List<Effect>();

        public int Count { get { return List.Count; } }
        public Effect this[int index] { get { return List[index - 1]; } }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
    }

    public class Effect
    {
        public Shape Shape { get; internal set; }
        public MsoAnimEffect EffectType { get; internal set; }
        public Timing Timing { get; internal set; } = new Timing();
        public EffectInformation EffectInformation { get; internal set; } = new EffectInformation();
    }

    public class Timing
    {
        public MsoAnimTriggerType TriggerType { get; set; }
        public float Duration { get; set; }
        public float TriggerDelayTime { get; set; }
    }

    public class EffectInformation
    {
        public MsoAnimTextUnitEffect TextUnitEffect { get; internal set; }
    }
}

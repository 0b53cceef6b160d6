// Stand-in for PowerPoint's object model (Microsoft.Office.Interop.PowerPoint): shapes, their text
// runs, tables, groups, click actions and media formats, as the deck file gives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Shapes : IEnumerable
    {
        internal readonly List<Shape> List = new List<Shape>();
        private int nextId = 1000;

        public int Count { get { return List.Count; } }
        public Shape this[int index] { get { return List[index - 1]; } }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }

        public Shape Title
        {
            get
            {
                // The first placeholder of any kind is taken as the title here. PowerPoint picks
                // the title placeholder itself.
                Shape title = List.Find(s => s.Type == MsoShapeType.msoPlaceholder);
                if (title == null)
                {
                    throw new InvalidOperationException("The slide has no title.");
                }
                return title;
            }
        }

        /// <summary>
        /// The picture is read at once: the callers delete the file right after.
        /// </summary>
        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument,
            float Left, float Top, float Width = -1, float Height = -1)
        {
            // LinkToFile and SaveWithDocument are ignored, and the bytes are always kept. A Width
            // or Height of -1 is stored as -1, where PowerPoint uses the picture's own size.
            Shape s = new Shape(MsoShapeType.msoPicture)
            {
                Id = nextId++,
                Name = "Picture " + (List.Count + 1),
                Left = Left,
                Top = Top,
                Width = Width,
                Height = Height,
                Picture = File.ReadAllBytes(Path.GetFullPath(FileName)),
            };
            List.Add(s);
            return s;
        }
    }

    public class GroupShapes : IEnumerable
    {
        internal readonly List<Shape> List = new List<Shape>();

        public Shape this[int index] { get { return List[index - 1]; } }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
    }

    public class Shape
    {
        public int Id { get; internal set; }
        public string Name { get; internal set; }
        public MsoShapeType Type { get; }
        public PpMediaType MediaType { get; internal set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public MsoTriState HasTextFrame { get { return TextFrame != null ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }
        public TextFrame TextFrame { get; internal set; }
        public MsoTriState HasTable { get { return Table != null ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }
        public Table Table { get; internal set; }
        public GroupShapes GroupItems { get; internal set; } = new GroupShapes();
        public ActionSettings ActionSettings { get; } = new ActionSettings();
        public AnimationSettings AnimationSettings { get; } = new AnimationSettings();
        public MediaFormat MediaFormat { get; } = new MediaFormat();
        public LinkFormat LinkFormat { get; } = new LinkFormat();
        /// <summary>
        /// The full path of the media file of an embedded movie or sound.
        /// </summary>
        internal string EmbeddedFile;
        internal byte[] Picture;
        internal bool FullScreen;

        internal Shape(MsoShapeType type)
        {
            Type = type;
        }

        internal Shape Clone(Dictionary<Shape, Shape> copies)
        {
            Shape s = (Shape)MemberwiseClone();
            copies[this] = s;
            s.GroupItems = new GroupShapes();
            foreach (Shape g in GroupItems.List)
            {
                s.GroupItems.List.Add(g.Clone(copies));
            }
            if (TextFrame != null)
            {
                s.TextFrame = new TextFrame { TextRange = TextFrame.TextRange.Clone() };
            }
            return s;
        }

        internal void CollectHyperlinks(List<Hyperlink> links)
        {
            ActionSetting a = ActionSettings.Click;
            if (a.Action != PpActionType.ppActionNone && a.Action != PpActionType.ppActionPlay)
            {
                links.Add(new Hyperlink { Address = a.Hyperlink.Address, SubAddress = a.Hyperlink.SubAddress, Type = MsoHyperlinkType.msoHyperlinkShape });
            }
            foreach (Shape g in GroupItems.List)
            {
                g.CollectHyperlinks(links);
            }
            List<TextRange> runs = new List<TextRange>();
            if (TextFrame != null)
            {
                runs.AddRange(TextFrame.TextRange.Cast<TextRange>());
            }
            if (Table != null)
            {
                foreach (Cell c in Table.Cells)
                {
                    runs.AddRange(c.Shape.TextFrame.TextRange.Cast<TextRange>());
                }
            }
            foreach (TextRange r in runs)
            {
                a = r.ActionSettings.Click;
                if (a.Action != PpActionType.ppActionNone && a.Action != PpActionType.ppActionPlay)
                {
                    links.Add(new Hyperlink { Address = a.Hyperlink.Address, SubAddress = a.Hyperlink.SubAddress, Type = MsoHyperlinkType.msoHyperlinkRange });
                }
            }
        }

        internal void Draw(Graphics g)
        {
            RectangleF box = new RectangleF(Left, Top, Width, Height);
            if (Picture != null)
            {
                using (Image image = Image.FromStream(new MemoryStream(Picture)))
                {
                    g.DrawImage(image, box);
                }
                return;
            }
            if (Type == MsoShapeType.msoGroup)
            {
                foreach (Shape s in GroupItems.List)
                {
                    s.Draw(g);
                }
                return;
            }
            using (Pen pen = new Pen(Color.Gray, 1))
            {
                g.DrawRectangle(pen, Left, Top, Width, Height);
            }
            string text = TextFrame != null ? TextFrame.TextRange.Text : Type == MsoShapeType.msoMedia ? Name : "";
            if (Table != null)
            {
                // Cell boxes are relative to the table.
                g.TranslateTransform(Left, Top);
                foreach (Cell c in Table.Cells)
                {
                    c.Shape.Draw(g);
                }
                g.TranslateTransform(-Left, -Top);
            }
            using (System.Drawing.Font font = new System.Drawing.Font(FontFamily.GenericSansSerif, 18, GraphicsUnit.Pixel))
            {
                g.DrawString(text, font, Brushes.Gray, box);
            }
        }
    }

    public class TextFrame
    {
        public TextRange TextRange { get; internal set; }
        public MsoTriState HasText { get { return TextRange.Text.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }
    }

    /// <summary>
    /// A shape's whole text is a range of runs; each run is a range of its own, with its box and
    /// click action.
    /// </summary>
    public class TextRange : IEnumerable
    {
        private static string clipboard;
        internal List<TextRange> Runs = new List<TextRange>();
        private string text;

        public float BoundLeft { get; internal set; }
        public float BoundTop { get; internal set; }
        public float BoundWidth { get; internal set; }
        public float BoundHeight { get; internal set; }
        public ActionSettings ActionSettings { get; internal set; } = new ActionSettings();
        public Font Font { get; internal set; } = new Font();
        public ParagraphFormat ParagraphFormat { get; internal set; } = new ParagraphFormat();

        internal TextRange(string text)
        {
            this.text = text;
        }

        public string Text
        {
            get { return Runs.Count == 0 ? text : string.Concat(Runs.ConvertAll(r => r.Text)); }
            set { text = value; Runs.Clear(); }
        }

        public int Length { get { return Text.Length; } }
        public int Count { get { return Math.Max(Runs.Count, 1); } }

        public IEnumerator GetEnumerator()
        {
            return Runs.Count == 0 ? new TextRange[] { this }.GetEnumerator() : Runs.GetEnumerator();
        }

        /// <summary>
        /// Start and Length are ignored, so the whole range comes back. PowerPoint returns only the
        /// characters asked for.
        /// </summary>
        public TextRange Characters(int Start = -1, int Length = -1)
        {
            return this;
        }

        /// <summary>
        /// Start and Length are ignored, so every line comes back, each as a run. Lines here break
        /// only at the break characters, not where text wraps in its box. A "\r\n" pair gives an
        /// extra empty line. PowerPoint returns just the lines asked for, as laid out.
        /// </summary>
        public TextRange Lines(int Start = -1, int Length = -1)
        {
            TextRange lines = new TextRange(Text);
            foreach (string line in Text.Split('\n', '\r', '\v'))
            {
                lines.Runs.Add(new TextRange(line));
            }
            return lines;
        }

        public void Copy()
        {
            // The plain text is kept in a field shared by every TextRange, not on the Windows
            // clipboard that PowerPoint uses.
            clipboard = Text;
        }

        public void Paste()
        {
            // The copied text goes back as plain text, replacing the whole range and dropping its
            // runs and their formatting, which PowerPoint keeps.
            Text = clipboard;
        }

        internal TextRange Clone()
        {
            TextRange r = (TextRange)MemberwiseClone();
            r.Runs = Runs.ConvertAll(x => x.Clone());
            return r;
        }
    }

    /// <summary>
    /// Stored values only.
    /// </summary>
    public class Font
    {
        public float Size { get; set; } = 18;
        public MsoTriState AutoRotateNumbers { get; set; }
        public float BaselineOffset { get; set; }
        public MsoTriState Bold { get; set; }
        public MsoTriState Emboss { get; set; }
        public MsoTriState Italic { get; set; }
        public string Name { get; set; } = "Calibri";
        public string NameAscii { get; set; } = "Calibri";
        public string NameComplexScript { get; set; } = "";
        public string NameFarEast { get; set; } = "";
        public string NameOther { get; set; } = "";
        public MsoTriState Shadow { get; set; }
        public MsoTriState Subscript { get; set; }
        public MsoTriState Superscript { get; set; }
        public MsoTriState Underline { get; set; }
    }

    /// <summary>
    /// Stored values only.
    /// </summary>
    public class ParagraphFormat
    {
        public PpParagraphAlignment Alignment { get; set; }
        public PpBaselineAlignment BaseLineAlignment { get; set; }
        public MsoTriState FarEastLineBreakControl { get; set; }
        public MsoTriState HangingPunctuation { get; set; }
        public MsoTriState LineRuleAfter { get; set; }
        public MsoTriState LineRuleBefore { get; set; }
        public MsoTriState LineRuleWithin { get; set; }
        public float SpaceAfter { get; set; }
        public float SpaceBefore { get; set; }
        public float SpaceWithin { get; set; } = 1;
        public PpDirection TextDirection { get; set; }
        public MsoTriState WordWrap { get; set; } = MsoTriState.msoTrue;
    }

    public class Table
    {
        internal readonly List<Cell> Cells = new List<Cell>();
        public RowsOrColumns Rows { get; } = new RowsOrColumns();
        public RowsOrColumns Columns { get; } = new RowsOrColumns();

        public Cell Cell(int Row, int Column)
        {
            return Cells[(Row - 1) * Columns.Count + Column - 1];
        }
    }

    public class RowsOrColumns
    {
        public int Count { get; internal set; }
    }

    public class Cell
    {
        public Shape Shape { get; internal set; }
    }

    /// <summary>
    /// The mouse-click action; the mouse-over one is always none and left out.
    /// </summary>
    public class ActionSettings : IEnumerable
    {
        internal ActionSetting Click = new ActionSetting();

        public IEnumerator GetEnumerator() { return new ActionSetting[] { Click }.GetEnumerator(); }
    }

    public class ActionSetting
    {
        public PpActionType Action { get; internal set; } = PpActionType.ppActionNone;
        public Hyperlink Hyperlink { get; } = new Hyperlink();
    }

    public class AnimationSettings
    {
        public PlaySettings PlaySettings { get; } = new PlaySettings();
    }

    public class PlaySettings
    {
        public MsoTriState PlayOnEntry { get; set; } = MsoTriState.msoFalse;
        public int StopAfterSlides { get; set; } = 1;
    }

    public class MediaFormat
    {
        public bool IsEmbedded { get; internal set; }
        public bool IsLinked { get; internal set; }
    }

    public class LinkFormat
    {
        public string SourceFullName { get; internal set; }
    }
}

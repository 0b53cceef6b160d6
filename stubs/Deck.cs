// Stand-in for PowerPoint: reads the deck file (stubs/sample/deck.xml shows its form) into the
// plain object model, as PowerPoint reads a .pptx.
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    internal static class Deck
    {
        internal static Presentation Read(Application application, string fullName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fullName);
            XmlElement root = doc.DocumentElement;
            Presentation p = new Presentation(application, System.IO.Path.GetFileName(fullName),
                System.IO.Path.GetDirectoryName(fullName), Number(root, "width", 720), Number(root, "height", 540));
            // Sections and loose slides go into one slide list in document order, but only slides
            // inside a section element count toward that section, so a loose slide belongs to no
            // section, whereas PowerPoint puts every slide of a deck that has sections into one of
            // them.
            foreach (XmlElement child in root.SelectNodes("section|slide"))
            {
                if (child.Name == "section")
                {
                    XmlNodeList slides = child.SelectNodes("slide");
                    p.SectionProperties.Names.Add(child.GetAttribute("name"));
                    p.SectionProperties.Counts.Add(slides.Count);
                    foreach (XmlElement slide in slides)
                    {
                        p.Slides.List.Add(ReadSlide(p, slide));
                    }
                }
                else
                {
                    p.Slides.List.Add(ReadSlide(p, child));
                }
            }
            return p;
        }

        private static Slide ReadSlide(Presentation p, XmlElement e)
        {
            Slide s = new Slide(p);
            if (e.GetAttribute("hidden") == "true")
            {
                s.SlideShowTransition.Hidden = MsoTriState.msoTrue;
            }
            foreach (XmlElement shape in e.SelectNodes("shape"))
            {
                s.Shapes.List.Add(ReadShape(p.Path, shape));
            }
            foreach (XmlElement effect in e.SelectNodes("effect"))
            {
                // FindShape searches depth first, into groups as well; an effect whose shape
                // attribute matches no shape's id gets a null Shape, where a PowerPoint effect
                // always has its shape.
                Effect x = new Effect
                {
                    Shape = FindShape(s.Shapes.List, (int)Number(effect, "shape", 0)),
                    EffectType = Parse<MsoAnimEffect>("msoAnimEffect", effect.GetAttribute("effect"), "appear"),
                };
                x.Timing.TriggerType = Parse<MsoAnimTriggerType>("msoAnimTrigger", Trigger(effect.GetAttribute("trigger")), "OnPageClick");
                x.Timing.Duration = Number(effect, "duration", 0.5f);
                x.Timing.TriggerDelayTime = Number(effect, "delay", 0);
                string by = effect.GetAttribute("by");
                x.EffectInformation.TextUnitEffect = by == "word" ? MsoAnimTextUnitEffect.msoAnimTextUnitEffectByWord
                    : by == "letter" ? MsoAnimTextUnitEffect.msoAnimTextUnitEffectByCharacter
                    : MsoAnimTextUnitEffect.msoAnimTextUnitEffectByParagraph;
                s.TimeLine.MainSequence.List.Add(x);
            }
            return s;
        }

        private static Shape FindShape(System.Collections.Generic.List<Shape> shapes, int id)
        {
            foreach (Shape s in shapes)
            {
                Shape found = s.Id == id ? s : FindShape(s.GroupItems.List, id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static string Trigger(string trigger)
        {
            switch (trigger)
            {
                case "shapeclick":
                    return "OnShapeClick";
                case "with":
                    return "WithPrevious";
                case "after":
                    return "AfterPrevious";
                default:
                    return "OnPageClick";
            }
        }

        private static Shape ReadShape(string folder, XmlElement e)
        {
            string type = e.GetAttribute("type");
            MsoShapeType shapeType;
            switch (type)
            {
                case "title":
                    shapeType = MsoShapeType.msoPlaceholder;
                    break;
                case "text":
                    shapeType = MsoShapeType.msoTextBox;
                    break;
                case "picture":
                    shapeType = MsoShapeType.msoPicture;
                    break;
                case "movie":
                case "sound":
                    shapeType = MsoShapeType.msoMedia;
                    break;
                case "table":
                    shapeType = MsoShapeType.msoTable;
                    break;
                case "group":
                    shapeType = MsoShapeType.msoGroup;
                    break;
                default:
                    shapeType = MsoShapeType.msoAutoShape;
                    break;
            }
            Shape s = new Shape(shapeType)
            {
                Id = (int)Number(e, "id", 0),
                Name = e.GetAttribute("name"),
                Left = Number(e, "left", 0),
                Top = Number(e, "top", 0),
                Width = Number(e, "width", 0),
                Height = Number(e, "height", 0),
            };
            if (type == "movie" || type == "sound")
            {
                s.MediaType = type == "movie" ? PpMediaType.ppMediaTypeMovie : PpMediaType.ppMediaTypeSound;
                s.FullScreen = e.GetAttribute("fullscreen") == "true";
                s.AnimationSettings.PlaySettings.PlayOnEntry = e.GetAttribute("playonentry") == "true" ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                s.AnimationSettings.PlaySettings.StopAfterSlides = (int)Number(e, "stopafterslides", 1);
            }
            if (e.HasAttribute("embed"))
            {
                s.MediaFormat.IsEmbedded = true;
                s.EmbeddedFile = System.IO.Path.Combine(folder, e.GetAttribute("embed"));
                if (type == "picture")
                {
                    s.Picture = File.ReadAllBytes(s.EmbeddedFile);
                }
            }
            else if (e.HasAttribute("link"))
            {
                s.MediaFormat.IsLinked = true;
                s.LinkFormat.SourceFullName = System.IO.Path.Combine(folder, e.GetAttribute("link"));
            }
            ReadAction(s.ActionSettings.Click, e, shapeType == MsoShapeType.msoMedia);
            if (type == "title" || type == "text" || type == "rectangle" || type == "")
            {
                s.TextFrame = new TextFrame { TextRange = ReadText(e, s.Left, s.Top, s.Width, s.Height) };
            }
            if (type == "table")
            {
                ReadTable(s, e);
            }
            foreach (XmlElement inner in e.SelectNodes("shape"))
            {
                s.GroupItems.List.Add(ReadShape(folder, inner));
            }
            return s;
        }

        /// <summary>
        /// The text attribute alone, or runs that share the box unless they give their own.
        /// </summary>
        private static TextRange ReadText(XmlElement e, float left, float top, float width, float height)
        {
            TextRange whole = new TextRange(e.GetAttribute("text"))
            {
                BoundLeft = left,
                BoundTop = top,
                BoundWidth = width,
                BoundHeight = height,
            };
            ReadAction(whole.ActionSettings.Click, e, false);
            foreach (XmlElement run in e.SelectNodes("run"))
            {
                // PowerPoint measures a run's bounds from the laid-out text; here they come from
                // the run's own attributes, and any that is missing takes the shape's box, so a
                // run with no attributes covers the whole shape.
                TextRange r = new TextRange(run.GetAttribute("text"))
                {
                    BoundLeft = Number(run, "left", left),
                    BoundTop = Number(run, "top", top),
                    BoundWidth = Number(run, "width", width),
                    BoundHeight = Number(run, "height", height),
                };
                ReadAction(r.ActionSettings.Click, run, false);
                whole.Runs.Add(r);
            }
            // A shape's action is the shape's, not the text's, where the text has runs of its own.
            if (whole.Runs.Count > 0 || e.Name == "shape")
            {
                whole.ActionSettings = new ActionSettings();
            }
            if (whole.Runs.Count == 0 && e.Name == "shape")
            {
                whole.Runs.Add(new TextRange(whole.Text) { BoundLeft = left, BoundTop = top, BoundWidth = width, BoundHeight = height });
            }
            return whole;
        }

        /// <summary>
        /// Cells lie on an even grid; their boxes are relative to the table.
        /// </summary>
        private static void ReadTable(Shape s, XmlElement e)
        {
            XmlNodeList rows = e.SelectNodes("row");
            int columns = 0;
            foreach (XmlElement row in rows)
            {
                columns = Math.Max(columns, row.SelectNodes("cell").Count);
            }
            s.Table = new Table();
            s.Table.Rows.Count = rows.Count;
            s.Table.Columns.Count = columns;
            float w = columns > 0 ? s.Width / columns : 0;
            float h = rows.Count > 0 ? s.Height / rows.Count : 0;
            for (int r = 0; r < rows.Count; r++)
            {
                XmlNodeList cells = rows[r].SelectNodes("cell");
                for (int c = 0; c < columns; c++)
                {
                    XmlElement cell = c < cells.Count ? (XmlElement)cells[c] : e.OwnerDocument.CreateElement("cell");
                    Shape cellShape = new Shape(MsoShapeType.msoAutoShape) { Name = s.Name, Left = c * w, Top = r * h, Width = w, Height = h };
                    cellShape.TextFrame = new TextFrame { TextRange = ReadText(cell, c * w, r * h, w, h) };
                    s.Table.Cells.Add(new Cell { Shape = cellShape });
                }
            }
        }

        private static void ReadAction(ActionSetting a, XmlElement e, bool media)
        {
            a.Hyperlink.Address = e.HasAttribute("address") ? e.GetAttribute("address") : null;
            a.Hyperlink.SubAddress = e.HasAttribute("subaddress") ? e.GetAttribute("subaddress") : null;
            string action = e.GetAttribute("action");
            if (action == "")
            {
                action = a.Hyperlink.Address != null || a.Hyperlink.SubAddress != null ? "hyperlink" : media ? "play" : "none";
            }
            a.Action = Parse<PpActionType>("ppAction", action, "none");
        }

        private static T Parse<T>(string prefix, string name, string fallback)
        {
            if (name == "")
            {
                name = fallback;
            }
            return (T)Enum.Parse(typeof(T), prefix + name, true);
        }

        private static float Number(XmlElement e, string name, float fallback)
        {
            return e.HasAttribute(name) ? float.Parse(e.GetAttribute(name), CultureInfo.InvariantCulture) : fallback;
        }
    }
}

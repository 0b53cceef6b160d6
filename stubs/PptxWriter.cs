// Stand-in for PowerPoint's save as .pptx: a real package written with DocumentFormat.OpenXml.
// Each movie and sound is a p:pic whose nvPr holds a:videoFile or a:audioFile linked to its video
// or audio relationship (and p14:media to the media relationship), its bytes in ppt/media/ where
// embedded; a full-screen movie has a p:video with fullScrn="1" in the slide's p:timing.
using System;
using System.IO;
using System.Security;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using P = DocumentFormat.OpenXml.Presentation;

namespace Microsoft.Office.Interop.PowerPoint
{
    internal static class PptxWriter
    {
        private const string Namespaces = " xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\"" +
            " xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"" +
            " xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"" +
            " xmlns:p14=\"http://schemas.microsoft.com/office/powerpoint/2010/main\"";
        private const string RelationshipBase = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/";
        private const string EmptyTree = "<p:cSld><p:spTree><p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/>";

        internal static void Write(string fileName, Presentation presentation)
        {
            using (PresentationDocument doc = PresentationDocument.Create(Path.GetFullPath(fileName), DocumentFormat.OpenXml.PresentationDocumentType.Presentation))
            {
                PresentationPart part = doc.AddPresentationPart();
                // The master and its one layout are empty, and no theme part is written.
                // PowerPoint's files carry the deck's own master, layouts and theme.
                SlideMasterPart master = part.AddNewPart<SlideMasterPart>();
                SlideLayoutPart layout = master.AddNewPart<SlideLayoutPart>();
                layout.AddPart(master);
                layout.SlideLayout = new P.SlideLayout("<p:sldLayout" + Namespaces + ">" + EmptyTree + "</p:spTree></p:cSld></p:sldLayout>");
                master.SlideMaster = new P.SlideMaster("<p:sldMaster" + Namespaces + ">" + EmptyTree + "</p:spTree></p:cSld>" +
                    "<p:clrMap bg1=\"lt1\" tx1=\"dk1\" bg2=\"lt2\" tx2=\"dk2\" accent1=\"accent1\" accent2=\"accent2\" accent3=\"accent3\"" +
                    " accent4=\"accent4\" accent5=\"accent5\" accent6=\"accent6\" hlink=\"hlink\" folHlink=\"folHlink\"/>" +
                    "<p:sldLayoutIdLst><p:sldLayoutId id=\"2147483649\" r:id=\"" + master.GetIdOfPart(layout) + "\"/></p:sldLayoutIdLst></p:sldMaster>");

                StringBuilder slideIds = new StringBuilder();
                uint slideId = 256;
                foreach (Slide slide in presentation.Slides)
                {
                    SlidePart slidePart = part.AddNewPart<SlidePart>();
                    slidePart.AddPart(layout);
                    StringBuilder shapes = new StringBuilder();
                    StringBuilder fullScreen = new StringBuilder();
                    foreach (Shape shape in slide.Shapes)
                    {
                        shapes.Append(ShapeXml(doc, slidePart, shape, fullScreen));
                    }
                    string timing = fullScreen.Length == 0 ? "" : "<p:timing><p:tnLst><p:par><p:cTn id=\"1\" dur=\"indefinite\" nodeType=\"tmRoot\"><p:childTnLst>" +
                        fullScreen + "</p:childTnLst></p:cTn></p:par></p:tnLst></p:timing>";
                    slidePart.Slide = new P.Slide("<p:sld" + Namespaces + ">" + EmptyTree + shapes + "</p:spTree></p:cSld>" + timing + "</p:sld>");
                    slideIds.Append("<p:sldId id=\"" + slideId++ + "\" r:id=\"" + part.GetIdOfPart(slidePart) + "\"/>");
                }
                part.Presentation = new P.Presentation("<p:presentation" + Namespaces + "><p:sldMasterIdLst><p:sldMasterId id=\"2147483648\" r:id=\"" +
                    part.GetIdOfPart(master) + "\"/></p:sldMasterIdLst><p:sldIdLst>" + slideIds + "</p:sldIdLst><p:sldSz cx=\"" +
                    Emu(presentation.PageSetup.SlideWidth) + "\" cy=\"" + Emu(presentation.PageSetup.SlideHeight) + "\"/><p:notesSz cx=\"6858000\" cy=\"9144000\"/></p:presentation>");
            }
        }

        private static string ShapeXml(PresentationDocument doc, SlidePart slidePart, Shape shape, StringBuilder fullScreen)
        {
            string box = "<a:xfrm><a:off x=\"" + Emu(shape.Left) + "\" y=\"" + Emu(shape.Top) + "\"/><a:ext cx=\"" + Emu(shape.Width) +
                "\" cy=\"" + Emu(shape.Height) + "\"/></a:xfrm>";
            string name = "<p:cNvPr id=\"" + shape.Id + "\" name=\"" + SecurityElement.Escape(shape.Name) + "\"/>";
            // Any shape that is not media becomes a plain p:sp box, and pictures, groups and
            // tables are included in that. The box holds at most its whole text as one run.
            // Picture bytes, group members, table cells and run formatting are left out, where
            // PowerPoint writes them all.
            if (shape.Type != Microsoft.Office.Core.MsoShapeType.msoMedia)
            {
                string text = shape.TextFrame == null ? "" : "<p:txBody><a:bodyPr/><a:p><a:r><a:t>" +
                    SecurityElement.Escape(shape.TextFrame.TextRange.Text) + "</a:t></a:r></a:p></p:txBody>";
                return "<p:sp><p:nvSpPr>" + name + "<p:cNvSpPr/><p:nvPr/></p:nvSpPr><p:spPr>" + box + "</p:spPr>" + text + "</p:sp>";
            }
            bool movie = shape.MediaType == PpMediaType.ppMediaTypeMovie;
            string kind = movie ? "video" : "audio";
            string link;
            string media = "";
            if (shape.MediaFormat.IsEmbedded)
            {
                string extension = Path.GetExtension(shape.EmbeddedFile);
                MediaDataPart data = doc.CreateMediaDataPart(kind + "/" + extension.TrimStart('.'), extension);
                using (FileStream bytes = File.OpenRead(shape.EmbeddedFile))
                {
                    data.FeedData(bytes);
                }
                link = movie ? slidePart.AddVideoReferenceRelationship(data).Id : slidePart.AddAudioReferenceRelationship(data).Id;
                media = "<p:extLst><p:ext uri=\"{DAA4B4D4-6D71-4841-9C94-3DA1F4E0B1BE}\"><p14:media r:embed=\"" +
                    slidePart.AddMediaReferenceRelationship(data).Id + "\"/></p:ext></p:extLst>";
            }
            else
            {
                link = slidePart.AddExternalRelationship(RelationshipBase + kind, new Uri(shape.LinkFormat.SourceFullName)).Id;
            }
            if (shape.FullScreen)
            {
                fullScreen.Append("<p:video fullScrn=\"1\"><p:cMediaNode><p:cTn id=\"" + (shape.Id + 1) + "\"/><p:tgtEl><p:spTgt spid=\"" +
                    shape.Id + "\"/></p:tgtEl></p:cMediaNode></p:video>");
            }
            // The blipFill is empty, so no poster frame is stored for the movie or sound, where
            // PowerPoint embeds one.
            return "<p:pic><p:nvPicPr>" + name + "<p:cNvPicPr/><p:nvPr><a:" + kind + "File r:link=\"" + link + "\"/>" + media +
                "</p:nvPr></p:nvPicPr><p:blipFill/><p:spPr>" + box + "</p:spPr></p:pic>";
        }

        private static long Emu(float points)
        {
            return (long)(points * 12700);
        }
    }
}

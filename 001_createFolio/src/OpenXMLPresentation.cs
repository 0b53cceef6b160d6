using System;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace createFolio
{
    /// <summary>
    /// Reads the movies and sounds of a .pptx: each is a p:pic whose a:videoFile or a:audioFile
    /// links to its media; a full-screen movie has a p:video with fullScrn in the slide's timing.
    /// Only embedded media, whose link points inside the package, are counted.
    /// </summary>
    class OpenXMLPresentation
    {
        public PresentationDocument OpenXMLDoc(String file)
        {
            try
            {
                return PresentationDocument.Open(file, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The path of the n-th embedded movie (from 1, in slide order) relative to the package's
        /// root, such as ppt/media/media1.mp4; null where there is none.
        /// </summary>
        public String GetEmbededVideoFile(PresentationDocument doc, int n)
        {
            return mediaPath(doc, n, true);
        }

        public String GetEmbededAudioFile(PresentationDocument doc, int n)
        {
            return mediaPath(doc, n, false);
        }

        public bool GetVideoFullScreen(PresentationDocument doc, int n)
        {
            SlidePart slidePart;
            DataPartReferenceRelationship media;
            P.Picture pic = findMedia(doc, n, true, out slidePart, out media);
            if (pic == null || slidePart.Slide.Timing == null)
            {
                return false;
            }
            string id = pic.NonVisualPictureProperties.NonVisualDrawingProperties.Id.ToString();
            return slidePart.Slide.Timing.Descendants<P.Video>().Any(v => v.FullScreen != null && v.FullScreen.Value &&
                v.Descendants<P.ShapeTarget>().Any(t => t.ShapeId == id));
        }

        public void CloseXMLDoc(PresentationDocument doc)
        {
            doc.Dispose();
        }

        private String mediaPath(PresentationDocument doc, int n, bool video)
        {
            SlidePart slidePart;
            DataPartReferenceRelationship media;
            if (findMedia(doc, n, video, out slidePart, out media) == null)
            {
                return null;
            }
            return media.DataPart.Uri.OriginalString.TrimStart('/');
        }

        private P.Picture findMedia(PresentationDocument doc, int n, bool video, out SlidePart slidePart, out DataPartReferenceRelationship media)
        {
            foreach (P.SlideId slideId in doc.PresentationPart.Presentation.SlideIdList.Elements<P.SlideId>())
            {
                slidePart = (SlidePart)doc.PresentationPart.GetPartById(slideId.RelationshipId);
                foreach (P.Picture pic in slidePart.Slide.Descendants<P.Picture>())
                {
                    string link = video ? pic.Descendants<A.VideoFromFile>().Select(f => f.Link.Value).FirstOrDefault()
                        : pic.Descendants<A.AudioFromFile>().Select(f => f.Link.Value).FirstOrDefault();
                    media = slidePart.DataPartReferenceRelationships.FirstOrDefault(r => r.Id == link);
                    if (media != null && --n == 0)
                    {
                        return pic;
                    }
                }
            }
            slidePart = null;
            media = null;
            return null;
        }
    }
}

using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using PP = Microsoft.Office.Interop.PowerPoint;
using Core = Microsoft.Office.Core;

namespace createFolio
{
    /// <summary>
    /// The sound twin of VideoGet: copies the n-th sound of a slide to a file. An embedded sound
    /// comes out of a one-slide .pptx copy of the slide, a linked one from its source file.
    /// </summary>
    class AudioGet
    {
        string audioExtension;
        public string GetAudioExtension() { return audioExtension; }

        public void get(PP.Slide s, PP.Presentation sourcePPT, string AudioPath, string audioFullName, int audioNum, bool embedded)
        {
            // audioNum counts every sound of the slide; the package holds only the embedded ones.
            PP.Shape sound = null;
            int count = 0;
            int embeddedCount = 0;
            foreach (PP.Shape shape in s.Shapes)
            {
                if (shape.Type == Core.MsoShapeType.msoMedia && shape.MediaType == PP.PpMediaType.ppMediaTypeSound)
                {
                    count++;
                    if (shape.MediaFormat.IsEmbedded)
                    {
                        embeddedCount++;
                    }
                    if (count == audioNum)
                    {
                        sound = shape;
                        break;
                    }
                }
            }
            if (!embedded)
            {
                string source = sound.LinkFormat.SourceFullName;
                audioExtension = Path.GetExtension(source);
                File.Copy(source, targetName(audioFullName), true);
                return;
            }

            string tmpPPTFile = AudioPath + "\\tmpAudio.pptx";
            PP.Presentation newPPT = s.Application.Presentations.Add(Core.MsoTriState.msoFalse);
            newPPT.Slides.AddSlide(1, newPPT.SlideMaster.CustomLayouts[PP.PpSlideLayout.ppLayoutText]);
            newPPT.Slides.InsertFromFile(sourcePPT.FullName, 1, s.SlideNumber, s.SlideNumber);
            newPPT.Slides[1].Delete();
            newPPT.SaveAs(tmpPPTFile, PP.PpSaveAsFileType.ppSaveAsOpenXMLPresentation, Core.MsoTriState.msoTrue);
            newPPT.Close();
            try
            {
                OpenXMLPresentation openXMLP = new OpenXMLPresentation();
                DocumentFormat.OpenXml.Packaging.PresentationDocument presentationDoc = openXMLP.OpenXMLDoc(tmpPPTFile);
                string mediaFileName = openXMLP.GetEmbededAudioFile(presentationDoc, embeddedCount);
                openXMLP.CloseXMLDoc(presentationDoc);
                audioExtension = Path.GetExtension(mediaFileName);
                using (ZipFile package = new ZipFile(Path.GetFullPath(tmpPPTFile)))
                using (Stream media = package.GetInputStream(package.GetEntry(mediaFileName)))
                using (FileStream target = File.Create(targetName(audioFullName)))
                {
                    media.CopyTo(target);
                }
            }
            finally
            {
                File.Delete(tmpPPTFile);
            }
        }

        /// <summary>
        /// The sound's own extension is added where the shape name's differs, as VideoGet does.
        /// </summary>
        private string targetName(string audioFullName)
        {
            return audioExtension != Path.GetExtension(audioFullName) ? audioFullName + audioExtension : audioFullName;
        }
    }
}

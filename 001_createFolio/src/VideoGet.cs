/*
 * Extracts the video embedded in one PowerPoint slide to a file the caller names. get copies that
 * slide alone into a hidden new presentation through the slide's own PowerPoint application and
 * saves it as a .pptx. It then reads the chosen video's media part name and full-screen flag with
 * OpenXMLPresentation. Next it renames the .pptx to tmpPPT.zip, unpacks it into a tmp folder under
 * VideoPath, copies the media file out and deletes the temporary files. GetVideoExtention and
 * GetVideoFullScreen report values set by the last extraction, so they are read after get.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using PP = Microsoft.Office.Interop.PowerPoint;
using Core = Microsoft.Office.Core;

namespace createFolio
{
    class VideoGet
    {
        /// <summary>
        /// Numbers each temporary .pptx, starting at tmpPPT_1.pptx, and goes up by one on each get
        /// call on this instance.
        /// </summary>
        int i = 1;
        /// <summary>
        /// Set only when a media file is actually copied; otherwise it keeps the value from an
        /// earlier call, or null at first.
        /// </summary>
        string videoExtension;
        bool fullscreen = false;
        public string GetVideoExtention(){ return videoExtension; }
        public bool GetVideoFullScreen() { return fullscreen; }

        public void get(PP.Slide s,PP.Presentation sourcePPT, string VideoPath,
                        string videoFullName, int embeddedVideo) {
            string tmpPPTFile = VideoPath + "\\tmpPPT_"+ i + ".pptx";
            if (File.Exists(tmpPPTFile)) {
                File.Delete(tmpPPTFile);
            }
            i++;
            PP.Application myApp = s.Application;
            PP.Presentation newPPT = myApp.Presentations.Add(Core.MsoTriState.msoFalse);
            PP.CustomLayout newPPTLayout = newPPT.SlideMaster.CustomLayouts[
                PP.PpSlideLayout.ppLayoutText];
            // The copied slide is inserted after this placeholder, which is then deleted so the
            // saved file holds only the copied slide.
            newPPT.Slides.AddSlide(1, newPPTLayout);
            try {
                newPPT.Slides.InsertFromFile(sourcePPT.FullName, 1,
                    s.SlideNumber, s.SlideNumber);
                newPPT.Slides[1].Delete();
                // Saved as Open XML so the result is a zip package that both OpenXMLPresentation
                // and UnpackFile can read.
                newPPT.SaveAs(tmpPPTFile, PP.PpSaveAsFileType.ppSaveAsOpenXMLPresentation,
                    Core.MsoTriState.msoTrue);
            }
            finally {
                // Closed on failure too; the failure itself goes on to the caller, which logs it.
                newPPT.Close();
            }
            OpenXMLPresentation openXMLP = new OpenXMLPresentation();
            String mediaFileName = null;
            DocumentFormat.OpenXml.Packaging.PresentationDocument presentationDoc= openXMLP.OpenXMLDoc(tmpPPTFile);
            // If the document can't be opened, mediaFileName stays null, so copyVideo1 copies
            // nothing and fullscreen keeps its previous value.
            if (presentationDoc != null) {
                mediaFileName = openXMLP.GetEmbededVideoFile(presentationDoc, embeddedVideo);
                fullscreen = openXMLP.GetVideoFullScreen(presentationDoc, embeddedVideo);
                openXMLP.CloseXMLDoc(presentationDoc);
            }

            if (File.Exists(VideoPath + "\\tmpPPT.zip")) {
                File.Delete(VideoPath + "\\tmpPPT.zip");
            }
            // The .pptx is moved rather than copied, so only the zip is left to delete at the end.
            RenameFolder(tmpPPTFile, VideoPath);
            UnpackFile(VideoPath + "\\tmpPPT.zip", VideoPath+"\\tmp\\");
            copyVideo1(VideoPath + "\\tmp\\", videoFullName, mediaFileName);
            Directory.Delete(VideoPath + "\\tmp", true);
            if (File.Exists(VideoPath + "\\tmpPPT.zip")) {
                File.Delete(VideoPath + "\\tmpPPT.zip");
            }
        }

        private void RenameFolder(string fileName, string tmppath) {
            try {
                // Move throws if the destination already exists, which is why get deletes
                // tmpPPT.zip before calling this.
                File.Move(fileName, tmppath + "\\tmpPPT.zip");
            }
            catch (Exception e) { }
        }

        private void UnpackFile(string file, string dir) {
            ZipInputStream s = null;
            FileStream streamWrig = null;
            try {
                if (!Directory.Exists(dir)) {
                    Directory.CreateDirectory(dir);
                }
                string baseDir = Path.GetFullPath(dir);
                // The trailing separator stops a sibling folder such as tmp2 from passing the
                // StartsWith test against tmp.
                if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                    baseDir += Path.DirectorySeparatorChar;
                }
                s = new ZipInputStream(File.OpenRead(file));
                ZipEntry theEntry;
                while((theEntry=s.GetNextEntry()) != null) {
                    string entryPath = Path.GetFullPath(Path.Combine(baseDir, theEntry.Name));
                    // Entries whose names resolve outside dir, such as ../a.txt, are skipped
                    // rather than written.
                    if (!entryPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase)) {
                        continue;
                    }
                    string directoryName = Path.GetDirectoryName(theEntry.Name);
                    // Entries at the archive root need no folder; for any other entry, its folder
                    // and any missing parents are created.
                    if(directoryName != String.Empty)
                        Directory.CreateDirectory(Path.GetDirectoryName(entryPath));
                    streamWrig = File.Create(entryPath);
                    int size = 2048;
                    byte[] data = new byte[2048];
                    while (true) {
                        // Read returns 0 at the end of the current entry, which ends the copy for
                        // that entry.
                        size = s.Read(data, 0, data.Length);
                        if (size > 0) {
                            streamWrig.Write(data, 0, size);
                        } else {
                            break;
                        }
                    }
                    streamWrig.Close();
                }
                s.Close();
            }
            finally {
                // Closed on failure too; a missing archive or an entry that can't be written goes
                // on to the caller.
                if (streamWrig != null) {
                    streamWrig.Close();
                }
                if (s != null) {
                    s.Close();
                }
            }
        }

        public void copyVideo(string UnpackFile, string videoFullName, int embeddedVideo) {
            string mediaDir = UnpackFile + "ppt\\media\\";
            string[] mediaNames = System.IO.Directory.GetFiles(mediaDir);
            /* get video files in media directory*/
            List<string> mediaVedioNames = new List<string>();
            foreach (String name in mediaNames) {
                if (Path.GetExtension(name) == ".mp4" ||
                    Path.GetExtension(name) == ".wmv" ||
                    Path.GetExtension(name) == ".mov") {
                    mediaVedioNames.Add(name);
                }
            }
            mediaVedioNames.Sort();
            // embeddedVideo counts from 1 over the sorted names: with media1.mp4, media2.wmv and
            // image1.png, a value of 2 picks media2.wmv, and a value out of range throws.
            string mediaFileName = mediaVedioNames[embeddedVideo - 1];
            /* get the video media file extension*/
            videoExtension = Path.GetExtension(mediaFileName);
            /*if the file extension in the slide is not the same as
             * the one in the medial folder, manually add the extension*/
            if (videoExtension != Path.GetExtension(videoFullName)) {
                // For example, videoFullName clip with a .mp4 media file gives clip.mp4; the
                // comparison is case-sensitive.
                File.Copy(mediaFileName, videoFullName+videoExtension, true);
                return;
            }
            //copy the media video file to a fileName
            File.Copy(mediaFileName, videoFullName, true); 
        }

        public void copyVideo1(string UnpackFile, string videoFullName, string mediaFileName) {
            // mediaFileName is used as a path relative to the unpacked folder; when it is null the
            // path is the folder itself, File.Exists is false and nothing is copied.
            string filePath = UnpackFile + mediaFileName;
            if (File.Exists(filePath)) {
                /* get the video media file extension*/
                videoExtension = Path.GetExtension(filePath);
                /*if the file extension in the slide is not the same as
                 * the one in the medial folder, manually add the extension*/
                if (videoExtension != Path.GetExtension(videoFullName)) {
                    File.Copy(filePath, videoFullName + videoExtension, true);
                    return;
                }
                //copy the media video file to a fileName
                File.Copy(filePath, videoFullName, true);
            }
        }
    }
}

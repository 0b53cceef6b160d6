/*
 * Writes a page manifest named Folio.xml through one forward-only XmlWriter, and places each
 * element by the order of the calls. createFolioXml must run first: it creates the writer, opens
 * the root folio element, and stores the page name and orientation that later methods read. The
 * content-stack, asset and overlay methods then append elements where the writer currently stands.
 * Many of them leave elements open so the caller can nest more content, and those elements are
 * closed later with endElement. endFolioXML closes the last open element and the writer.
 * Orientation chooses landscapeBounds or portraitBounds and the landscape flag everywhere, and
 * some overlay methods also save transparent PNG placeholders using System.Drawing.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;

namespace createFolio
{
    /// <summary>
    /// Holds one XmlWriter and the page settings captured by createFolioXml; every other method
    /// writes at the writer's current position, so the nesting of the output comes only from the
    /// order of calls, and calling any method before createFolioXml fails with a
    /// NullReferenceException because w is still null.
    /// </summary>
    class PageFolioXML
    {
       
        /// <summary>
        /// Public and shared by every method; it is created in createFolioXml and closed in
        /// endFolioXML, and any write after that close throws InvalidOperationException.
        /// </summary>
        public XmlWriter w;
        /// <summary>
        /// Read by contentStackAttribute as the contentStack id and, with ".folio" appended, as its
        /// subfolio value; for example "page01" gives subfolio "page01.folio".
        /// </summary>
        private string pageName;
        private string magazineTitle;
        private string pageWide;
        private string pageNarrow;
        private string pageBinding;
        /// <summary>
        /// Compared with the exact, case-sensitive string "landscape" to choose landscapeBounds or
        /// portraitBounds and the landscape flags, so any other value, "Landscape" included, takes
        /// the portrait path; if it is null, the == tests also take the portrait path while the
        /// CompareTo tests throw a NullReferenceException.
        /// </summary>
        private string pageOriente;
        private string slideOriente;
        
        /// <summary>
        /// Opens the output file and the root folio element, writes the folio attributes, metadata
        /// and target dimensions, and returns with folio still open so that content stacks can
        /// follow inside it.
        /// </summary>
        public void createFolioXml(String path, String fname, String title, String wide, String narrow, String orientation, String binding, String slideOrientation, String viewerversion)
        {
            
            // The values are kept in fields because the later calls receive only per-element
            // arguments and read the orientation and page name from here.
            pageName = fname;
            magazineTitle = title;
            pageWide = wide;
            pageNarrow = narrow;
            pageBinding = binding;
            pageOriente = orientation;
            slideOriente = slideOrientation;

            // Output is indented with four spaces per level and encoded as UTF-8.
            XmlWriterSettings xws = new XmlWriterSettings();
            xws.Indent = true; 
            xws.IndentChars = ("    ");
            xws.Encoding = System.Text.Encoding.UTF8;
            
            // The file name is joined with a backslash, so path is a directory without a trailing
            // separator, for example "out" gives "out\Folio.xml"; an existing file there is
            // replaced, and a missing directory makes Create throw.
            w = XmlWriter.Create(path + "\\Folio.xml", xws);
            
            // The folio element stays open here and is closed only by endFolioXML, so everything
            // written in between becomes its content.
            w.WriteStartElement("folio");
            
            
                /*FOLIO*/
                w.WriteStartAttribute("targetViewer");
                // Each WriteStartAttribute ends the attribute before it, so this chain needs only
                // the single WriteEndAttribute after id; for example a viewerversion of "30"
                // becomes targetViewer "30.0.0".
                w.WriteValue(viewerversion + ".0.0");
                w.WriteStartAttribute("version");
                w.WriteValue("2.0.0");
                w.WriteStartAttribute("lastUpdated");
                // The "s" format is the sortable pattern yyyy-MM-ddTHH:mm:ss in local time with no
                // offset; every lastUpdated in this class is taken when its element is written, so
                // the values in one file can differ by the time the run takes.
                w.WriteValue(DateTime.Now.ToString("s"));
                w.WriteStartAttribute("orientation");
                // Orientation and binding are written exactly as passed, with no check against the
                // landscape and portrait values that the other methods test for.
                w.WriteValue(orientation);
                w.WriteStartAttribute("bindingDirection");
                w.WriteValue(binding);
                w.WriteStartAttribute("id");
                w.WriteValue(fname);
                w.WriteEndAttribute();
            
                    /*FOLIO-METADATA*/
                    w.WriteStartElement("metadata");
                    // The description is always empty and folioNumber is always "1.0", whatever
                    // the page; only the title comes from the caller.
                    w.WriteElementString("description", "");
                    w.WriteElementString("magazineTitle", title);
                    w.WriteElementString("folioNumber", "1.0");
                    w.WriteEndElement();

                /*FOLIO-TARGET-DIMENSIONS*/
                w.WriteStartElement("targetDimensions");
                    // A single targetDimension is written, with the wide and narrow strings passed
                    // through unchanged as attributes.
                    w.WriteStartElement("targetDimension");
                    w.WriteStartAttribute("wideDimension");
                    w.WriteValue(wide);
                    w.WriteStartAttribute("narrowDimension");
                    w.WriteValue(narrow);
                    w.WriteEndAttribute();
                    w.WriteEndElement();
                // Closes targetDimensions, leaving folio as the only open element for the
                // following content.
                w.WriteEndElement();
            
        }
        
        /// <summary>
        /// Writes one complete contentStacks block holding one contentStack and closes all of it,
        /// unlike startConents which leaves its elements open; inside content the order is
        /// previews, then regions, then assets.
        /// </summary>
        public void addFolioXML(String folioName, String folioNameY, String format, int width, int height, String thumbName, String scrubName, String pageTitle, String author)
        {
            
            /*CONTENT-STACKS*/
            w.WriteStartElement("contentStacks");            
                        
                /*CONTENT-STACK*/            
                w.WriteStartElement("contentStack");
                // Attributes can only be written while the start tag is still open, so
                // contentStackAttribute must come right after WriteStartElement and before any
                // child element.
                contentStackAttribute();
            
                        /*CONTENT*/
                        w.WriteStartElement("content");


                            /*PREVIEWS*/
                            w.WriteStartElement("previews");
                            // The table-of-contents preview always points to the fixed relative
                            // path StackResources/toc.jpg.
                            w.WriteElementString("toc", "StackResources/toc.jpg");
                            w.WriteEndElement();

                            /*REGIONS*/
                            addRegions(width, height, pageTitle, author);

                            /*ASSETS*/
                            addAssets(folioName, folioNameY, format, width, height, thumbName, scrubName);
            
                        // These three end calls close content, contentStack and contentStacks in
                        // that order, returning the writer to the folio level.
                        w.WriteEndElement();
                
            w.WriteEndElement();
            w.WriteEndElement();


        }
        
        /// <summary>
        /// Opens contentStacks, contentStack and content, writes the previews with the given toc
        /// path, and returns with all three still open; the caller must add its regions, assets or
        /// overlays and then close three elements, for example with three endElement calls, before
        /// endFolioXML.
        /// </summary>
        public void startConents(String toc_path)
        {
            /*CONTENT-STACKS*/
            w.WriteStartElement("contentStacks");            
                        
                /*CONTENT-STACK*/            
                w.WriteStartElement("contentStack");
                contentStackAttribute();
            
                        /*CONTENT*/
                        w.WriteStartElement("content");


                            /*PREVIEWS*/
                            w.WriteStartElement("previews");
                            w.WriteElementString("toc", toc_path);
                            w.WriteEndElement();
        }
        
        
        /*CONTENT-STACK attribute*/
        private void contentStackAttribute()
        {
            // Must run while the contentStack start tag is still open; for a page named "p1" in
            // landscape it writes id "p1", layout "horizontal", subfolio "p1.folio" and
            // orientation "landscape".
            w.WriteStartAttribute("lastUpdated");
            w.WriteValue(DateTime.Now.ToString("s"));
            w.WriteStartAttribute("id");
            w.WriteValue(pageName);
            w.WriteStartAttribute("smoothScrolling");
            w.WriteValue("never");
            // Only the exact values "landscape" and "portrait" produce a layout attribute
            // (horizontal or vertical); any other orientation, for example "square", writes no
            // layout but still writes orientation "square".
            if (pageOriente == "landscape")
            {
                w.WriteStartAttribute("layout");
                w.WriteValue("horizontal");
            }
            else if (pageOriente == "portrait")
            {
                w.WriteStartAttribute("layout");
                w.WriteValue("vertical");
            }
            w.WriteStartAttribute("subfolio");
            w.WriteValue(pageName + ".folio");
            w.WriteStartAttribute("alwaysDisplayOverlays");
            w.WriteValue("false");
            w.WriteStartAttribute("orientation");
            w.WriteValue(pageOriente);
            // This WriteEndAttribute closes orientation; each earlier attribute was closed by the
            // WriteStartAttribute that followed it.
            w.WriteEndAttribute();
        }
        
        /*REGIONS*/
        public void addRegions(int width, int height, String pageTitle, String author)
        {
            // Writes regions with one region holding a bounds rectangle at the origin of the given
            // size, followed by the page metadata, and closes both elements before returning.
            w.WriteStartElement("regions");                    
                    w.WriteStartElement("region");
                    // The bounds element name follows the stored page orientation; anything other
                    // than exactly "landscape" gets portraitBounds.
                    if (pageOriente == "landscape")
                    {
                        w.WriteStartElement("landscapeBounds");
                    }
                    else
                    {
                        w.WriteStartElement("portraitBounds");
                    }

                            w.WriteStartElement("rectangle");
                            w.WriteStartAttribute("x");
                            w.WriteValue("0");
                            w.WriteStartAttribute("y");
                            w.WriteValue("0");
                            w.WriteStartAttribute("width");
                            // WriteValue with an int writes plain decimal digits, so a width of
                            // 1024 becomes "1024".
                            w.WriteValue(width);
                            w.WriteStartAttribute("height");
                            w.WriteValue(height);
                            w.WriteEndAttribute();
                            w.WriteEndElement();

                    // This closes the bounds element, so the metadata below becomes a sibling of
                    // the bounds inside region, not a child of it.
                    w.WriteEndElement();

                    addMetadata(pageTitle, author);

                w.WriteEndElement();
            w.WriteEndElement();
        }
        /*Add metadata*/
        private void addMetadata(String title, String author)
        {
            // Writes a metadata element from the title and author, with control characters in the
            // title replaced by readable text, and closes it.
            w.WriteStartElement("metadata");

            // Holds the standard ASCII names of control codes 0 through 31, indexed by code, so
            // ctrlStr[9] is "HT".
            string[] ctrlStr = { "NUL", "SOH", "STX", "ETX", "EOT", "ENQ", "ACK", "BEL",
                          "BS",  "HT",  "LF",  "VT",  "NP",  "CR",  "SO",  "SI",
                          "DLE", "DC1", "DC2", "DC3", "DC4", "NAK", "SYN", "ETB",
                          "CAN", "EM",  "SUB", "ESC", "FS",  "GS",  "RS",  "US"};

            // \p{Cc} matches control characters U+0000 to U+001F and U+007F to U+009F; for example
            // "A\tB" becomes "A[HT]B", while DEL becomes "<7F>", and a null title makes
            // Regex.Replace throw ArgumentNullException.
            String pageTitle = Regex.Replace(title, @"\p{Cc}",
                str => {
                    int index = str.Value[0];
                    // Codes below 32 have a name in the table; the other matched codes, 127 to
                    // 159, fall through to the hex form.
                    if (ctrlStr.Length > index)
                    {
                        return "[" + ctrlStr[index] + "]";
                    }
                    else
                    {
                        // Every control character above 31 is at most 0x9F, so the byte cast keeps
                        // its value and X2 prints exactly two hex digits, for example 0x85 gives
                        // "<85>".
                        return string.Format("<{0:X2}>", (byte)str.Value[0]);
                    }
                });

            // WriteElementString escapes the text, so the angle brackets from the hex form are
            // stored as &lt; and &gt; in the file.
            w.WriteElementString("title", pageTitle);
            w.WriteElementString("description", "");
            w.WriteElementString("author", author);
            // These values are fixed for every page: tags "PowerPoint", no audio or video, and
            // hasSlideshow always "true".
            w.WriteElementString("tags", "PowerPoint");
            w.WriteElementString("kicker", "");
            w.WriteElementString("isAdvertisement", "false");
            w.WriteElementString("hasAudio", "false");
            w.WriteElementString("hasVideo", "false");
            w.WriteElementString("hasSlideshow", "true");
            w.WriteEndElement();
        }
        
        /*Add Asset*/
        // ASSETS
        public void addAssets(String folioName, String folioNameY, String format, int width, int height, String thumbName, String scrubName)
        {
            // Wraps one asset whose landscape flag follows the stored orientation, and closes
            // assets again before returning.
            w.WriteStartElement("assets");
            if(pageOriente.CompareTo("landscape") == 0)
                addAsset(folioName, format, width, height, thumbName, scrubName, "landscape");
            else
                addAsset(folioName, format, width, height, thumbName, scrubName, "portrait");

            w.WriteEndElement();
        }
        //NoExistAssets
        public void addAssetsWithOutAsset()
        {
            // Opens assets and leaves it open with no asset inside; a later end call, for example
            // endElement, has to close it.
            w.WriteStartElement("assets");
        }
        
        /// <summary>
        /// Writes one asset with three renditions: the page content at the given format and size,
        /// then a thumbnail and a scrubber image of fixed sizes, and closes the asset.
        /// </summary>
        public void addAsset(String folioName, String format, int width, int height, String thumbName, String scrubName, String oriente)
        {
            /*Asset*/
            w.WriteStartElement("asset");

            // The landscape flag here comes from the oriente argument, not from the stored page
            // orientation, and only the exact value "landscape" gives "true".
            w.WriteStartAttribute("landscape");
            if(oriente.CompareTo("landscape") == 0)
                w.WriteValue("true");
            else
                w.WriteValue("false");
            w.WriteEndAttribute();


            /*Asset-Rendition1*/
                w.WriteStartElement("assetRendition");
                w.WriteStartAttribute("type");
                // The content rendition uses the caller's format as its type and folioName as its
                // source, at the page's width and height.
                w.WriteValue(format);
                w.WriteStartAttribute("role");
                w.WriteValue("content");
                w.WriteStartAttribute("source");
                w.WriteValue(folioName);
                w.WriteStartAttribute("width");
                // Prepending an empty string turns the int into the same decimal text that
                // WriteValue would write for the int itself.
                w.WriteValue(""+width);
                w.WriteStartAttribute("height");
                w.WriteValue(""+height);
                w.WriteStartAttribute("includesOverlays");
                w.WriteValue("false");
                w.WriteEndAttribute();
                w.WriteEndElement();
                
            		/*Asset-Rendition2*/
                w.WriteStartElement("assetRendition");
                // The thumbnail is always declared as 256 by 192 with overlays included, whatever
                // the page size.
                w.WriteStartAttribute("type");
                w.WriteValue("raster");
                w.WriteStartAttribute("role");
                w.WriteValue("thumbnail");
                w.WriteStartAttribute("source");
                w.WriteValue(thumbName);
            w.WriteStartAttribute("width");
                w.WriteValue("256");
            w.WriteStartAttribute("height");
                w.WriteValue("192");
                w.WriteStartAttribute("includesOverlays");
                w.WriteValue("true");
                w.WriteEndAttribute();
                w.WriteEndElement();

                /*Asset-Rendition3*/
                w.WriteStartElement("assetRendition");
                // The scrubber image is always declared as 166 by 125 with overlays included.
                w.WriteStartAttribute("type");
                w.WriteValue("raster");
                w.WriteStartAttribute("role");
                w.WriteValue("scrubber");
                w.WriteStartAttribute("source");
                w.WriteValue(scrubName);
            w.WriteStartAttribute("width");
                w.WriteValue("166");
            w.WriteStartAttribute("height");
                w.WriteValue("125");
                w.WriteStartAttribute("includesOverlays");
                w.WriteValue("true");
                w.WriteEndAttribute();
                w.WriteEndElement();
                
            // Closes the asset only; the enclosing assets element remains open for the caller.
            w.WriteEndElement();
        }
        
        // to close "content" & "contentStack" data
        public void endElement()
        {
            // Closes whatever element is innermost at this moment, so the number of calls has to
            // match the elements left open by the start methods.
            w.WriteEndElement();
        }
        
        public void endFolioXML()
        {
            // Closes the innermost open element, which is folio only when every other element has
            // already been closed, and then closes the writer and its file so the buffered XML
            // reaches the disk.
            w.WriteEndElement();
            w.Close();
        }
        
        public void startOverlay()
        {
            // Opens an overlays element and leaves it open for the overlay methods that follow.
            w.WriteStartElement("overlays");
        }

        // this is only for basic design PPT...
        public void imageOverlay(String id, int i, int framePerSec, String imageId, String firstFramePath, int width, int height)
        {
         


            // Writes an overlay at the origin sized width by height; i equal to 1 makes it a 360
            // overlay with fixed playback settings, and any other i makes it an image overlay with
            // one overlayAsset, and in both cases the method returns with data and overlay still
            // open.
            w.WriteStartElement("overlay");

            w.WriteStartAttribute("id");
            w.WriteValue(id);

            // The type attribute is opened here and its value, "360" or "image", is written inside
            // the branch below.
            w.WriteStartAttribute("type");
            if (i == 1)
            {
                w.WriteValue("360");
                w.WriteStartAttribute("lastUpdated");
                w.WriteValue(DateTime.Now.ToString("s"));
                // lastUpdated must be closed before the bounds child element starts, since a child
                // element ends the start tag.
                w.WriteEndAttribute();

                
                if (pageOriente == "landscape")
                {
                    w.WriteStartElement("landscapeBounds");
                }
                else
                {
                    w.WriteStartElement("portraitBounds");
                }

                    //Assest Position
                        w.WriteStartElement("rectangle");
                                //image position
                                w.WriteStartAttribute("x");
                                w.WriteValue("0");
                                w.WriteStartAttribute("y");
                                w.WriteValue("0");
                                //image size
                                w.WriteStartAttribute("width");
                                w.WriteValue(width);
                                w.WriteStartAttribute("height");
                                w.WriteValue(height);
                                w.WriteEndAttribute();
                     w.WriteEndElement();

               w.WriteEndElement();

                //OverlayData
                w.WriteStartElement("data");
                w.WriteStartAttribute("clockwise");
                w.WriteValue("true");
                w.WriteEndAttribute();

                    // The 360 data always holds loopCount 1, autoStart true, autoStartDelay
                    // 0.0000, tapEnabled true, swipeEnabled false, circularViewEnabled true and
                    // autoPlayStopAtLast true; only framesPerSecond varies, for example 12 gives
                    // "12".
                    w.WriteElementString("loopCount", "1");
                    var autoStart = "false";
                    var autoStart_Delay = "0.0000";
                    var tapEnable = "true";

                    autoStart = "true";
                    autoStart_Delay = "0.0000";
                    tapEnable = "true";
                    w.WriteElementString("autoStart", autoStart);
                    w.WriteElementString("autoStartDelay", autoStart_Delay);
                    w.WriteElementString("tapEnabled", tapEnable);
                    w.WriteElementString("swipeEnabled", "false");
                    w.WriteElementString("circularViewEnabled", "true");
                    w.WriteElementString("autoPlayStopAtLast", "true");
                    w.WriteElementString("framesPerSecond", ""+framePerSec);

                    // Returning here means the image branch below runs only when i is not 1.
                    return;
            }
            else
            {
                w.WriteValue("image");
                w.WriteStartAttribute("lastUpdated");
                w.WriteValue(DateTime.Now.ToString("s"));
                w.WriteEndAttribute();
            }

            // CompareTo is case-sensitive, so only the exact lowercase "landscape" picks
            // landscapeBounds.
            String oriente_type;
            if(pageOriente.CompareTo("landscape") == 0)
                oriente_type = "landscapeBounds";
            else
                oriente_type = "portraitBounds";

               w.WriteStartElement(oriente_type);
                

            //Assest Position
                w.WriteStartElement("rectangle");
    				//image position
		                w.WriteStartAttribute("x");
		                w.WriteValue("0");
                        w.WriteStartAttribute("y");
                        w.WriteValue("0");
    				//image size
                        w.WriteStartAttribute("width");
                        w.WriteValue(width);
            w.WriteStartAttribute("height");
                        w.WriteValue(height);
                        w.WriteEndAttribute();
                        w.WriteEndElement();

               w.WriteEndElement();

    				w.WriteStartElement("data");
    				// The overlayAsset carries the caller's imageId with the overlay's height and
    				// width, and the first frame path as its text.
    				w.WriteStartElement("overlayAsset");
                    w.WriteStartAttribute("id");
                    w.WriteValue(imageId);
    				w.WriteStartAttribute("height");
                        w.WriteValue(height);
               w.WriteStartAttribute("width");
                        w.WriteValue(width);
                w.WriteStartAttribute("landscape");
                if(pageOriente == "landscape")
                    w.WriteValue("true");
                else
                    w.WriteValue("false");
               w.WriteEndAttribute();
                        // firstFramePath is written unchanged as the text of the overlayAsset;
                        // closing it leaves data and overlay open for the caller.
                        w.WriteString(firstFramePath);
               w.WriteEndElement();
             
    
               
        }
  
        
        /*button Overlay*/
        public void buttonOverlay(String dirPath, String target, int x, int y, int width, int height, Log log)
        {
            //create a transparent image
            try
            {
                // A width or height of zero or less makes the Bitmap constructor throw, and that
                // is caught by the same handler.
                Bitmap p = new Bitmap(width, height);
                // The transparent PNG is saved at the full form of dirPath, and Path.GetFullPath
                // resolves a relative path against the current working directory.
                p.MakeTransparent();
                p.Save(Path.GetFullPath(dirPath), System.Drawing.Imaging.ImageFormat.Png);
                p.Dispose();
            }
            catch(Exception e)
            {
                //File write error
                log.logUpdate(e.ToString());
                // The failure is logged and printed but not rethrown, so the overlay XML below is
                // still written and still refers to that PNG.
                Console.WriteLine("Error: " + e.Message);
            }
            
           
            w.WriteStartElement("overlay");
            w.WriteStartAttribute("id");
            // The overlay id is the target with "_trgBtn" appended, for example "slide3" gives
            // "slide3_trgBtn".
            w.WriteValue("" + target +"_trgBtn");

            w.WriteStartAttribute("type");
            w.WriteValue("button");
            w.WriteEndAttribute();

            
            if (pageOriente == "landscape")
            {
                w.WriteStartElement("landscapeBounds");
            }
            else
            {
                w.WriteStartElement("portraitBounds");
            }

            w.WriteStartElement("rectangle");

            w.WriteStartAttribute("x");
            // Unlike most overlays here, the button is placed at the caller's x and y rather than
            // at the origin.
            w.WriteValue(x);
            w.WriteStartAttribute("y");
            w.WriteValue(y);
            w.WriteStartAttribute("width");
            w.WriteValue(width);
            w.WriteStartAttribute("height");
            w.WriteValue(height);
            w.WriteEndAttribute();
            w.WriteEndElement(); //rectangle
            w.WriteEndElement();  //landscape or portrait

            w.WriteStartElement("data");
            w.WriteStartElement("overlayAsset");

            w.WriteStartAttribute("id");
            // The asset id is the PNG's name without its extension, for example "out\btn.png"
            // gives "btn".
            w.WriteValue(System.IO.Path.GetFileNameWithoutExtension(dirPath));
            w.WriteStartAttribute("height");
            w.WriteValue(height);
            w.WriteStartAttribute("width");
            w.WriteValue(width);
            w.WriteStartAttribute("landscape");
            if (pageOriente == "landscape")
                w.WriteValue("true");
            else
                w.WriteValue("false");

            w.WriteStartAttribute("tag");
            w.WriteValue("normal");
            w.WriteEndAttribute();

            // Only the file name is kept, below OverlayResources, so "out\btn.png" is referenced
            // as "OverlayResources/btn.png" whatever directory the file was saved in.
            w.WriteString("OverlayResources/"+System.IO.Path.GetFileName(dirPath));
            w.WriteEndElement(); //overlayAsset
            w.WriteElementString("stateTransitionDuration", "0.0000");
            w.WriteStartElement("bindings");
            w.WriteStartElement("onevent");
            w.WriteStartAttribute("name");
            w.WriteValue("click");
            w.WriteEndAttribute();

            // A click sends nextstate to the overlay named by target, with stopAtEnd true and
            // reverseDirection false, so each tap moves that overlay forward one state.
            w.WriteStartElement("action");
            w.WriteStartAttribute("stopAtEnd");
            w.WriteValue("true");
            w.WriteStartAttribute("reverseDirection");
            w.WriteValue("false");
            w.WriteStartAttribute("selector");
            w.WriteValue("nextstate");
            w.WriteStartAttribute("target");
            w.WriteValue(target);
            w.WriteEndAttribute();
            w.WriteEndElement();//action
            w.WriteEndElement();//onevent
            w.WriteEndElement();//bindings
            w.WriteEndElement(); //data
            // Every element opened by this method is closed here, so a button overlay is written
            // as one complete unit.
            w.WriteEndElement(); //overlay
        } 
        public void addOverlay_Container(String id, int width, int height)
        {
            // Opens a container overlay at the origin, writes its bounds and returns with the
            // overlay still open, so data and children can be added before it is closed.
            w.WriteStartElement("overlay");
            w.WriteStartAttribute("id");
            w.WriteValue(id);

            w.WriteStartAttribute("type");
            w.WriteValue("container");
            w.WriteStartAttribute("lastUpdated");
            w.WriteValue(DateTime.Now.ToString("s"));
            w.WriteEndAttribute();


            if (pageOriente == "landscape")
            {
                w.WriteStartElement("landscapeBounds");
            }
            else
            {
                w.WriteStartElement("portraitBounds");
            }

            w.WriteStartElement("rectangle");

            w.WriteStartAttribute("x");
            w.WriteValue("0");
            w.WriteStartAttribute("y");
            w.WriteValue("0");
            w.WriteStartAttribute("width");
            w.WriteValue(width);
            w.WriteStartAttribute("height");
            w.WriteValue(height);
            w.WriteEndAttribute();
            w.WriteEndElement(); //rectangle
            w.WriteEndElement();  //landscape or portrait

            
        } 
        
        public void addOverlay_1stData(String[] states, float delay, int onClickCount)
        {
            
            // Opens data for a slideshow container, writes one state per non-null id and the
            // click, doubleclick and optional enterview bindings, and returns with data still
            // open.
            w.WriteStartElement("data");
            w.WriteElementString("layoutPolicy", "snap");
            w.WriteStartElement("states");
            // j counts the states written, which is the number of non-null ids; null entries are
            // skipped.
            int j = 0;
            foreach (String id in states)
            {
                if (id != null)
                {
                    w.WriteStartElement("state");
                    w.WriteStartAttribute("id");
                    w.WriteValue(id);
                    w.WriteEndAttribute();
                    w.WriteStartElement("item");
                    w.WriteStartAttribute("id");
                    w.WriteValue(id);
                    w.WriteEndAttribute();
                    w.WriteEndElement();
                    w.WriteEndElement();
                    j++;
                }
            }

            // With one state and no click count the state list is written a second time; for
            // example states {"a", null} with onClickCount 0 gives two state elements with id "a".
            if (j == 1 && onClickCount == 0)
            {
                foreach (String id in states)
                {
                    if (id != null)
                    {
                        w.WriteStartElement("state");
                        w.WriteStartAttribute("id");
                        w.WriteValue(id);
                        w.WriteEndAttribute();
                        w.WriteStartElement("item");
                        w.WriteStartAttribute("id");
                        w.WriteValue(id);
                        w.WriteEndAttribute();
                        w.WriteEndElement();
                        w.WriteEndElement();
                        j++;
                    }
                }
            }
            // Closes states so that bindings becomes its sibling inside data.
            w.WriteEndElement();

            w.WriteStartElement("bindings");
            // A click plays the slideshow once after the given delay, stopping at the end, with
            // toggle true.
            w.WriteStartElement("onevent");
            w.WriteStartAttribute("name");
            w.WriteValue("click");
            w.WriteEndAttribute();

            w.WriteStartElement("action");
            w.WriteStartAttribute("selector");
            w.WriteValue("playslideshow");
            w.WriteStartAttribute("delay");
            
            // Written with the invariant culture, so 0.5 stays "0.5" where the decimal is a comma.
            w.WriteValue(delay.ToString(System.Globalization.CultureInfo.InvariantCulture));
            w.WriteStartAttribute("loopCount");
            w.WriteValue("1");
            w.WriteStartAttribute("reverseDirection");
            w.WriteValue("false");
            w.WriteStartAttribute("stopAtEnd");
            w.WriteValue("true");
            w.WriteStartAttribute("toggle");
            w.WriteValue("true");
            w.WriteEndAttribute();
            w.WriteEndElement();
            w.WriteEndElement();

            
            // A double click sends reset to this overlay.
            w.WriteStartElement("onevent");
            w.WriteStartAttribute("name");
            w.WriteValue("doubleclick");
            w.WriteEndAttribute();

            w.WriteStartElement("action");
            w.WriteStartAttribute("selector");
            w.WriteValue("reset");
            w.WriteEndAttribute();
            w.WriteEndElement();
            w.WriteEndElement();

            // When onClickCount is 0, an enterview binding is added with the same slideshow
            // action, so playback also starts when the overlay comes into view.
            if (onClickCount == 0)
            {
                w.WriteStartElement("onevent");
                w.WriteStartAttribute("name");
                w.WriteValue("enterview");
                w.WriteEndAttribute();

                w.WriteStartElement("action");
                w.WriteStartAttribute("selector");
                w.WriteValue("playslideshow");
                w.WriteStartAttribute("delay");

                w.WriteValue(delay.ToString(System.Globalization.CultureInfo.InvariantCulture));
                w.WriteStartAttribute("loopCount");
                w.WriteValue("1");
                w.WriteStartAttribute("reverseDirection");
                w.WriteValue("false");
                w.WriteStartAttribute("stopAtEnd");
                w.WriteValue("true");
                w.WriteStartAttribute("toggle");
                w.WriteValue("true");
                w.WriteEndAttribute();
                w.WriteEndElement();
                w.WriteEndElement();
            }

            // Closes bindings; the display settings that follow are siblings of it inside data.
            w.WriteEndElement();//bindings

             // These four settings end the data content, but data stays open for the caller to
             // close.
             w.WriteElementString("showScrollIndicators", "true");
             w.WriteElementString("allowCircularSwiping", "true");
             w.WriteElementString("hiddenUntilTriggered", "false");
             w.WriteElementString("stateTransitionDuration", "0.0000");


        }

        public void addOverlay_AnimateData()
        {
            // Opens data with layoutPolicy none and the same four display settings as the
            // slideshow data, but with no states or bindings, and leaves data open.
            w.WriteStartElement("data");
            w.WriteElementString("layoutPolicy", "none");

            w.WriteElementString("showScrollIndicators", "true");
            w.WriteElementString("allowCircularSwiping", "true");
            w.WriteElementString("hiddenUntilTriggered", "false");
            w.WriteElementString("stateTransitionDuration", "0.0000");

        }

        public void addOverlay_Children()
        {
            // Opens children and leaves it open, so the overlays written next are nested inside
            // the current container until it is closed.
            w.WriteStartElement("children");
        }
        
        public void addOverlay_Image(String id, String path, int width, int height)
        {
            // Writes a complete image overlay at the origin in which id serves as both the overlay
            // id and the asset id, and path is the asset text.
            w.WriteStartElement("overlay");
            w.WriteStartAttribute("id");
                w.WriteValue(id);

            w.WriteStartAttribute("type");
            w.WriteValue("image");
            w.WriteEndAttribute();


            if (pageOriente == "landscape")
            {
                w.WriteStartElement("landscapeBounds");
            }
            else
            {
                w.WriteStartElement("portraitBounds");
            }

            w.WriteStartElement("rectangle");

            w.WriteStartAttribute("x");
            w.WriteValue("0");
            w.WriteStartAttribute("y");
            w.WriteValue("0");
            w.WriteStartAttribute("width");
            w.WriteValue(width);
            w.WriteStartAttribute("height");
            w.WriteValue(height);
            w.WriteEndAttribute();
            w.WriteEndElement(); //rectangle
            w.WriteEndElement();  //landscape or portrait

            w.WriteStartElement("data");
            w.WriteStartElement("overlayAsset");
            w.WriteStartAttribute("id");
            w.WriteValue(id);
            w.WriteStartAttribute("width");
            w.WriteValue(width.ToString());
            w.WriteStartAttribute("height");
            w.WriteValue(height.ToString());
            w.WriteStartAttribute("landscape");
            if (pageOriente == "landscape")
                w.WriteValue("true");
            else
                w.WriteValue("false");
            w.WriteEndAttribute();
                // path is written as given, with no OverlayResources prefix added.
                w.WriteString(path);
            w.WriteEndElement(); //overlayAsset
            w.WriteEndElement(); //data

            w.WriteEndElement(); //overlay
            
        } 

        /*360 */
        public void returnLib(String id, String path, int width, int height, Log log)
        {
            //create a transparent image
            try
            {
                // Saves a transparent PNG of the given size at path and then writes a complete
                // image overlay at the origin that refers to it; a failure to save is only logged
                // and printed.
                Bitmap p = new Bitmap(width, height);
                p.MakeTransparent();
                p.Save(Path.GetFullPath(path), System.Drawing.Imaging.ImageFormat.Png);
                p.Dispose();
            }
            catch (Exception e)
            {
                //File write error
                log.logUpdate(e.ToString());
                Console.WriteLine("Error: " + e.Message);
            }



            w.WriteStartElement("overlay");
            w.WriteStartAttribute("id");
            w.WriteValue(id);

            w.WriteStartAttribute("type");
            w.WriteValue("image");
            w.WriteEndAttribute();


            if (pageOriente == "landscape")
            {
                w.WriteStartElement("landscapeBounds");
            }
            else
            {
                w.WriteStartElement("portraitBounds");
            }

            w.WriteStartElement("rectangle");

            w.WriteStartAttribute("x");
            w.WriteValue("0");
            w.WriteStartAttribute("y");
            w.WriteValue("0");
            w.WriteStartAttribute("width");
            w.WriteValue(width);
            w.WriteStartAttribute("height");
            w.WriteValue(height);
            w.WriteEndAttribute();
            w.WriteEndElement(); //rectangle
            w.WriteEndElement();  //landscape or portrait

            w.WriteStartElement("data");
            w.WriteStartElement("overlayAsset");
            w.WriteStartAttribute("id");
            w.WriteValue(id);
            w.WriteStartAttribute("width");
            w.WriteValue(width.ToString());
            w.WriteStartAttribute("height");
            w.WriteValue(height.ToString());
            w.WriteStartAttribute("landscape");
            if (pageOriente == "landscape")
                w.WriteValue("true");
            else
                w.WriteValue("false");
            w.WriteEndAttribute();
            // Only the file name is kept, so a path of "x\OverlayResources\ret.png" is referenced
            // as "OverlayResources/ret.png".
            w.WriteString("OverlayResources/" + Path.GetFileName(path));
            w.WriteEndElement(); //overlayAsset
            w.WriteEndElement(); //data

            w.WriteEndElement(); //overlay

        } 
        
        /*360 */
        public void addOverlay_360(String id, String path, String videoFileName, int videoFrames, int framePerSec, int trigger, int width, int height, int count, int k)
        {
            // Opens a 360 overlay at the origin with fixed playback settings and one overlayAsset
            // for each numbered frame file found, and returns with data and overlay still open.
            w.WriteStartElement("overlay");
            w.WriteStartAttribute("id");
            w.WriteValue(id);
            w.WriteStartAttribute("type");
            w.WriteValue("360");
            w.WriteStartAttribute("lastUpdated");
            w.WriteValue(DateTime.Now.ToString("s"));
            w.WriteEndAttribute();

            if (pageOriente == "landscape")
            {
                w.WriteStartElement("landscapeBounds");
            }
            else
            {
                w.WriteStartElement("portraitBounds");
            }

            w.WriteStartElement("rectangle");
            w.WriteStartAttribute("x");
            w.WriteValue("0");
            w.WriteStartAttribute("y");
            w.WriteValue("0");
            w.WriteStartAttribute("width");
            w.WriteValue(width);
            w.WriteStartAttribute("height");
            w.WriteValue(height);
            w.WriteEndAttribute();
            w.WriteEndElement(); //rectangle

            w.WriteEndElement();  //landscape or portrait

            //OverlayData
            w.WriteStartElement("data");
            w.WriteStartAttribute("clockwise");
            w.WriteValue("true");
            w.WriteEndAttribute();

            w.WriteElementString("loopCount", "1");
            var autoStart = "false";
            var autoStart_Delay = "0.0000";
            var tapEnable = "true";
            autoStart = "true";
            autoStart_Delay = "0.0000";
            tapEnable = "true";

            w.WriteElementString("autoStart", autoStart);
            w.WriteElementString("autoStartDelay", autoStart_Delay);
            w.WriteElementString("tapEnabled", tapEnable);
            w.WriteElementString("swipeEnabled", "false");
            // Unlike the 360 branch of imageOverlay, circular viewing is turned off here.
            w.WriteElementString("circularViewEnabled", "false");
            w.WriteElementString("autoPlayStopAtLast", "true");
            w.WriteElementString("framesPerSecond", "" + framePerSec);
            // If the directory is missing no frame assets are written, but the data element is
            // still left open.
            if (Directory.Exists(path))
            {
                for (int i = 1; i <= count; i++)
                {
                    // Frames are numbered from 1 with five digits, so videoFileName "clip.mp4" and
                    // i 7 give "clip_00007.jpg".
                    String overlayFile = Path.GetFileNameWithoutExtension(videoFileName) + "_" + String.Format("{0:D5}", (i)) + ".jpg";

                    // path is joined to the file name directly, so it has to end with a separator;
                    // frames that are missing are skipped without a gap marker.
                    if (File.Exists(path + overlayFile))
                    {
                        w.WriteStartElement("overlayAsset");

                        w.WriteStartAttribute("id");
                        // The id is the frame's file name without its extension.
                        w.WriteValue(Path.GetFileNameWithoutExtension(overlayFile));
                        w.WriteStartAttribute("width");
                        w.WriteValue(width.ToString());
                        w.WriteStartAttribute("height");
                        w.WriteValue(height.ToString());

                        w.WriteStartAttribute("landscape");
                        if (pageOriente == "landscape")
                            w.WriteValue("true");
                        else
                            w.WriteValue("false");
                        w.WriteEndAttribute();
                        // The asset text is built from k rather than from path, so k 2 gives
                        // "OverlayResources/images/2/clip_00007.jpg".
                        w.WriteString("OverlayResources/images/" + k + "/" + overlayFile);

                        w.WriteEndElement();
                    }
                }
            }
        }

        /*Hyperlink Overlay*/
        public void addOverlay_HyperLink(String id, String url, float x, float y, float width, float height)
        {
            // Writes a complete hyperlink overlay at the given bounds, whose data holds the url,
            // no navigation confirmation and openInApp true.
            w.WriteStartElement("overlay");
            w.WriteStartAttribute("id");
                w.WriteValue(id);

            w.WriteStartAttribute("type");
            w.WriteValue("hyperlink");
            w.WriteStartAttribute("lastUpdated");
            w.WriteValue(DateTime.Now.ToString("s"));
            w.WriteEndAttribute();
            String oriente_type;
            if(pageOriente.CompareTo("landscape") == 0)
                oriente_type = "landscapeBounds";
            else
                oriente_type = "portraitBounds";

            w.WriteStartElement(oriente_type);
                
            //create rectangle
                w.WriteStartElement("rectangle");
                        w.WriteStartAttribute("x");
                        // The int casts truncate toward zero, so 12.9 becomes 12 and -0.5 becomes
                        // 0.
                        w.WriteValue(((int)x).ToString());
                        w.WriteStartAttribute("y");
                        w.WriteValue(((int)y).ToString());
                        w.WriteStartAttribute("width");
                        w.WriteValue(((int)width).ToString());
                        w.WriteStartAttribute("height");
                        w.WriteValue(((int)height).ToString());
                        w.WriteEndAttribute();
                w.WriteEndElement();

                w.WriteEndElement();

            w.WriteStartElement("data");

            // The url is written as escaped element text, unchanged apart from that.
            w.WriteElementString("url", url);
            w.WriteElementString("reqNavConfirm", "false");
            w.WriteElementString("openInApp","true");

            w.WriteEndElement();

            w.WriteEndElement();
        }

        /*Video Overlay*/
        public void addOverlay_LinkVideo(String id, String url, float x, float y, float width, float height, bool autoStart, bool fullscreen)
        {
            // Writes a complete video overlay at the given bounds, in which the fullscreen and
            // autoStart arguments set playInContext and autoStart while controls and pause are
            // always on.
            w.WriteStartElement("overlay");
            w.WriteStartAttribute("id");
                w.WriteValue(id);

            w.WriteStartAttribute("type");
            w.WriteValue("video");
            w.WriteStartAttribute("lastUpdated");
            w.WriteValue(DateTime.Now.ToString("s"));
            w.WriteEndAttribute();
            String oriente_type;
            if(pageOriente.CompareTo("landscape") == 0)
                oriente_type = "landscapeBounds";
            else
                oriente_type = "portraitBounds";

            w.WriteStartElement(oriente_type);

            //create rectangle
            w.WriteStartElement("rectangle");
                        w.WriteStartAttribute("x");
                        w.WriteValue(((int)x).ToString());
                        w.WriteStartAttribute("y");
                        w.WriteValue(((int)y).ToString());
                        w.WriteStartAttribute("width");
                        w.WriteValue(((int)width).ToString());
                        w.WriteStartAttribute("height");
                        w.WriteValue(((int)height).ToString());
                        w.WriteEndAttribute();
                w.WriteEndElement(); //rectangle

                w.WriteEndElement(); //oriente_landscape or portrait

            w.WriteStartElement("data");
            w.WriteElementString("videoUrl", url);

            // playInContext is the inverse of fullscreen: a fullscreen video is written with
            // playInContext false.
            if (fullscreen)
                w.WriteElementString("playInContext", "false");
            else
                w.WriteElementString("playInContext", "true");

            w.WriteElementString("showControlsByDefault", "true");

            if (autoStart)
                w.WriteElementString("autoStart", "true");
            else
                w.WriteElementString("autoStart", "false");

            w.WriteElementString("autoStartDelay", "0.0000");
            w.WriteElementString("allowPause", "true");

            w.WriteEndElement(); //data

            w.WriteEndElement(); //overlay
        }


        /*Audio Overlay*/
        public void addOverlay_Audio(String id, String url, float x, float y, float width, float height, bool autoStart, int Background)
        {
            // Writes a complete audio overlay at the given bounds, in which the Background value
            // and autoStart decide background playback and autoStart.
            w.WriteStartElement("overlay");
            w.WriteStartAttribute("id");
                w.WriteValue(id);
            w.WriteStartAttribute("type");
            w.WriteValue("audio");
            w.WriteStartAttribute("lastUpdated");
            w.WriteValue(DateTime.Now.ToString("s"));
            w.WriteEndAttribute();
            String oriente_type;
            if(pageOriente.CompareTo("landscape") == 0)
                oriente_type = "landscapeBounds";
            else
                oriente_type = "portraitBounds";

            w.WriteStartElement(oriente_type);

            //create rectangle
            w.WriteStartElement("rectangle");
                        w.WriteStartAttribute("x");
                        w.WriteValue(((int)x).ToString());
                        w.WriteStartAttribute("y");
                        w.WriteValue(((int)y).ToString());
                        w.WriteStartAttribute("width");
                        w.WriteValue(((int)width).ToString());
                        w.WriteStartAttribute("height");
                        w.WriteValue(((int)height).ToString());
                        w.WriteEndAttribute();
                w.WriteEndElement(); //rectangle

                w.WriteEndElement(); //oriente_landscape or portrait

            w.WriteStartElement("data");
            w.WriteElementString("audioUrl", url);

            // Only values above 1 turn on background playback, so 2 gives "true" while 0 and 1
            // give "false".
            if (Background > 1)
                w.WriteElementString("continuePlayingInBackground", "true");
            else
                w.WriteElementString("continuePlayingInBackground", "false");

            if (autoStart == false)
                w.WriteElementString("autoStart", "false");
            else 
                w.WriteElementString("autoStart", "true");

            w.WriteElementString("autoStartDelay", "0.0000");

            w.WriteEndElement(); //data

            w.WriteEndElement(); //overlay
        }

        public void addOverlay_Video(int type, float x, float y, float width, float height, string url)
        {
            // Writes a complete video overlay whose id is always "Video", not played in context,
            // with controls hidden and no autostart.
            w.WriteStartElement("overlay");

            w.WriteStartAttribute("id");
                w.WriteValue("Video");

            w.WriteStartAttribute("type");
            w.WriteValue("video");
            w.WriteStartAttribute("lastUpdated");
            w.WriteValue(DateTime.Now.ToString("s"));
            w.WriteEndAttribute();
            String oriente_type;
            if(pageOriente.CompareTo("landscape") == 0)
                oriente_type = "landscapeBounds";
            else
                oriente_type = "portraitBounds";

            w.WriteStartElement(oriente_type);


            //create rectangle
            w.WriteStartElement("rectangle");
                        w.WriteStartAttribute("x");
                        w.WriteValue(((int)x).ToString());
                        w.WriteStartAttribute("y");
                        w.WriteValue(((int)y).ToString());
                        w.WriteStartAttribute("width");
                        w.WriteValue(((int)width).ToString());
                        w.WriteStartAttribute("height");
                        w.WriteValue(((int)height).ToString());
                        w.WriteEndAttribute();
                w.WriteEndElement();//rectangle

                w.WriteEndElement();//oriente_landscape or portrait

            w.WriteStartElement("data");
            w.WriteElementString("videoUrl", url);
            w.WriteElementString("playInContext", "false");
            w.WriteElementString("showControlsByDefault", "false");
            w.WriteElementString("autoStart", "false");
            w.WriteElementString("autoStartDelay", "0.0000");
            w.WriteEndElement(); //data

            w.WriteEndElement(); //overlay
        }



        // this is to add the overlay for custom created images in different resolutions. this overlay will just have the image without animation
        public void imageOverlay1(String id, int i, int framePerSec, String imageId, String firstFramePath, int x, int y, int W, int H)
        {



            // Works like imageOverlay but places the overlay at x and y with size W by H; it
            // likewise returns with data and overlay still open in both branches.
            w.WriteStartElement("overlay");

            w.WriteStartAttribute("id");
            w.WriteValue(id);

            w.WriteStartAttribute("type");
            if (i == 1)
            {
                w.WriteValue("360");
                w.WriteStartAttribute("lastUpdated");
                w.WriteValue(DateTime.Now.ToString("s"));
                w.WriteEndAttribute();


                if (pageOriente == "landscape")
                {
                    w.WriteStartElement("landscapeBounds");
                }
                else
                {
                    w.WriteStartElement("portraitBounds");
                }

                //Assest Position
                w.WriteStartElement("rectangle");
                //image position
                {
                    w.WriteStartAttribute("x");
                    w.WriteValue(x);
                    w.WriteStartAttribute("y");
                    w.WriteValue(y);
                    //image size
                    w.WriteStartAttribute("width");
                    w.WriteValue(W);
                    w.WriteStartAttribute("height");
                    w.WriteValue(H);
                    w.WriteEndAttribute();
                }
                w.WriteEndElement();

                w.WriteEndElement();

                //OverlayData
                w.WriteStartElement("data");
                w.WriteStartAttribute("clockwise");
                w.WriteValue("true");
                w.WriteEndAttribute();

                w.WriteElementString("loopCount", "1");
                var autoStart = "false";
                var autoStart_Delay = "0.0000";
                var tapEnable = "true";

                autoStart = "true";
                autoStart_Delay = "0.0000";
                tapEnable = "true";
                w.WriteElementString("autoStart", autoStart);
                w.WriteElementString("autoStartDelay", autoStart_Delay);
                w.WriteElementString("tapEnabled", tapEnable);
                w.WriteElementString("swipeEnabled", "false");
                w.WriteElementString("circularViewEnabled", "true");
                w.WriteElementString("autoPlayStopAtLast", "true");
                w.WriteElementString("framesPerSecond", "" + framePerSec);


                // As in imageOverlay, the 360 branch ends here and leaves its data and overlay
                // elements open.
                return;
            }
            else
            {
                w.WriteValue("image");
                w.WriteStartAttribute("lastUpdated");
                w.WriteValue(DateTime.Now.ToString("s"));
                w.WriteEndAttribute();
            }

            String oriente_type;
            if (pageOriente.CompareTo("landscape") == 0)
                oriente_type = "landscapeBounds";
            else
                oriente_type = "portraitBounds";

            w.WriteStartElement(oriente_type);
           


                //Assest Position
                w.WriteStartElement("rectangle");
                {
                    //image position
                    w.WriteStartAttribute("x");
                    w.WriteValue(x);
                    w.WriteStartAttribute("y");
                    w.WriteValue(y);
                    //image size
                    w.WriteStartAttribute("width");
                    w.WriteValue(W);
                    w.WriteStartAttribute("height");
                    w.WriteValue(H);
                    w.WriteEndAttribute();
                }
                w.WriteEndElement();

                w.WriteEndElement();

                w.WriteStartElement("data");
                w.WriteStartElement("overlayAsset");
                w.WriteStartAttribute("id");
                w.WriteValue(imageId);
                w.WriteStartAttribute("height");
                w.WriteValue(H);
                w.WriteStartAttribute("width");
                w.WriteValue(W);
                w.WriteStartAttribute("landscape");
                if (pageOriente == "landscape")
                    w.WriteValue("true");
                else
                    w.WriteValue("false");
                w.WriteEndAttribute();
                // The frame path is written as given; closing overlayAsset leaves data and overlay
                // open.
                w.WriteString(firstFramePath);
                w.WriteEndElement();



        }

        //Add images in different resolutions
        public void imageOverlayWithPDFAsset(String id,String imageId, String path, int x, int y, int width, int height)
        {
            // Writes a complete image overlay at the given bounds whose single asset is marked as
            // type pdf, and prints its arguments to the console before and after.
            Console.WriteLine("imageOverlayWithPDFAsset: " + path + " " + x + "x" + y + " " + width + "x" + height);
           
            w.WriteStartElement("overlay");
            w.WriteStartAttribute("id");
            w.WriteValue(id);

            w.WriteStartAttribute("type");
            w.WriteValue("image");
            w.WriteStartAttribute("lastUpdated");
            w.WriteValue(DateTime.Now.ToString("s"));
            w.WriteEndAttribute();
            String oriente_type;
            if (pageOriente.CompareTo("landscape") == 0)
                oriente_type = "landscapeBounds";
            else
                oriente_type = "portraitBounds";

            w.WriteStartElement(oriente_type);

            //Assest Position
            w.WriteStartElement("rectangle");
            {
                //image position
                w.WriteStartAttribute("x");
                w.WriteValue(x);
                w.WriteStartAttribute("y");
                w.WriteValue(y);
                //image size
                w.WriteStartAttribute("width");
                w.WriteValue(width);
                w.WriteStartAttribute("height");
                w.WriteValue(height);
                w.WriteEndAttribute();
            }
            w.WriteEndElement();

            w.WriteEndElement(); //oriente_landscape or portrait

            w.WriteStartElement("data");

            w.WriteStartElement("overlayAsset");
            w.WriteStartAttribute("id");
            w.WriteValue(imageId);
            w.WriteStartAttribute("height");
            w.WriteValue(height);
            w.WriteStartAttribute("width");
            w.WriteValue(width);
            w.WriteStartAttribute("landscape");
            if (pageOriente.CompareTo("landscape") == 0)
                w.WriteValue("true");
            else
                w.WriteValue("false");
            // type is the only attribute that sets this apart from imageOverlayWithRasterAsset.
            w.WriteStartAttribute("type");
            w.WriteValue("pdf");
            w.WriteEndAttribute();

            w.WriteString(path);
            Console.WriteLine("imageOverlayWithPDFAsset: (end) " + path);
            w.WriteEndElement();
            w.WriteEndElement();
            // The three end calls close overlayAsset, data and overlay, so the overlay is complete
            // on return.
            w.WriteEndElement(); //overlay
            
        }

        //Add images in different resolutions
        public void imageOverlayWithRasterAsset(String id, String imageId, String path, int x, int y, int width, int height)
        {
            // Same structure as imageOverlayWithPDFAsset, but the asset type is raster.
            Console.WriteLine("imageOverlayWithRasterAsset: " + path + " " + x+"x"+y + " " + width+"x"+height);
            
            w.WriteStartElement("overlay");
            w.WriteStartAttribute("id");
            w.WriteValue(id);

            w.WriteStartAttribute("type");
            w.WriteValue("image");
            w.WriteStartAttribute("lastUpdated");
            w.WriteValue(DateTime.Now.ToString("s"));
            w.WriteEndAttribute();
            String oriente_type;
            if (pageOriente.CompareTo("landscape") == 0)
                oriente_type = "landscapeBounds";
            else
                oriente_type = "portraitBounds";

            w.WriteStartElement(oriente_type);

            //Assest Position
            w.WriteStartElement("rectangle");
            {
                //image position
                w.WriteStartAttribute("x");
                w.WriteValue(x);
                w.WriteStartAttribute("y");
                w.WriteValue(y);
                //image size
                w.WriteStartAttribute("width");
                w.WriteValue(width);
                w.WriteStartAttribute("height");
                w.WriteValue(height);
                w.WriteEndAttribute();
            }
            w.WriteEndElement();

            w.WriteEndElement(); //oriente_landscape or portrait

            w.WriteStartElement("data");

            w.WriteStartElement("overlayAsset");
            w.WriteStartAttribute("id");
            w.WriteValue(imageId);
            w.WriteStartAttribute("height");
            w.WriteValue(height);
            w.WriteStartAttribute("width");
            w.WriteValue(width);
            w.WriteStartAttribute("landscape");
            if (pageOriente.CompareTo("landscape") == 0)
                w.WriteValue("true");
            else
                w.WriteValue("false");
            w.WriteStartAttribute("type");
            w.WriteValue("raster");
            w.WriteEndAttribute();

            w.WriteString(path);
            Console.WriteLine("imageOverlayWithPDFAsset: (end) " + path);
            w.WriteEndElement();
            w.WriteEndElement();
            w.WriteEndElement(); //overlay

        }

        public void addOverlay_Container1(String id, int x, int y, int width, int height)
        {
            // Opens a container overlay at the given position and size, writes its bounds and
            // leaves the overlay open for data and children.
            w.WriteStartElement("overlay");
            w.WriteStartAttribute("id");
            w.WriteValue(id);

            w.WriteStartAttribute("type");
            w.WriteValue("container");
            w.WriteStartAttribute("lastUpdated");
            w.WriteValue(DateTime.Now.ToString("s"));
            w.WriteEndAttribute();


            if (pageOriente == "landscape")
            {
                w.WriteStartElement("landscapeBounds");
            }
            else
            {
                w.WriteStartElement("portraitBounds");
            }

            w.WriteStartElement("rectangle");

            w.WriteStartAttribute("x");
            w.WriteValue(x);
            w.WriteStartAttribute("y");
            w.WriteValue(y);
            w.WriteStartAttribute("width");
            w.WriteValue(width);
            w.WriteStartAttribute("height");
            w.WriteValue(height);
            w.WriteEndAttribute();
            w.WriteEndElement(); //rectangle
            w.WriteEndElement();  //landscape or portrait


        }

        /*360 */

        public void addOverlay_360_1(String id, String path, String videoFileName, int videoFrames, int framePerSec, int trigger, int x, int y, int width, int height, int count, int k, String format)
        {
            // Like addOverlay_360 but positioned at x and y, with tapEnabled false and frame files
            // of the given format, whose asset paths come from the part of path that starts at
            // OverlayResources.
            w.WriteStartElement("overlay");
            w.WriteStartAttribute("id");
            w.WriteValue(id);
            w.WriteStartAttribute("type");
            w.WriteValue("360");
            w.WriteStartAttribute("lastUpdated");
            w.WriteValue(DateTime.Now.ToString("s"));
            w.WriteEndAttribute();

            if (pageOriente == "landscape")
            {
                w.WriteStartElement("landscapeBounds");
            }
            else
            {
                w.WriteStartElement("portraitBounds");
            }


            w.WriteStartElement("rectangle");
            {
                //image position
                w.WriteStartAttribute("x");
                w.WriteValue(x);
                w.WriteStartAttribute("y");
                w.WriteValue(y);
                w.WriteStartAttribute("width");
                w.WriteValue(width);
                w.WriteStartAttribute("height");
                w.WriteValue(height);
                w.WriteEndAttribute();
            }
            w.WriteEndElement();


            w.WriteEndElement();

            //OverlayData

            w.WriteStartElement("data");
            w.WriteStartAttribute("clockwise");
            w.WriteValue("true");
            w.WriteEndAttribute();

            w.WriteElementString("loopCount", "1");
            var autoStart = "false";
            var autoStart_Delay = "0.0000";
            var tapEnable = "true";
            autoStart = "true";
            autoStart_Delay = "0.0000";
            tapEnable = "false";

            w.WriteElementString("autoStart", autoStart);
            w.WriteElementString("autoStartDelay", autoStart_Delay);
            w.WriteElementString("tapEnabled", tapEnable);
            w.WriteElementString("swipeEnabled", "false");
            w.WriteElementString("circularViewEnabled", "false");
            w.WriteElementString("autoPlayStopAtLast", "true");
            w.WriteElementString("framesPerSecond", "" + framePerSec);
            if (Directory.Exists(path))
            {
                //video overlay image path
                String[] pathParts = path.Split('\\');
                bool flag = false;
                String overlayAssetPath = null;
                foreach (String part in pathParts)
                {
                    if (part == "OverlayResources")
                        flag = true;

                    // The path ends with a backslash, whose empty last part adds no folder.
                    if (flag == true && part != "")
                    {
                        // From the OverlayResources part onward each part is joined with "/", so
                        // the example gives "OverlayResources/images/2/".
                        overlayAssetPath = overlayAssetPath + part + "/";
                    }
                }
                for (int i = 1; i <= count; i++)
                {

                    // The extension comes from format, so "clip.mp4", i 3 and "png" give
                    // "clip_00003.png".
                    String overlayFile = Path.GetFileNameWithoutExtension(videoFileName) + "_" + String.Format("{0:D5}", (i)) + "." + format;

                    if (File.Exists(path+ overlayFile))
                    {
                        w.WriteStartElement("overlayAsset");

                        w.WriteStartAttribute("id");
                        w.WriteValue(Path.GetFileNameWithoutExtension(overlayFile));
                        w.WriteStartAttribute("width");
                        w.WriteValue(width.ToString());
                        w.WriteStartAttribute("height");
                        w.WriteValue(height.ToString());

                        w.WriteStartAttribute("landscape");
                        if (pageOriente == "landscape")
                            w.WriteValue("true");
                        else
                            w.WriteValue("false");
                        w.WriteEndAttribute();
                        // If path has no OverlayResources part, overlayAssetPath stays null and
                        // concatenating it with the file name yields just the file name.
                        w.WriteString(overlayAssetPath + overlayFile);

                        w.WriteEndElement();
                    }
                }
            }
        }

        public void overlayAsset(String id, String path, String videoFileName, int videoFrames, int framePerSec, int trigger, int x, int y, int width, int height, int count, int k)
        {
            // Writes only overlayAsset elements, with no overlay around them, for frame files in
            // path whose names match the numbered pattern with any extension, building the asset
            // path the same way as addOverlay_360_1.
            if (Directory.Exists(path))
            {
                //video overlay image path
                String[] pathParts = path.Split('\\');
                bool flag = false;
                String overlayAssetPath = null;
                foreach (String part in pathParts)
                {

                    if (part == "OverlayResources")
                        flag = true;

                    // The path ends with a backslash, whose empty last part adds no folder.
                    if (flag == true && part != "")
                    {
                        overlayAssetPath = overlayAssetPath + part + "/";
                    }
                }
                // The directory is listed once and searched for every frame number, so the number
                // of comparisons is count times the number of files.
                String[] fileEntries = Directory.GetFiles(path);
                for (int i = 1; i <= count; i++)
                {

                    {
                        // videoFileName without its extension already has no directory part, so
                        // Path.GetFileName returns the built name unchanged, for example
                        // "clip_00001".
                        String target_image_name = Path.GetFileName(Path.GetFileNameWithoutExtension(videoFileName) + "_" + String.Format("{0:D5}", (i)));

                        foreach (String fileName in fileEntries)
                        {
                            // Matching ignores the extension, so both clip_00001.jpg and
                            // clip_00001.png would each produce an asset with the same id, and for
                            // one frame number the order follows Directory.GetFiles.
                            if ((Path.GetFileNameWithoutExtension(fileName).Equals(target_image_name)))
                            {
                                w.WriteStartElement("overlayAsset");
                                w.WriteStartAttribute("id");
                                w.WriteValue(target_image_name);
                                w.WriteStartAttribute("width");
                                w.WriteValue(width.ToString());
                                w.WriteStartAttribute("height");
                                w.WriteValue(height.ToString());

                                w.WriteStartAttribute("landscape");
                                if (pageOriente == "landscape")
                                    w.WriteValue("true");
                                else
                                    w.WriteValue("false");
                                w.WriteEndAttribute();
                                // The asset text keeps the real file name with its extension after
                                // the OverlayResources-based path.
                                w.WriteString(overlayAssetPath + Path.GetFileName(fileName));
                                w.WriteEndElement();
                            }
                        }
                    }
                }//video
            }
        }

        public void addOverlay_Image1(String id, String path, int x, int y, int width, int height)
        {
            // Same as addOverlay_Image but placed at the given x and y instead of the origin.
            w.WriteStartElement("overlay");
            w.WriteStartAttribute("id");
            w.WriteValue(id);

            w.WriteStartAttribute("type");
            w.WriteValue("image");
            w.WriteEndAttribute();


            if (pageOriente == "landscape")
            {
                w.WriteStartElement("landscapeBounds");
            }
            else
            {
                w.WriteStartElement("portraitBounds");
            }

            w.WriteStartElement("rectangle");

            w.WriteStartAttribute("x");
            w.WriteValue(x);
            w.WriteStartAttribute("y");
            w.WriteValue(y);
            w.WriteStartAttribute("width");
            w.WriteValue(width);
            w.WriteStartAttribute("height");
            w.WriteValue(height);
            w.WriteEndAttribute();
            w.WriteEndElement(); //rectangle
            w.WriteEndElement();  //landscape or portrait

            w.WriteStartElement("data");
            w.WriteStartElement("overlayAsset");
            w.WriteStartAttribute("id");
            w.WriteValue(id);
            w.WriteStartAttribute("width");
            w.WriteValue(width.ToString());
            w.WriteStartAttribute("height");
            w.WriteValue(height.ToString());
            w.WriteStartAttribute("landscape");
            if (pageOriente == "landscape")
                w.WriteValue("true");
            else
                w.WriteValue("false");
            w.WriteEndAttribute();
            w.WriteString(path);
            w.WriteEndElement(); //overlayAsset
            w.WriteEndElement(); //data

            w.WriteEndElement(); //overlay

        }

        public void returnLib1(String id, String path, int x, int y, int width, int height, Log log)
        {
            //create a transparent image
            try
            {
                // Same as returnLib but places the overlay at the given x and y; the PNG is still
                // written at the given width and height.
                Bitmap p = new Bitmap(width, height);
                p.MakeTransparent();
                p.Save(Path.GetFullPath(path), System.Drawing.Imaging.ImageFormat.Png);
                p.Dispose();
            }
            catch (Exception e)
            {
                //File write error
                log.logUpdate(e.ToString());
                Console.WriteLine("Error: " + e.Message);
            }

            w.WriteStartElement("overlay");
            w.WriteStartAttribute("id");
            w.WriteValue(id);

            w.WriteStartAttribute("type");
            w.WriteValue("image");
            w.WriteEndAttribute();


            if (pageOriente == "landscape")
            {
                w.WriteStartElement("landscapeBounds");
            }
            else
            {
                w.WriteStartElement("portraitBounds");
            }

            w.WriteStartElement("rectangle");

            w.WriteStartAttribute("x");
            w.WriteValue(x);
            w.WriteStartAttribute("y");
            w.WriteValue(y);
            w.WriteStartAttribute("width");
            w.WriteValue(width);
            w.WriteStartAttribute("height");
            w.WriteValue(height);
            w.WriteEndAttribute();
            w.WriteEndElement(); //rectangle
            w.WriteEndElement();  //landscape or portrait

            w.WriteStartElement("data");
            w.WriteStartElement("overlayAsset");
            w.WriteStartAttribute("id");
            w.WriteValue(id);
            w.WriteStartAttribute("width");
            w.WriteValue(width.ToString());
            w.WriteStartAttribute("height");
            w.WriteValue(height.ToString());
            w.WriteStartAttribute("landscape");
            if (pageOriente == "landscape")
                w.WriteValue("true");
            else
                w.WriteValue("false");
            w.WriteEndAttribute();
            // As in returnLib, only the file name is kept under OverlayResources, whatever
            // directory path names.
            w.WriteString("OverlayResources/" + Path.GetFileName(path));
            w.WriteEndElement(); //overlayAsset
            w.WriteEndElement(); //data

            w.WriteEndElement(); //overlay

        }

    }
}

using System;
using System.IO;
using System.Xml;

namespace createFolio
{
    /// <summary>
    /// Writes the root Folio.xml: the folio element, its metadata and target size, and one
    /// contentStack for each article. The writer stays open from createFolioXml to endFolioXml.
    /// </summary>
    class DocFolioXML
    {
        private XmlWriter w;
        private string folioOrientation;

        public void createFolioXml(String path, String title, String folioNumber, String wide, String narrow, String orientation, String binding, String viewerVersion)
        {
            folioOrientation = orientation;
            XmlWriterSettings xws = new XmlWriterSettings();
            xws.Indent = true;
            xws.IndentChars = ("    ");
            xws.Encoding = System.Text.Encoding.UTF8;

            w = XmlWriter.Create(path + "\\Folio.xml", xws);
            w.WriteStartElement("folio");
            w.WriteAttributeString("targetViewer", viewerVersion + ".0.0");
            w.WriteAttributeString("version", "2.0.0");
            w.WriteAttributeString("lastUpdated", DateTime.Now.ToString("s"));
            w.WriteAttributeString("orientation", orientation);
            w.WriteAttributeString("bindingDirection", binding);
            w.WriteAttributeString("id", title);

            w.WriteStartElement("metadata");
            w.WriteElementString("description", "");
            w.WriteElementString("magazineTitle", title);
            w.WriteElementString("folioNumber", folioNumber);
            w.WriteEndElement();

            w.WriteStartElement("targetDimensions");
            w.WriteStartElement("targetDimension");
            w.WriteAttributeString("wideDimension", wide);
            w.WriteAttributeString("narrowDimension", narrow);
            w.WriteEndElement();
            w.WriteEndElement();

            // Left open for the articles that addFolioXml lists.
            w.WriteStartElement("contentStacks");
        }

        /// <summary>
        /// The same attributes as the article's own contentStack in PageFolioXML.
        /// </summary>
        public void addFolioXml(String name)
        {
            w.WriteStartElement("contentStack");
            w.WriteAttributeString("lastUpdated", DateTime.Now.ToString("s"));
            w.WriteAttributeString("id", name);
            w.WriteAttributeString("smoothScrolling", "never");
            if (folioOrientation == "landscape")
            {
                w.WriteAttributeString("layout", "horizontal");
            }
            else if (folioOrientation == "portrait")
            {
                w.WriteAttributeString("layout", "vertical");
            }
            w.WriteAttributeString("subfolio", name + ".folio");
            w.WriteAttributeString("alwaysDisplayOverlays", "false");
            w.WriteAttributeString("orientation", folioOrientation);
            w.WriteEndElement();
        }

        public void endFolioXml()
        {
            w.WriteEndElement();
            w.WriteEndElement();
            w.Close();
        }

        /// <summary>
        /// The media type of the folio's zip; FolioBuild2 stores it first and uncompressed.
        /// </summary>
        public void createMimeType(String folder)
        {
            File.WriteAllText(folder + "\\mimetype", "application/vnd.adobe.folio+zip");
        }
    }
}

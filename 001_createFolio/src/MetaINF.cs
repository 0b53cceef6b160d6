using System;
using System.IO;
using System.Xml;

namespace createFolio
{
    /// <summary>
    /// Writes an article's META-INF\pkgproperties.xml, the list of the files that it holds, each
    /// by its path relative to the article.
    /// </summary>
    class MetaINF
    {
        private XmlWriter w;

        public void createPkgProperties(String folder)
        {
            String metaDir = folder + "\\META-INF";
            if (!Directory.Exists(metaDir))
            {
                Directory.CreateDirectory(metaDir);
            }
            XmlWriterSettings xws = new XmlWriterSettings();
            xws.Indent = true;
            xws.IndentChars = ("    ");
            xws.Encoding = System.Text.Encoding.UTF8;

            w = XmlWriter.Create(metaDir + "\\pkgproperties.xml", xws);
            w.WriteStartElement("pkgProperties");
        }

        public void addPkgProperties(String path)
        {
            w.WriteStartElement("file");
            w.WriteAttributeString("path", path);
            w.WriteEndElement();
        }

        public void endPkgProperties()
        {
            w.WriteEndElement();
            w.Close();
        }
    }
}

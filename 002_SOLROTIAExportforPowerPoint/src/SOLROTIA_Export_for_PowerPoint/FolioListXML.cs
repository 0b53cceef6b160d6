/*
 * Keeps a small XML register, FolioList.xml in the user's temp folder, with one Folio entry per
 * exported presentation holding its folio name, presentation path, content file path and folio id.
 * createFolioListXml adds an entry and creates the file if it is missing. setIssueIdToFolioListXml
 * rewrites the id of a matching entry. CheckFolioConverted looks a presentation up, drops entries
 * whose content file no longer exists, and reports the match through the public folioname, content
 * and isID members. Each method loads and saves the whole file itself, so those members are the
 * only results carried between calls, and they are valid only after CheckFolioConverted returns
 * true.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Office.Interop.PowerPoint;
using System.Xml;
using System.Text;  // for XML encoding
using System.Resources;

namespace SOLROTIA_Export_for_PowerPoint
{
    class FolioListXML
    {
        /// <summary>
        /// Recomputed from getFolioList at the start of every method, so its value between calls
        /// carries no state.
        /// </summary>
        private string foliolistxml;
        private string pptname;
        /// <summary>
        /// Used only when createFolioListXml builds a new file, and closed there.
        /// </summary>
        public XmlWriter w;
        /// <summary>
        /// folioname and content are set only by CheckFolioConverted on a live match; otherwise
        /// they keep whatever an earlier call left.
        /// </summary>
        public string folioname;
        public string content;

        /// <summary>
        /// After CheckFolioConverted this is "" when nothing live matched, null when the match has
        /// no FolioId child, else that child's text.
        /// </summary>
        public string isID
        {
            get;
            set;
        }


        /// <summary>
        /// No duplicate check is made, so calling this twice for one presentation leaves two Folio
        /// entries.
        /// </summary>
        public void createFolioListXml(string FolioName, string PPTName, string Content, string folioId)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "    ";
            settings.Encoding = Encoding.UTF8;

            foliolistxml = getFolioList();
            if (!File.Exists(foliolistxml))
            {
                w = XmlWriter.Create(foliolistxml, settings);

                // The new file gets a FolioList root holding a single Folio; the two closing calls
                // further down end Folio first and then FolioList.
                w.WriteStartElement("FolioList");
                w.WriteStartElement("Folio");

                w.WriteStartElement("FolioName");
                w.WriteValue(FolioName);
                w.WriteEndElement();

                w.WriteStartElement("Presentation");
                w.WriteValue(PPTName);
                w.WriteEndElement();

                w.WriteStartElement("Content");
                w.WriteValue(Content);
                w.WriteEndElement();

                w.WriteStartElement("FolioId");
                w.WriteValue(folioId);
                w.WriteEndElement();

                w.WriteEndElement();
                w.WriteEndElement();

                // Close flushes the writer; without it the file could be left incomplete on disk.
                w.Close();
            }
            else
            {
                XmlDocument xd = new XmlDocument();
                // With no resolver, loading does not fetch external resources such as DTDs.
                xd.XmlResolver = null;
                xd.Load(foliolistxml);

                // This finds the root only when it is named FolioList; otherwise rootNode is null
                // and the append below throws.
                XmlNode rootNode = xd.SelectSingleNode("FolioList");

                XmlElement XmlFolio = xd.CreateElement("Folio");

                XmlElement XmlFolioName = xd.CreateElement("FolioName");
                XmlFolioName.InnerText = FolioName;
                XmlFolio.AppendChild(XmlFolioName);

                XmlElement XmlPresentation = xd.CreateElement("Presentation");
                XmlPresentation.InnerText = PPTName;
                XmlFolio.AppendChild(XmlPresentation);

                XmlElement XmlContent = xd.CreateElement("Content");
                XmlContent.InnerText = Content;
                XmlFolio.AppendChild(XmlContent);

                XmlElement XmlFolioId = xd.CreateElement("FolioId");
                XmlFolioId.InnerText = folioId;
                XmlFolio.AppendChild(XmlFolioId);

                // Appending puts the new entry last, and CheckFolioConverted lets the last live
                // match win.
                rootNode.AppendChild(XmlFolio);

                xd.Save(foliolistxml);
            }
        } //end of createFolioListXml

        /// <summary>
        /// Matches Presentation by exact, case-sensitive comparison; if the file is missing nothing
        /// happens, and if no entry matches the file is saved unchanged.
        /// </summary>
        public void setIssueIdToFolioListXml(string PPTName, string folioId)
        {
            string currppt = null;

            foliolistxml = getFolioList();
            if (File.Exists(foliolistxml))
            {
                XmlDocument xd = new XmlDocument();
                xd.XmlResolver = null;
                xd.Load(foliolistxml);

                XmlNodeList xl = xd.SelectNodes("//Folio");
                foreach (XmlNode xn in xl)
                {
                    // Every Folio is assumed to have a Presentation child; a missing one makes
                    // InnerText throw.
                    currppt = xn.SelectSingleNode("Presentation").InnerText;
                    if (currppt.Equals(PPTName))
                    {
                        XmlNode rId = null;

                        //if exist, modified directly
                        if ((rId = xn.SelectSingleNode("FolioId")) != null)
                        {
                            rId.InnerText = folioId;
                            // Only the first matching entry is changed, so a later duplicate keeps
                            // its old id.
                            break;
                        }

                        //if not, add ISSUE ID node
                        XmlElement XmlFolio = xd.CreateElement("Folio");

                        XmlElement XmlFolioName = xd.CreateElement("FolioName");
                        XmlFolioName.InnerText = xn.SelectSingleNode("FolioName").InnerText;
                        XmlFolio.AppendChild(XmlFolioName);

                        XmlElement XmlPresentation = xd.CreateElement("Presentation");
                        XmlPresentation.InnerText = xn.SelectSingleNode("Presentation").InnerText;
                        XmlFolio.AppendChild(XmlPresentation);

                        XmlElement XmlContent = xd.CreateElement("Content");
                        XmlContent.InnerText = xn.SelectSingleNode("Content").InnerText;
                        XmlFolio.AppendChild(XmlContent);

                        XmlElement XmlIssueId = xd.CreateElement("FolioId");
                        XmlIssueId.InnerText = folioId;
                        XmlFolio.AppendChild(XmlIssueId);

                        // Replacing in place keeps the entry's position in the list.
                        xn.ParentNode.ReplaceChild(XmlFolio, xn);

                        break;
                    }
                }
                xd.Save(foliolistxml);
            }
        }//end of setIssueIdToFolioListXml


        public bool CheckFolioConverted(string pptfullname)
        {
            bool Converted = false;
            // Cleared first so an id from an earlier call is never reported for this one.
            isID = "";

            foliolistxml = getFolioList();
            if (File.Exists(foliolistxml))
            {
                XmlDocument xd = new XmlDocument();
                xd.XmlResolver = null;
                xd.Load(foliolistxml);

                XmlNodeList xl = xd.SelectNodes("//Folio");
                // The loop does not stop at a match, so with duplicate entries the last live one
                // sets folioname, content and isID. It walks a copy of the list, because removing
                // a stale entry from the document would end a walk of the live list there.
                foreach (XmlNode xn in xl.Cast<XmlNode>().ToList())
                {                    
                    pptname = xn.SelectSingleNode("Presentation").InnerText;
                    if (pptname.Equals(pptfullname))
                    {
                        string contentPath = xn.SelectSingleNode("Content").InnerText;

                        // An entry whose content file is gone counts as stale and is removed, so a
                        // presentation with only stale entries returns false.
                        if (!File.Exists(contentPath))
                        {
                            xn.ParentNode.RemoveChild(xn);
                        }
                        else
                        {
                            Converted = true;
                            folioname = xn.SelectSingleNode("FolioName").InnerText;
                            content = xn.SelectSingleNode("Content").InnerText;

                            XmlNode rId = null;

                            //if exist, get value
                            if ((rId = xn.SelectSingleNode("FolioId")) != null)
                            {
                                isID = rId.InnerText;
                            }
                            else
                            {
                                //if not exist, set to null
                                isID = null;
                            }
                        }
                    }
                }
                // Saving writes the pruned list back, so removed entries are gone for later calls
                // too.
                xd.Save(foliolistxml);
            }

            return Converted;
        } //end of check folio been converted before

        private string getFolioList()
        {
            // Path.GetTempPath ends with a directory separator, so plain concatenation yields a
            // valid file path inside the temp folder.
            return Path.GetTempPath() + "FolioList.xml";
        }
    }
}

/*
 * Runs the add-in's export command against the stub PowerPoint application, with a one-slide deck
 * file written afresh for each test, and drives the FolioExport dialog through WinForms timers
 * that stand in for a user. The tests then read what the export left behind: the FolioList.xml
 * entry in the temp folder, and the setting.xml, Folio.xml, log and .folio file in the work folder
 * that entry points to. Other tests call FolioListXML.CheckFolioConverted and the FolioExport
 * constructor directly, and round-trip text through DesUtil. xUnit builds a new instance for every
 * test, so the constructor's deletion of FolioList.xml gives each test an empty list to start
 * from.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Interop.PowerPoint;
using SOLROTIA_Export_for_PowerPoint;
using Xunit;

namespace FolioMaker.Tests
{
    /// <summary>
    /// The add-in's export command, run in this process as the host runs it. FolioList.xml lives in
    /// the temp folder, which Mono fixes at start: the run needs a TMPDIR of its own.
    /// </summary>
    public class AddInTests
    {
        private readonly string folder;
        private readonly string deck;
        /// <summary>
        /// Every test in the run shares this path. Assertions on its entries, or on its absence,
        /// therefore depend on the constructor having deleted it first.
        /// </summary>
        private readonly string folioList = Path.GetTempPath() + "FolioList.xml";
        private readonly Microsoft.Office.Interop.PowerPoint.Application app = new Microsoft.Office.Interop.PowerPoint.Application();
        private readonly List<string> messages = new List<string>();

        public AddInTests()
        {
            // Without a TMPDIR of its own, the run would delete and rewrite the FolioList.xml in
            // the shared temp folder.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("TMPDIR")))
            {
                throw new InvalidOperationException("Run the tests with a TMPDIR of their own: the add-in writes FolioList.xml there.");
            }
            File.Delete(folioList);
            // The "N" format gives 32 hex digits with no hyphens, so each test gets a fresh folder
            // that no earlier run can have filled.
            folder = Path.Combine(Path.GetTempPath(), "addin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            deck = Path.Combine(folder, "deck.xml");
            // The deck is in the stub's XML form: one slide holding one title shape. Its file
            // name, without the extension, is what the dialog offers as the folio name.
            File.WriteAllText(deck, "<presentation><slide><shape id=\"2\" name=\"Title 1\" type=\"title\" left=\"36\" top=\"20\" width=\"648\" height=\"80\" text=\"Hello\"/></slide></presentation>");
            // Opening it here makes it app.ActivePresentation, which both ExportFolio and the
            // FolioExport constructor work on.
            app.Presentations.Open(deck);
        }

        /// <summary>
        /// Searches nested containers too. A name with no match makes the [0] index throw, failing
        /// the test.
        /// </summary>
        private static T Field<T>(Form dialog, string name) where T : Control
        {
            return (T)dialog.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Runs ExportFolio while timers play the user: one closes each message box, keeping its
        /// text; the other takes the next step on the dialog. A message box holds up the timer
        /// that opened it, so the two are apart.
        /// </summary>
        private void Export(params Action<Form>[] steps)
        {
            // Each tick of the user timer runs at most one step, so a step that must follow a
            // message box being closed has to be a separate queued item.
            Queue<Action<Form>> todo = new Queue<Action<Form>>(steps);
            Timer boxes = new Timer { Interval = 100 };
            boxes.Tick += (sender, e) =>
            {
                // Every open form other than the export dialog is taken for a message box. ToArray
                // copies the list first because Close changes OpenForms while it would be
                // enumerated.
                foreach (Form box in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => !(f is FolioExport)).ToArray())
                {
                    // The box's private string fields are joined with "|", so a test can look for
                    // a message with Contains without knowing which field holds it.
                    messages.Add(string.Join("|", box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                        .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box))));
                    box.Close();
                }
            };
            Timer user = new Timer { Interval = 200 };
            user.Tick += (sender, e) =>
            {
                FolioExport dialog = System.Windows.Forms.Application.OpenForms.OfType<FolioExport>().FirstOrDefault();
                if (dialog != null && todo.Count > 0)
                {
                    todo.Dequeue()(dialog);
                }
            };
            boxes.Start();
            user.Start();
            // The timers only tick while ExportFolio pumps messages, that is, while its dialog or
            // a message box is open. This call returns once the dialog has closed.
            new ThisAddIn(app).ExportFolio();
            // Stopped here so that neither timer fires during a later test.
            user.Stop();
            boxes.Stop();
        }

        /// <summary>
        /// device is the index into the device combo box. The tests bear out that 9 saves Device
        /// "Android" and disables the size fields, while 10 leaves them editable.
        /// </summary>
        private static void Fill(Form dialog, int device, string wide, string narrow)
        {
            Field<TextBox>(dialog, "folioname").Text = "Issue";
            Field<TextBox>(dialog, "pubname").Text = "Weekly";
            Field<TextBox>(dialog, "folionumber").Text = "12";
            Field<TextBox>(dialog, "author").Text = "Ann";
            Field<ComboBox>(dialog, "deviceValue").SelectedIndex = device;
            Field<TextBox>(dialog, "wideValue").Text = wide;
            Field<TextBox>(dialog, "narrowValue").Text = narrow;
        }

        /// <summary>
        /// SelectSingleNode gives null when nothing matches, so InnerText then throws and fails the
        /// test.
        /// </summary>
        private static string Value(string file, string xpath)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            return doc.SelectSingleNode(xpath).InnerText;
        }

        [Fact]
        public void ExportRunsCreateFolioAndListsTheFolio()
        {
            Export(dialog =>
            {
                // The defaults: the folio name comes from the deck file name, and the wide size of
                // 1024 is not editable.
                Assert.Equal("deck", Field<TextBox>(dialog, "folioname").Text);
                Assert.Equal(11, Field<ComboBox>(dialog, "deviceValue").Items.Count);
                Assert.Equal("1024", Field<TextBox>(dialog, "wideValue").Text);
                Assert.False(Field<TextBox>(dialog, "wideValue").Enabled);
                // Index 9 disables the narrow field and is saved as Android. Fitting the 4:3 deck
                // into 1280 by 800 gives 800 × 4/3 = 1066.67, written as 1066.
                Fill(dialog, 9, "1280", "800");
                Assert.False(Field<TextBox>(dialog, "narrowValue").Enabled);
                Field<Button>(dialog, "okButton").PerformClick();
            });

            Assert.Empty(messages);
            // Picks the entry whose Presentation element equals the deck's full path, then reads
            // its Content path to the .folio file.
            string content = Value(folioList, "//Folio[Presentation='" + deck + "']/Content");
            Assert.Equal("Issue.folio", Path.GetFileName(content));
            Assert.True(File.Exists(content));
            // The work folder holds the .folio file, setting.xml, createFolio.log and a subfolder
            // of the same name that contains Folio.xml.
            string work = Path.GetDirectoryName(content);
            Assert.Equal("Weekly", Value(Path.Combine(work, "setting.xml"), "//PublicationName"));
            Assert.Equal("Android", Value(Path.Combine(work, "setting.xml"), "//Device"));
            // The 4:3 deck is fitted into 1280x800.
            Assert.Contains("<targetDimension wideDimension=\"1066\" narrowDimension=\"800\"", File.ReadAllText(Path.Combine(work, Path.GetFileName(work), "Folio.xml")));
            // Each log line has 22 characters in front of its message.
            Assert.Equal("Slides Conversion Start", File.ReadAllLines(Path.Combine(work, "createFolio.log"))[0].Substring(22));
        }

        [Fact]
        public void ReExportShowsTheSavedValuesAndReusesTheWorkFolder()
        {
            Export(dialog =>
            {
                Fill(dialog, 10, "900", "600");
                Field<CheckBox>(dialog, "bind").Checked = true;
                Field<CheckBox>(dialog, "active").Checked = false;
                Field<Button>(dialog, "okButton").PerformClick();
            });
            // After one export the list has one entry, so //Content is that entry.
            string content = Value(folioList, "//Content");
            string work = Path.GetDirectoryName(content);
            // A marker file: the second export must empty the work folder, not just write over it.
            File.WriteAllText(Path.Combine(work, "stale.txt"), "from before");

            Export(dialog =>
            {
                // The dialog must load back every value that the first export saved.
                Assert.Equal(new[] { "Issue", "Weekly", "12", "Ann", "900", "600" },
                    new[] { "folioname", "pubname", "folionumber", "author", "wideValue", "narrowValue" }.Select(n => Field<TextBox>(dialog, n).Text));
                Assert.Equal(10, Field<ComboBox>(dialog, "deviceValue").SelectedIndex);
                Assert.True(Field<TextBox>(dialog, "wideValue").Enabled);
                Assert.True(Field<CheckBox>(dialog, "bind").Checked);
                Assert.False(Field<CheckBox>(dialog, "active").Checked);
                Field<Button>(dialog, "okButton").PerformClick();
            });

            Assert.False(File.Exists(Path.Combine(work, "stale.txt")));
            Assert.True(File.Exists(content));
            // The checked bind box is saved as Binding "right".
            Assert.Equal("right", Value(Path.Combine(work, "setting.xml"), "//Binding"));
            // The second export appends an entry whose Content is the same path as the first, so
            // the work folder is reused.
            Assert.Equal(content, Value(folioList, "(//Content)[last()]"));
        }

        [Fact]
        public void MistakesShowTheirMessageAndCancelWritesNothing()
        {
            // OK is pressed after each faulty change. Each press shows one message box, which the
            // boxes timer closes, and the dialog stays open for the next step.
            Action<Form> ok = dialog => Field<Button>(dialog, "okButton").PerformClick();
            Export(
                dialog => Fill(dialog, 10, "100", "600"), ok,
                // Full-width digits are numbers to Char.IsNumber, but not to Int32.Parse.
                dialog => Field<TextBox>(dialog, "wideValue").Text = "\uFF11\uFF10\uFF12\uFF14", ok,
                dialog => Field<TextBox>(dialog, "wideValue").Text = "1024", dialog => Field<TextBox>(dialog, "narrowValue").Text = "2500", ok,
                dialog => Field<TextBox>(dialog, "narrowValue").Text = "1200", ok,
                dialog => Field<TextBox>(dialog, "narrowValue").Text = "768", dialog => Field<TextBox>(dialog, "folioname").Text = "a/b", ok,
                dialog => Field<TextBox>(dialog, "folioname").Text = "Issue", dialog => Field<TextBox>(dialog, "author").Text = "", ok,
                dialog => Field<Button>(dialog, "cancelButton").PerformClick());

            // In order: wide 100 gives M0003; full-width digits give M0003; narrow 2500 gives
            // M0004; narrow 1200 against wide 1024 gives M0009; folio name "a/b" gives M0005; an
            // empty author gives M0006.
            string[] expected = { "M0003", "M0003", "M0004", "M0009", "M0005", "M0006" };
            Assert.Equal(expected.Length, messages.Count);
            for (int i = 0; i < expected.Length; i++)
            {
                Assert.Contains(LocaleManager.Instance.GetString(expected[i]), messages[i]);
            }
            // Cancelling after the errors writes no list at all.
            Assert.False(File.Exists(folioList));
        }

        [Fact]
        public void CheckFolioConvertedDropsEntriesWhoseContentIsGone()
        {
            // Of the four entries, two belong to this deck and have existing files, one belongs to
            // this deck with no file, and one names another presentation whose file does not exist
            // either.
            string kept = Path.Combine(folder, "kept.folio");
            string last = Path.Combine(folder, "last.folio");
            File.WriteAllText(kept, "");
            File.WriteAllText(last, "");
            FolioListXML list = new FolioListXML();
            list.createFolioListXml("Kept", deck, kept, "1");
            list.createFolioListXml("Last", deck, last, "2");
            list.createFolioListXml("Gone", deck, Path.Combine(folder, "gone.folio"), "3");
            list.createFolioListXml("Other", "other.pptx", Path.Combine(folder, "other.folio"), "4");

            // The result is true, and the fields are filled from the last of the deck's entries
            // whose file still exists.
            Assert.True(list.CheckFolioConverted(deck));
            Assert.Equal(new[] { "Last", last, "2" }, new[] { list.folioname, list.content, list.isID });
            // Only "Gone" is dropped. "Other" stays although its file is missing, because only the
            // checked deck's entries are pruned.
            Assert.Equal(new[] { "Kept", "Last", "Other" }, new XmlDocumentNames(folioList).Names);
            File.Delete(kept);
            File.Delete(last);
            // With none of the deck's files left, the result is false and isID becomes empty.
            Assert.False(list.CheckFolioConverted(deck));
            Assert.Equal("", list.isID);
        }

        [Fact]
        public void SavedDeviceDecidesWhetherTheSizeCanBeEdited()
        {
            // S0035 is looked up through LocaleManager rather than written out, so the test holds
            // in any locale.
            foreach (string device in new[] { "Android", LocaleManager.Instance.GetString("S0035") })
            {
                // setting.xml is placed beside the .folio file that the list entry names, which is
                // where the dialog reads saved values from.
                File.WriteAllText(Path.Combine(folder, "setting.xml"), "<FolioMaker><FolioName>Issue</FolioName><Device>" + device +
                    "</Device><wide>1280</wide><narrow>800</narrow></FolioMaker>");
                // Clearing the list first makes the entry written next the only one for this deck.
                File.Delete(folioList);
                new FolioListXML().createFolioListXml("Issue", deck, Path.Combine(folder, "Issue.folio"), "");
                // Constructed but never shown, so no timers are needed; disposing it releases the
                // form.
                using (FolioExport dialog = new FolioExport(app.ActivePresentation))
                {
                    bool custom = device != "Android";
                    Assert.Equal(custom, Field<TextBox>(dialog, "wideValue").Enabled);
                    Assert.Equal(custom, Field<TextBox>(dialog, "narrowValue").Enabled);
                    Assert.Equal("1280", Field<TextBox>(dialog, "wideValue").Text);
                }
            }
        }

        [Fact]
        public void DesUtilGivesTheTextBack()
        {
            string file = Path.Combine(folder, "secret.bin");
            // The key is eight characters, matching DES's 8-byte key.
            DesUtil.DesCrypt(file, "8charkey", "plain text");
            Assert.NotEqual("plain text", File.ReadAllText(file));

            SecureString key = new SecureString();
            foreach (char c in "8charkey")
            {
                key.AppendChar(c);
            }
            Assert.Equal("plain text", DesUtil.DesDecrypt(file, "8charkey"));
            Assert.Equal("plain text", Plain(DesUtil.SecureDesDecrypt(file, key)));
            // The two-key overload is given the same SecureString in both places.
            Assert.Equal("plain text", Plain(DesUtil.SecureDesDecrypt(file, key, key)));
        }

        private static string Plain(SecureString s)
        {
            return Marshal.PtrToStringBSTR(Marshal.SecureStringToBSTR(s));
        }

        private class XmlDocumentNames
        {
            /// <summary>
            /// FolioName values in document order.
            /// </summary>
            public readonly string[] Names;

            public XmlDocumentNames(string file)
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                Names = doc.SelectNodes("//FolioName").Cast<XmlNode>().Select(n => n.InnerText).ToArray();
            }
        }
    }
}

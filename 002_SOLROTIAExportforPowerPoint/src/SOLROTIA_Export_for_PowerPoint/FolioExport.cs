/*
 * Runs a modal settings dialog for exporting a PowerPoint presentation as a folio, and saves the
 * confirmed values as an XML settings file. The constructor fills the form from one of two
 * sources. It uses a settings file found through FolioList.xml in the temp directory, matched on
 * the presentation's full path, or else defaults taken from the presentation name and a device
 * preset table. Leave handlers check each field as the user moves on, and okButton_Click copies
 * every control into the My* properties, repeats the checks and only then sets DialogResult.OK.
 * saveFolioMakerSetting then writes those properties to setting.xml, using the element names the
 * constructor reads back.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace SOLROTIA_Export_for_PowerPoint
{
    public partial class FolioExport : Form
    {
        /// <summary>
        /// Written as the TargetViewer element and exposed read-only through MyTargetViewer; no
        /// control on the form changes it.
        /// </summary>
        private const string TargetViewer = "27";
        /// <summary>
        /// Paths below are built by joining strings with this backslash rather than with
        /// Path.Combine.
        /// </summary>
        private const string SEPARATOR = "\\";
        /// <summary>
        /// File name of the settings document; the constructor also finds it by swapping this name
        /// in for "&lt;folio name&gt;.folio" in a stored content path.
        /// </summary>
        private const string FOLIO_SETTING = "setting.xml";

        /// <summary>
        /// Set only when saveFolioMakerSetting has to create a new directory; the zero-byte file
        /// behind it is deleted once setting.xml is written.
        /// </summary>
        private string tempFileName;

        /// <summary>
        /// Path of the settings XML. The constructor finds it through FolioList.xml, and
        /// saveFolioMakerSetting replaces it with the path it writes. It stays null when no list
        /// entry matches.
        /// </summary>
        private string SettingsXML;
        /// <summary>
        /// Name read from the matching FolioList.xml entry and used only to build SettingsXML;
        /// separate from folioName, which backs MyFolioName.
        /// </summary>
        private string FolioName;
        /// <summary>
        /// Directory that receives setting.xml, chosen on each call to saveFolioMakerSetting.
        /// </summary>
        private string folioConfigDirPath;

        private string publicationname;
        private string folioNumber;
        private string docAuthor;
        private string deviceType;
        private string wide;
        private string narrow;

        private string orientation;
        private string binding;
        private string interactive;
        private string folioName;
        private string venderName;

        /// <summary>
        /// The My* properties are filled from the controls by okButton_Click and read by
        /// saveFolioMakerSetting; nothing here pushes them back into the controls.
        /// </summary>
        public string MyPublicationName
        {
            get
            {
                return publicationname;
            }
            set
            {
                this.publicationname = value;
            }
        }

        public string MyFolioNumber
        {
            get
            {
                return folioNumber;
            }
            set
            {
                this.folioNumber = value;
            }
        }
        public string MyDocAuthor
        {
            get
            {
                return docAuthor;
            }
            set
            {
                this.docAuthor = value;
            }
        }

        public string MyDeviceType
        {
            get
            {
                return deviceType;
            }
            set
            {
                this.deviceType = value;
            }
        }
        public string MyWide
        {
            get
            {
                return wide;
            }
            set
            {
                this.wide = value;
            }
        }
        public string MyNarrow
        {
            get
            {
                return narrow;
            }
            set
            {
                this.narrow = value;
            }
        }


        //binding値編集のためのsetter/getter


        public string MyOrientation
        {
            get
            {
                return orientation;
            }
            set
            {
                this.orientation = value;
            }
        }

        public string MyBinding
        {
            get
            {
                return binding;
            }
            set
            {
                this.binding = value;
            }
        }

        public string MyInteractive
        {
            get
            {
                return interactive;
            }
            set
            {
                this.interactive = value;
            }
        }

        public string MyTargetViewer
        {
            get
            {
                return TargetViewer;
            }
        }

        public string MyFolioName
        {
            get
            {
                // Only an empty string is replaced; a null field is returned as null. The getter
                // stores the fallback, so every later read returns it too.
                if (folioName == "")
                {
                    folioName = "Folio Maker Plugin";
                }
                return folioName;
            }
            set
            {
                this.folioName = value;
            }
        }

        public string MyVendorName
        {
            get
            {
                return venderName;
            }
            set
            {
                this.venderName = value;
            }
        }

        /// <summary>
        /// Device presets, one row each: column 0 is the label shown in deviceValue, 1 the wide
        /// size, 2 the narrow size, 3 a vendor key. The key "Custom" marks the one row whose sizes
        /// the user may edit.
        /// </summary>
        private string[,] deviceInfo;

        //Constructer
        public FolioExport(PowerPoint.Presentation ppt)
        {
            int i;
            // The Custom row's label comes from the locale strings, so a saved Device value
            // matches it only while the same language is active.
            deviceInfo = new string[,] { { "iPad/iPad mini", "1024", "768", "Apple"},
                                         { "iPad Air/iPad mini2", "2048", "1536", "Apple"},
                                         { "iPhone 4", "960",  "640", "Apple"},
                                         { "iPhone 5", "1136", "640", "Apple"},
                                         { "iPhone 6", "1334", "750", "Apple"},
                                         { "iPhone 6 Plus", "1920", "1080", "Apple"},
                                         { "Windows Tablet", "1366", "768", "Microsoft"},
                                         { "Surface Pro 2", "1920", "1080", "Microsoft"},
                                         { "Surface Pro 3", "2160", "1440", "Microsoft"},
                                         { "Android", "1280", "800", "Google"},
                                         { string.Format(LocaleManager.Instance.GetString("S0035")), "1024", "768", "Custom"}
                                       };
            // Must run before the combo box is filled and before any control text is set below,
            // since it creates those controls.
            InitializeComponent();

            // Items are added in table order, so a combo box index is also a row index into
            // deviceInfo.
            for (i = 0; i < deviceInfo.GetLength(0); i++)
            {
                this.deviceValue.Items.Add(deviceInfo[i, 0]);
            }

            // Only the part before the first dot becomes the default folio name, e.g.
            // "sales.q3.pptx" gives "sales".
            string[] splitName = ppt.Name.Split('.');

            // Each Folio entry in this list pairs a FolioName, a presentation's full path and a
            // Content path.
            if (System.IO.File.Exists(System.IO.Path.GetTempPath() + "FolioList.xml"))
            {
                XmlDocument addressBook = new XmlDocument();
                // With no resolver, the load does not fetch external resources such as DTDs.
                addressBook.XmlResolver = null;
                addressBook.Load(System.IO.Path.GetTempPath() + "FolioList.xml");
                XmlNodeList list = addressBook.SelectNodes("//Folio");

                string FolioString = null;                

                // There is no break, so when several entries name this presentation the last one
                // in the document wins.
                foreach (XmlNode link in list)
                {
                    string name = link.SelectSingleNode("FolioName").InnerText;
                    string presentationName = link.SelectSingleNode("Presentation").InnerText;

                    if (presentationName.Equals(ppt.FullName))
                    {
                        FolioString = link.SelectSingleNode("Content").InnerText;
                        FolioName = name;
                    }
                }
                if (FolioString != null)
                {
                    // The settings file is taken to sit beside the content. For example, Content
                    // "C:\out\Book.folio" with FolioName "Book" gives "C:\out\setting.xml".
                    // Replace acts on every occurrence of that text in the path.
                    SettingsXML = FolioString.Replace(FolioName + ".folio", FOLIO_SETTING);
                }
            }

            // When no entry matched, SettingsXML is still null, File.Exists returns false for
            // null, and the defaults branch runs.
            if (System.IO.File.Exists(this.SettingsXML))
            {
                XmlTextReader reader = new XmlTextReader(this.SettingsXML);
                reader.XmlResolver = null;

                // k keeps the matched device row, so the wide and narrow cases can tell whether
                // their fields should be editable. This relies on Device coming before wide and
                // narrow, the order saveFolioMakerSetting writes them.
                int k = 0;
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.LocalName)
                        {
                            case "PublicationName":
                                this.pubname.Text = reader.ReadString();
                                this.pubname.MaxLength = 60;
                                break;
                            case "FolioNumber":
                                this.folionumber.Text = reader.ReadString();
                                this.folionumber.MaxLength = 60;
                                break;
                            case "Author":
                                this.author.Text = reader.ReadString();
                                this.author.MaxLength = 60;
                                break;
                            case "Device":
                                // If the saved label matches no row, no selection is made and k
                                // stays 0.
                                string deviceType = reader.ReadString();
                                for (i = 0; i < deviceInfo.GetLength(0); i++)
                                {
                                    if (deviceType.CompareTo(deviceInfo[i, 0]) == 0)
                                    {
                                        this.deviceValue.SelectedIndex = i;
                                        k = i;
                                    }
                                }
                                break;
                            case "wide":
                                this.wideValue.Text = reader.ReadString();
                                // The text loads for any device, but the field is enabled only for
                                // the Custom row; preset sizes stay read-only.
                                if (deviceInfo[k, 3].CompareTo("Custom") == 0)
                                {
                                    this.wideValue.Enabled = true;
                                    this.wideValue.TabStop = true;
                                }
                                break;
                            case "narrow":
                                this.narrowValue.Text = reader.ReadString();
                                if (deviceInfo[k, 3].CompareTo("Custom") == 0)
                                {
                                    this.narrowValue.Enabled = true;
                                    this.narrowValue.TabStop = true;
                                }
                                break;
                            // setBind and setFormat change the check boxes only for "right" and
                            // "Disable"; any other value leaves the designer defaults, unchecked
                            // and checked.
                            case "Binding":
                                setBind(reader.ReadString());
                                break;
                            case "Format":
                                setFormat(reader.ReadString());
                                break;
                            case "FolioName":
                                this.folioname.Text = reader.ReadString();
                                this.folioname.MaxLength = 60;
                                break;
                            // Any other element, including TargetViewer, is skipped.
                            default:
                                break;
                        }
                    }
                }
                reader.Close();
                // A settings file without a FolioName element, or with an empty one, falls back to
                // the presentation name.
                if(this.folioname.Text == "")
                    this.folioname.Text = splitName[0];
            }
            else
            {
                // The same localized text fills publication name, folio number and author.
                String str = LocaleManager.Instance.GetString("S0045");
                int j = 0;
                this.folioname.Text = splitName[0];
                this.folioname.MaxLength = 60;
                this.pubname.Text = str;
                this.pubname.MaxLength = 60;
                this.folionumber.Text = str;
                this.folionumber.MaxLength = 60;
                this.author.Text = str;
                this.author.MaxLength = 60;
                // Setting SelectedIndex here does not run deviceTypeChanged, because that handler
                // is attached only at the end of the constructor. The sizes are therefore copied
                // from row 0 by hand.
                this.deviceValue.SelectedIndex = j;
                this.wideValue.Text = deviceInfo[j, 1];
                this.narrowValue.Text = deviceInfo[j, 2];

                // With the current table, row 0 is not Custom, so both size fields stay disabled.
                if (deviceInfo[this.deviceValue.SelectedIndex, 3].CompareTo("Custom") == 0)
                {
                    this.wideValue.Enabled = true;
                    this.wideValue.TabStop = true;
                    this.narrowValue.Enabled = true;
                    this.narrowValue.TabStop = true;
                }
            }

            // Handlers are attached after the controls are filled. Otherwise loading values would
            // run validation, and a device selection would overwrite loaded sizes with preset
            // ones.
            this.deviceValue.SelectedIndexChanged += new EventHandler(this.deviceTypeChanged);
            this.wideValue.Leave += new EventHandler(this.wideValue_Leave);
            this.narrowValue.Leave += new EventHandler(this.narrowValue_Leave);
            this.folioname.Leave += new EventHandler(this.folioname_Leave);
            this.author.Leave += new EventHandler(this.author_Leave);
            this.pubname.Leave += new EventHandler(this.pubname_Leave);
            this.folionumber.Leave += new EventHandler(this.folionumber_Leave);
            // Enter presses okButton and runs its checks; Esc presses cancelButton, whose
            // designer-set DialogResult of Cancel closes the dialog.
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
        }

        /// <summary>
        /// Enables the two size fields only for the Custom row and refills both from the chosen
        /// row. Switching to a preset discards typed sizes, and choosing Custom resets them to its
        /// starting 1024 and 768.
        /// </summary>
        private void deviceTypeChanged(object sender, EventArgs e)
        {
            String deviceType = deviceValue.SelectedItem.ToString();
            
            if (deviceInfo[deviceValue.SelectedIndex, 3].CompareTo("Custom") == 0)
            {
                wideValue.Enabled = true;
                wideValue.TabStop = true;
                narrowValue.Enabled = true;
                narrowValue.TabStop = true;
            }
            else
            {
                wideValue.Enabled = false;
                wideValue.TabStop = false;
                narrowValue.Enabled = false;
                narrowValue.TabStop = false;
            }
            // Finds the row by label; the table's labels are distinct, so this is the same row as
            // SelectedIndex.
            for (int i = 0; i < deviceInfo.GetLength(0); i++)
            {
                if (deviceType.CompareTo(deviceInfo[i, 0]) == 0)
                {
                    wideValue.Text = deviceInfo[i, 1];
                    narrowValue.Text = deviceInfo[i, 2];
                }
            }
        }

        /// <summary>
        /// Copies every control into the My* properties first, so they hold the entered values even
        /// when a check below stops the click. Checks run in a fixed order. The first failure shows
        /// its message, focuses that field and returns, leaving the dialog open. Only when all pass
        /// is DialogResult set to OK, which closes the modal form.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // SettingDialogに記載された情報を取得
            this.MyFolioName = this.folioname.Text;
            this.MyPublicationName = this.pubname.Text;
            this.MyFolioNumber = this.folionumber.Text;
            this.MyDocAuthor = this.author.Text;
            this.MyDeviceType = this.deviceValue.SelectedItem.ToString();
            this.MyWide = this.wideValue.Text;
            this.MyNarrow = this.narrowValue.Text;
            // Vendor key of the selected row, e.g. "Custom" for the last row.
            this.MyVendorName = deviceInfo[this.deviceValue.SelectedIndex, 3];

            // Always landscape; no control sets the orientation.
            this.MyOrientation = "landscape";
            if (bind.Checked == true)
            {
                this.MyBinding = "right";
            }
            else
            {
                this.MyBinding = "left";
            }
            if (active.Checked == true)
            {
                this.MyInteractive = "Enable";
            }
            else
            {
                this.MyInteractive = "Disable";
            }

            //入力検証
            if (String.IsNullOrEmpty(wideValue.Text))
            {
                // Empty sizes are caught here, before the digit loop, because an empty string
                // passes that loop and would then reach Int32.Parse.
                MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0003")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                wideValue.Focus();
                return;
            }

            if (String.IsNullOrEmpty(narrowValue.Text))
            {
                MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0004")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                narrowValue.Focus();
                return;
            }

            char a;
            string sWide = wideValue.Text;

            // Only the digits 0 to 9 pass, the ones Int32.Parse takes, so signs, spaces,
            // separators and full-width digits are rejected before it. MaxLength of 4 limits
            // typed values to at most 9999.
            for (int i = 0; i < sWide.Length; i++)
            {
                a = sWide[i];
                if (a < '0' || a > '9')
                {
                    MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0003")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    wideValue.Focus();
                    wideValue.SelectAll();
                    return;
                }
            }

            string sNarrow = narrowValue.Text;

            for (int i = 0; i < sNarrow.Length; i++)
            {
                a = sNarrow[i];
                if (a < '0' || a > '9')
                {
                    MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0004")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    narrowValue.Focus();
                    narrowValue.SelectAll();
                    return;
                }
            }

            // Both bounds are inclusive: a wide size of 240 or 3840 passes, 239 or 3841 fails.
            if (Int32.Parse(wideValue.Text) < 240 || Int32.Parse(wideValue.Text) > 3840)
            {
                MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0003")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                wideValue.Focus();
                wideValue.SelectAll();
                return;
            }

            // Narrow range is 240 to 2400 inclusive.
            if (Int32.Parse(narrowValue.Text) < 240 || Int32.Parse(narrowValue.Text) > 2400)
            {
                MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0004")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                narrowValue.Focus();
                narrowValue.SelectAll();
                return;
            }

            // Narrow may equal wide but not exceed it. For example, wide 800 with narrow 1200
            // fails with M0009, and focus goes to the wide field.
            if (Int32.Parse(narrowValue.Text) > Int32.Parse(wideValue.Text))
            {
                MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0009")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                wideValue.Focus();
                wideValue.SelectAll();
                return;
            }

            // Each text field must be non-empty and free of every character
            // Path.GetInvalidFileNameChars reports. This is the same test the Leave handlers
            // apply.
            if (String.IsNullOrEmpty(folioname.Text) || folioname.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0005")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                folioname.Focus();
                return;
            }

            if (String.IsNullOrEmpty(author.Text) || author.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0006")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                author.Focus();
                return;
            }

            if (String.IsNullOrEmpty(pubname.Text) || pubname.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0007")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                pubname.Focus();
                return;
            }

            if (String.IsNullOrEmpty(folionumber.Text) || folionumber.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0008")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                folionumber.Focus();
                return;
            }

            // Setting DialogResult on a modal form closes it and returns OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Does nothing itself; the dialog closes through the DialogResult of Cancel set on this
        /// button in the designer.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            return;
        }

        //指定したディレクトリ以下のファイルを再帰的に削除する
        private void removeFilesInDirectory(DirectoryInfo dx)
        {
            //DirectoryInfoがあるディレクトリの属性を確認
            if ((dx.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                //読み取り専用属性を解除
                dx.Attributes = FileAttributes.Normal;
            }

            //Directoryの子要素をすべて取得し、ファイルの属性をチェックする
            foreach (FileInfo fi in dx.GetFiles())
            {
                //ファイルが書き込み禁止、読み取り専用などになっていないかチェック
                if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    //すべての属性を削除
                    fi.Attributes = FileAttributes.Normal;
                }
                //ファイルを削除
                fi.Delete();
            }

            //サブディレクトリも同じように削除する
            foreach (DirectoryInfo d in dx.GetDirectories())
            {
                // Recurses into every subdirectory, clearing read-only flags and deleting files at
                // each level. The directories themselves are left for the caller to remove.
                removeFilesInDirectory(d);
            }
        }

        /// <summary>
        /// Writes the My* properties to setting.xml and returns its full path. If
        /// prevContentPathName names an existing file, that file's directory is emptied and reused;
        /// otherwise a new directory is made in the temp folder. The properties are filled only by
        /// okButton_Click, so this belongs after the dialog returned OK.
        /// </summary>
        public string saveFolioMakerSetting(string prevContentPathName)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;                 //改行
            settings.IndentChars = ("    ");        // インデントの設定
            settings.Encoding = Encoding.UTF8;

            if (File.Exists(prevContentPathName))
            {
                folioConfigDirPath = System.IO.Path.GetDirectoryName(prevContentPathName);

                DirectoryInfo di = new DirectoryInfo(folioConfigDirPath);

                // This deletes the previous content file along with everything else in its
                // directory, including any old setting.xml.
                removeFilesInDirectory(di);

                //ディレクトリ以下のすべてのディレクトリを削除
                foreach (DirectoryInfo dy in di.GetDirectories())
                {
                    // The files are already gone, so this recursive delete only removes the
                    // emptied subdirectory trees; the top directory stays for reuse.
                    dy.Delete(true);
                }
            }
            else
            {
                // GetTempFileName creates a zero-byte file with a unique name. Dropping its
                // extension gives a directory name beside it, e.g. "...\Temp\tmp3F.tmp" becomes
                // "...\Temp\tmp3F".
                tempFileName = Path.GetTempFileName();
                String shortPathname = Path.GetFileNameWithoutExtension(tempFileName);
                String dirname = Path.GetDirectoryName(tempFileName);

                folioConfigDirPath = dirname + SEPARATOR + shortPathname;
            }

            // A reused directory already exists; a new one is created here.
            if (!Directory.Exists(folioConfigDirPath))
            {
                Directory.CreateDirectory(folioConfigDirPath);
            }
            SettingsXML = folioConfigDirPath + SEPARATOR + FOLIO_SETTING;

            // XmlWriter.Create overwrites any existing file at this path.
            XmlWriter writer = XmlWriter.Create(SettingsXML);

            // These element names match the cases the constructor reads, so a saved file can be
            // loaded back. The root FolioMaker element carries a version attribute.
            writer.WriteStartElement("FolioMaker");
            writer.WriteStartAttribute("version");
            writer.WriteValue("1.0");
            writer.WriteEndAttribute();

            writer.WriteElementString("FolioName", this.MyFolioName);
            writer.WriteElementString("PublicationName", this.MyPublicationName);
            writer.WriteElementString("FolioNumber", this.MyFolioNumber);
            writer.WriteElementString("Author", this.MyDocAuthor);
            writer.WriteElementString("Device", this.MyDeviceType);
            writer.WriteElementString("wide", this.MyWide);
            writer.WriteElementString("narrow", this.MyNarrow);

            writer.WriteElementString("Binding", this.MyBinding);
            writer.WriteElementString("Format", this.MyInteractive);
            writer.WriteElementString("TargetViewer", this.MyTargetViewer);
            writer.WriteEndElement();
            writer.Close();

            // Removes the zero-byte file that supplied the new directory name; the directory
            // itself stays.
            if (File.Exists(tempFileName))
            {
                File.Delete(tempFileName);
            }
            return SettingsXML;
        }

        /// <summary>
        /// Only "right" checks bind; "left" or any other value leaves its current state, unchecked
        /// by default.
        /// </summary>
        private void setBind(String myBind)
        {
            if ("right".Equals(myBind))
            {
                bind.Checked = true;
            }
        }

        /// <summary>
        /// Only "Disable" unchecks active; "Enable" or any other value leaves it checked as the
        /// designer sets it.
        /// </summary>
        private void setFormat(String myFormat)
        {
            if ("Disable".Equals(myFormat))
            {
                active.Checked = false;
            }
        }

        /// <summary>
        /// Runs when focus leaves the wide field, which can happen only while the field is enabled,
        /// i.e. for the Custom row. It repeats okButton_Click's checks for this field, except the
        /// narrow-versus-wide comparison. On failure it sends focus back, so the user stays in the
        /// field.
        /// </summary>
        private void wideValue_Leave(object sender, EventArgs e)
        {
            //入力検証
            if (String.IsNullOrEmpty(wideValue.Text))
            {
                MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0003")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                wideValue.Focus();
                return;
            }
            else
            {
                char a;
                string sWide = wideValue.Text;

                for (int i = 0; i < sWide.Length; i++)
                {
                    a = sWide[i];
                    if (a < '0' || a > '9')
                    {
                        MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0003")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        wideValue.Focus();
                        wideValue.SelectAll();
                        return;
                    }
                }

                // E.g. 239 and 3841 are rejected, while 240 and 3840 are accepted.
                if (Int32.Parse(wideValue.Text) < 240 || Int32.Parse(wideValue.Text) > 3840)
                {
                    MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0003")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    wideValue.Focus();
                    wideValue.SelectAll();
                    return;
                }
            }

        }

        /// <summary>
        /// Mirror of wideValue_Leave for the narrow field, with range 240 to 2400 and message
        /// M0004; it also omits the comparison with the wide size.
        /// </summary>
        private void narrowValue_Leave(object sender, EventArgs e)
        {
            //入力検証
            if (String.IsNullOrEmpty(narrowValue.Text))
            {
                MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0004")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                narrowValue.Focus();
                return;
            }
            else
            {
                char a;
                string sNarrow = narrowValue.Text;

                for (int i = 0; i < sNarrow.Length; i++)
                {
                    a = sNarrow[i];
                    if (a < '0' || a > '9')
                    {
                        MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0004")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        narrowValue.Focus();
                        narrowValue.SelectAll();
                        return;
                    }
                }

                if (Int32.Parse(narrowValue.Text) < 240 || Int32.Parse(narrowValue.Text) > 2400)
                {
                    MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0004")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    narrowValue.Focus();
                    narrowValue.SelectAll();
                    return;
                }
            }

        }

        /// <summary>
        /// Rejects an empty name, or one holding a character invalid in file names, and returns
        /// focus to the field. The three handlers below work the same way for their own field and
        /// message.
        /// </summary>
        private void folioname_Leave(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(folioname.Text) || folioname.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0005")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                folioname.Focus();
                return;
            }
        }

        /// <summary>
        /// Same check as folioname_Leave for the author field, with message M0006.
        /// </summary>
        private void author_Leave(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(author.Text) || author.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0006")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                author.Focus();
                return;
            }
        }

        /// <summary>
        /// Same check for the publication name, with message M0007.
        /// </summary>
        private void pubname_Leave(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(pubname.Text) || pubname.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0007")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                pubname.Focus();
                return;
            }
        }

        /// <summary>
        /// Same check for the folio number, with message M0008; digits are not required, only valid
        /// file-name characters.
        /// </summary>
        private void folionumber_Leave(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(folionumber.Text) || folionumber.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(string.Format(SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("M0008")), SOLROTIA_Export_for_PowerPoint.LocaleManager.Instance.GetString("MSGTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                folionumber.Focus();
                return;
            }
        }
    }
}

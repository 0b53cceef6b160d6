using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace SOLROTIA_Export_for_PowerPoint
{
    /// <summary>
    /// The add-in's start: the host creates it with its application and calls ExportFolio from the
    /// export command.
    /// </summary>
    public class ThisAddIn
    {
        private const string CREATE_FOLIO = "createFolio.exe";

        private PowerPoint.Application application;

        public ThisAddIn(PowerPoint.Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// Shows the export dialog for the active presentation, runs createFolio with its values
        /// and records the folio that it made in the folio list.
        /// </summary>
        public void ExportFolio()
        {
            PowerPoint.Presentation ppt = application.ActivePresentation;

            FolioListXML folioList = new FolioListXML();
            string prevContent = null;
            string folioId = "";
            if (folioList.CheckFolioConverted(ppt.FullName))
            {
                prevContent = folioList.content;
                folioId = folioList.isID ?? "";
            }

            FolioExport dialog = new FolioExport(ppt);
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // The folder of setting.xml is the work folder; createFolio takes it with ".tmp".
            string workFolder = Path.GetDirectoryName(Path.GetFullPath(dialog.saveFolioMakerSetting(prevContent)));
            string[] args = { workFolder + ".tmp", dialog.MyFolioName, dialog.MyPublicationName, dialog.MyFolioNumber,
                              dialog.MyDocAuthor, dialog.MyWide, dialog.MyNarrow, dialog.MyOrientation, dialog.MyBinding,
                              dialog.MyInteractive, dialog.MyTargetViewer, dialog.MyVendorName };
            ProcessStartInfo start = new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(new Uri(typeof(ThisAddIn).Assembly.CodeBase).LocalPath), CREATE_FOLIO),
                "\"" + string.Join("\" \"", args) + "\"");
            start.UseShellExecute = false;
            int exitCode;
            using (Process createFolio = Process.Start(start))
            {
                createFolio.WaitForExit();
                exitCode = createFolio.ExitCode;
            }

            string folio = Path.Combine(workFolder, dialog.MyFolioName + ".folio");
            if (exitCode == 0 && File.Exists(folio))
            {
                folioList.createFolioListXml(dialog.MyFolioName, ppt.FullName, folio, folioId);
            }
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace FolioMaker.Tests
{
    /// <summary>
    /// Runs createFolio.exe as its user does, on a deck that the test writes, with its own TMPDIR.
    /// </summary>
    class CreateFolioRun
    {
        public string Folder;
        public string Work;
        public string Output;
        public int ExitCode;

        public CreateFolioRun(string deck, params string[] tail)
        {
            Folder = Path.Combine(Path.GetTempPath(), "createFolio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Folder, "tmp"));
            File.WriteAllText(Path.Combine(Folder, "deck.xml"), deck);
            Work = Path.Combine(Folder, "work");
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "createFolio.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + Work + ".tmp\" Sample Publication 7 Author " + string.Join(" ", tail))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["TMPDIR"] = Path.Combine(Folder, "tmp");
            start.EnvironmentVariables["POWERPOINT_PRESENTATION"] = Path.Combine(Folder, "deck.xml");
            using (Process p = Process.Start(start))
            {
                var error = p.StandardError.ReadToEndAsync();
                Output = p.StandardOutput.ReadToEnd() + error.Result;
                p.WaitForExit();
                ExitCode = p.ExitCode;
            }
        }

        public string Log { get { return File.ReadAllText(Path.Combine(Work, "createFolio.log")); } }

        /// <summary>
        /// A file of the issue folder, named relative to it.
        /// </summary>
        public string Issue(string name)
        {
            return Path.Combine(Work, "work", name);
        }

        /// <summary>
        /// The values that xpath selects in the issue's Folio.xml (article null) or an article's.
        /// </summary>
        public string[] Values(string article, string xpath, string file = "Folio.xml")
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Issue(article == null ? file : article + "/" + file));
            XmlNodeList nodes = doc.SelectNodes(xpath);
            string[] values = new string[nodes.Count];
            for (int i = 0; i < nodes.Count; i++)
            {
                values[i] = nodes[i].Value ?? nodes[i].InnerText;
            }
            return values;
        }

        /// <summary>
        /// Asserts the run ended as a good one does.
        /// </summary>
        public CreateFolioRun Completed()
        {
            Xunit.Assert.True(ExitCode == 0, Output);
            Xunit.Assert.Contains("Conversion has been completed.", Output);
            Xunit.Assert.DoesNotContain("Exception", Log);
            return this;
        }
    }
}

// The host's part, which PowerPoint plays for the add-in: open the deck in the PowerPoint stand-in,
// create the add-in and run its export command.
using Microsoft.Office.Interop.PowerPoint;
using SOLROTIA_Export_for_PowerPoint;

namespace PowerPointHost
{
    static class PowerPointHost
    {
        static void Main(string[] args)
        {
            Application app = new Application();
            app.Presentations.Open(args[0]);
            new ThisAddIn(app).ExportFolio();
        }
    }
}

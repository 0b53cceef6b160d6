/*
 * Plain data classes that carry the fields of service requests and replies for the PowerPoint
 * export add-in: sessions, articles, folios, preview images, client log events and user
 * credentials. They hold only public auto-properties, and the only behaviour is in two
 * constructors: Folio fills in default settings, and LogClientEvent starts most of its fields as
 * empty strings. The reply classes nest other classes here, so one reply can carry several folios
 * or articles.
 */
using System;
using System.Windows.Forms;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using System.Security.Cryptography; 
using System.Security.Cryptography.X509Certificates;
using System.Timers;


namespace SOLROTIA_Export_for_PowerPoint
{
    /// <summary>
    /// Reply to opening a session, with the server names to use next and the rules for
    /// verification; verificationGraceDays is a plain count with no range enforced here.
    /// </summary>
    public class SessionResponse
    {
        public string ticket { get; set; }
        public string status { get; set; }
        public string server { get; set; }
        public string downloadServer { get; set; }
        public bool verificationRequired { get; set; }
        public int verificationGraceDays { get; set; }
    }

    public class CommonResponse
    {
        public string status { get; set; }
    }

    public class ArticleInfo
    {
        public string id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
    }

    public class ArticleInfoResponse
    {
        public string status { get; set; }
        public ArticleInfo articleInfo { get; set; }
    }

    public class FolioResponse
    {
        public string status { get; set; }
        public string folioID { get; set; }
    }

    /// <summary>
    /// Pairs an account ID with the string returned for distributing to a server.
    /// </summary>
    public class DistibuteServerResponse
    {
        public string ticket { get; set; }
        public string accountID { get; set; }
    }

    public class UserInfo
    {
        public string email { get; set; }
        public string password { get; set; }
    }

    /// <summary>
    /// Settings for a new folio; the constructor gives every property a value, so a default-built
    /// instance needs no further setup before use.
    /// </summary>
    public class Folio
    {
        public Folio()
        {
            folioName = "Folio Maker Plugin";
            magazineTitle = @"Create Folio test title";
            // Local time formatted from year down to second gives a 14-digit string, so two folios
            // built within the same second get the same number.
            folioNumber = string.Format("{0:yyyyMMddHHmmss}", DateTime.Now);
            // Default page size is 1024 by 768, landscape.
            resolutionWidth = 1024;
            resolutionHeight = 768;
            folioIntent = "Both";
            folioDescription = "demo folio created using the Folio Producer APIs";
            bindingRight = false;
            targetViewer = "27.0.0";
        }

        public string folioName { get; set; }
        public string magazineTitle { get; set; }
        public string folioNumber { get; set; }
        public int resolutionWidth { get; set; }
        public int resolutionHeight { get; set; }
        public string folioIntent { get; set; }
        public string folioDescription { get; set; }
        public bool bindingRight { get; set; }
        public string targetViewer { get; set; }
    }

    /// <summary>
    /// Folio as returned with its assigned ID; unlike Folio it adds folioID and publicationDate and
    /// has no bindingRight.
    /// </summary>
    public class FolioWithID
    {
        public string folioID { get; set; }
        public string folioName { get; set; }
        public string magazineTitle { get; set; }
        public string folioNumber { get; set; }
        public string publicationDate { get; set; }
        public int resolutionWidth { get; set; }
        public int resolutionHeight { get; set; }
        public string targetViewer { get; set; }
        public string folioIntent { get; set; }
        public string folioDescription { get; set; }
    }

    /// <summary>
    /// Reply that lists many folios, while JsonFolioInfo below carries only one.
    /// </summary>
    public class JsonFolioInfos
    {
        public string status { get; set; }
        public FolioWithID[] folios { get; set; }
    }

    public class JsonFolioInfo
    {
        public string status { get; set; }
        public FolioWithID folio { get; set; }
    }

    public class JsonArticlesInfo
    {
        public string status { get; set; }
        public ArticleInfo[] articles { get; set; }
    }

    /// <summary>
    /// Every field, dimension included, is kept as a string, with no numeric parsing here.
    /// </summary>
    public class PreviewImage
    {
        public string status { get; set; }
        public string userID { get; set; }
        public string assetID { get; set; }
        public string objectID { get; set; }
        public string workflow { get; set; }
        public string dimension { get; set; }
    }

    public class LogClientEvent
    {
        public string sessionId { get; set; }
        public string timestamp { get; set; }
        public string clientVersion { get; set; }
        public string clientId { get; set; }
        public string clientOs { get; set; }
        public string clientIp { get; set; }
        public string accountId { get; set; }
        public string appVersion { get; set; }
        public string appId { get; set; }
        public string code { get; set; }
        public string data { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Empties every string field except clientId, which is not set here and stays null until
        /// assigned.
        /// </summary>
        public LogClientEvent()
        {
            sessionId = "";
            timestamp = "";
            clientVersion = "";
            clientOs = "";
            clientIp = "";
            accountId = "";
            appVersion = "";
            appId = "";
            code = "";
            data = "";
            description = "";
        }
    }
}

/*
 * Runs createFolio.exe through CreateFolioRun on decks built here as XML strings, then checks what
 * the run produced: the issue's Folio.xml, the article folders with their PDFs, images and
 * overlays, the per-slide logs and the zipped .folio package. Every run passes five arguments of
 * its own after the five that CreateFolioRun supplies: device width, device height, orientation,
 * binding and Enable or Disable. Some runs add more arguments after these. Slide and Deck build
 * the input, and Sections and Links are reused across several tests.
 */
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace FolioMaker.Tests
{
    public class CreateFolioTests
    {
        /// <summary>
        /// A title box 648 by 80 points at 36,20, which fits inside the default 720 by 540 slide.
        /// {0} is replaced with the title text.
        /// </summary>
        private const string Title = "<shape id=\"2\" name=\"Title 1\" type=\"title\" left=\"36\" top=\"20\" width=\"648\" height=\"80\" text=\"{0}\"/>";

        /// <summary>
        /// The hidden attribute is written only for a hidden slide.
        /// </summary>
        private static string Slide(string title, string more = "", bool hidden = false)
        {
            return "<slide" + (hidden ? " hidden=\"true\"" : "") + ">" + string.Format(Title, title) + more + "</slide>";
        }

        /// <summary>
        /// The defaults, 720 by 540 points, are a 4:3 slide.
        /// </summary>
        private static string Deck(string body, int width = 720, int height = 540)
        {
            return "<presentation width=\"" + width + "\" height=\"" + height + "\">" + body + "</presentation>";
        }

        /// <summary>
        /// Four slides numbered across both sections: "One" holds slide 1, "Two" holds slides 2 to
        /// 4, and slide 3 is hidden.
        /// </summary>
        private static readonly string Sections = Deck(
            "<section name=\"One\">" + Slide("First") + "</section>" +
            "<section name=\"Two\">" + Slide("Second") + Slide("Hidden", "", true) + Slide("Fourth") + "</section>");

        /// <summary>
        /// Three slides. The first carries a URL run, a next-slide run, a subaddress on a
        /// rectangle, a linked table cell and a group with a last-slide action. The second links to
        /// the previous slide and the third to the first.
        /// </summary>
        private static readonly string Links = Deck(
            Slide("Links",
                "<shape id=\"3\" name=\"Body\" type=\"text\" left=\"36\" top=\"120\" width=\"648\" height=\"100\">" +
                "<run text=\"Read \"/><run text=\"more\" address=\"http://example.com/\"/><run text=\"Next\" action=\"nextslide\"/></shape>" +
                "<shape id=\"4\" name=\"Go\" type=\"rectangle\" left=\"36\" top=\"440\" width=\"120\" height=\"60\" subaddress=\"258,3,Slide 3\"/>" +
                "<shape id=\"7\" name=\"Table 1\" type=\"table\" left=\"36\" top=\"300\" width=\"300\" height=\"80\">" +
                "<row><cell text=\"a\" address=\"http://example.com/a\"/><cell text=\"b\"/></row></shape>" +
                "<shape id=\"8\" name=\"Group 1\" type=\"group\" left=\"400\" top=\"300\" width=\"100\" height=\"100\">" +
                "<shape id=\"9\" name=\"Inner\" type=\"rectangle\" left=\"400\" top=\"300\" width=\"50\" height=\"50\" action=\"lastslide\"/></shape>") +
            Slide("Middle", "<shape id=\"3\" name=\"Back\" type=\"rectangle\" left=\"36\" top=\"440\" width=\"120\" height=\"60\" action=\"previousslide\"/>") +
            Slide("End", "<shape id=\"3\" name=\"Home\" type=\"rectangle\" left=\"36\" top=\"440\" width=\"120\" height=\"60\" action=\"firstslide\"/>"));

        [Fact]
        public void PdfFolioHasAnArticleForEachSectionWithoutHiddenSlides()
        {
            // Five more arguments make ten in all.
            CreateFolioRun run = new CreateFolioRun(Sections, "1024 768 landscape left Enable").Completed();

            // Each section is one article, named after its number.
            Assert.Equal(new[] { "slide0001", "slide0002" }, run.Values(null, "//contentStack/@id"));
            // The section's PDF holds its hidden slide too; the pages skip it.
            Assert.Equal(new[] { "StackResources/content_0002.pdf#1", "StackResources/content_0002.pdf#3" },
                run.Values("slide0002", "//asset/assetRendition[@role='content']/@source"));
            Assert.StartsWith("%PDF", File.ReadAllText(run.Issue("slide0001/StackResources/content_0001.pdf")));
            foreach (string name in new[] { "thumb_1.jpg", "scrub_1.jpg", "toc_1.jpg" })
            {
                Assert.True(File.Exists(run.Issue("slide0001/StackResources/" + name)), name);
            }
            // The hidden slide gets no thumbnail.
            Assert.False(File.Exists(run.Issue("slide0002/StackResources/thumb_3.jpg")));
            Assert.Contains("StackResources/toc_1.jpg", run.Values("slide0001", "//file/@path", "META-INF/pkgproperties.xml"));
            Assert.True(File.Exists(Path.Combine(run.Work, "coverL.jpg")) && File.Exists(Path.Combine(run.Work, "coverP.jpg")));
            // One log per visible slide; the hidden slide 3 has none.
            Assert.Equal(new[] { "slide0001.log", "slide0002.log", "slide0004.log" },
                Directory.GetFiles(run.Work, "slide*.log").Select(Path.GetFileName).OrderBy(n => n).ToArray());
            Assert.True(File.Exists(Path.Combine(run.Work, "miniFolios", "slide0002.folio")));
            // The package must begin with a "mimetype" entry that is stored uncompressed.
            using (ZipFile zip = new ZipFile(Path.Combine(run.Work, "Sample.folio")))
            {
                Assert.Equal("mimetype", zip[0].Name);
                Assert.Equal(CompressionMethod.Stored, zip[0].CompressionMethod);
                Assert.NotNull(zip.GetEntry("slide0002/StackResources/content_0002.pdf"));
            }
        }

        [Fact]
        public void EmptySectionMakesNoArticleButKeepsTheNumbers()
        {
            CreateFolioRun run = new CreateFolioRun(Deck("<section name=\"A\">" + Slide("A") + "</section><section name=\"Empty\"></section>" +
                "<section name=\"Untitled Section\">" + Slide("From the title") + "</section>"), "1024 768 landscape left Enable").Completed();

            // The empty section makes no article, yet the third section's article is slide0003,
            // not slide0002.
            Assert.Equal(new[] { "slide0001", "slide0003" }, run.Values(null, "//contentStack/@id"));
            // A section named "Untitled Section" takes its title from its slide's title instead.
            Assert.Equal(new[] { "From the title" }, run.Values("slide0003", "//region/metadata/title"));
        }

        [Fact]
        public void DeckWithoutSectionsIsOneArticle()
        {
            CreateFolioRun run = new CreateFolioRun(Links, "1024 768 landscape left Enable").Completed();

            Assert.Equal(new[] { "slide0001" }, run.Values(null, "//contentStack/@id"));
            // The three slides are stacked in one region, 3 × 768 = 2304 high.
            Assert.Equal(new[] { (768 * 3).ToString() }, run.Values("slide0001", "//region//rectangle/@height"));
        }

        [Fact]
        public void LinksBecomeOverlaysWithTheirTargets()
        {
            CreateFolioRun run = new CreateFolioRun(Links, "1024 768 landscape left Enable").Completed();

            // Slide 2 is #1 and slide 3 is #2, so the "next" jump from slide 1 and both the
            // subaddress and the last-slide jump point to those. The jumps to the first slide name
            // the article alone.
            string[] urls = run.Values("slide0001", "//overlay[@type='hyperlink']/data/url");
            Assert.Equal(new[]
            {
                "http://example.com/", "navto://slide0001#1", "http://example.com/a",
                "navto://slide0001#2", "navto://slide0001#2",
                "navto://slide0001", "navto://slide0001",
            }, urls);
            // The cell's box is its place in the table, scaled to the device; the second slide's
            // link lies one device height lower.
            Assert.Equal(new[] { "51", "426", "213", "113" }, run.Values("slide0001", "//overlay[data/url='http://example.com/a']//rectangle/@*"));
            // The scale is 1024/720 ≈ 1.422, with fractions dropped. For the cell, which is half
            // of the 300-point table, that gives x 36 → 51, y 300 → 426, width 150 → 213 and
            // height 80 → 113. Back's top of 440 gives 625, plus 768 because it is on the second
            // page.
            Assert.Equal(new[] { "51", (768 + 625).ToString() }, run.Values("slide0001", "//overlay[@id='Back']//rectangle/@x|//overlay[@id='Back']//rectangle/@y"));
        }

        [Fact]
        public void RasterFolioHasAnArticleForEachVisibleSlide()
        {
            // Adds a first-slide link to slide 4. The three extra arguments switch to one raster
            // article per slide.
            CreateFolioRun run = new CreateFolioRun(Sections.Replace(string.Format(Title, "Fourth"),
                string.Format(Title, "Fourth") + "<shape id=\"3\" name=\"Up\" type=\"rectangle\" left=\"0\" top=\"0\" width=\"9\" height=\"9\" action=\"firstslide\"/>"),
                "1024 768 landscape left Enable 27 Vendor Raster").Completed();

            Assert.Equal(new[] { "slide0001", "slide0002", "slide0004" }, run.Values(null, "//contentStack/@id"));
            // The hidden slide is still logged, but it gets no folder.
            Assert.True(File.Exists(Path.Combine(run.Work, "slide0003.log")));
            Assert.False(Directory.Exists(run.Issue("slide0003")));
            using (System.Drawing.Image page = System.Drawing.Image.FromFile(run.Issue("slide0004/slide0004.png")))
            {
                Assert.Equal(new System.Drawing.Size(1024, 768), page.Size);
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Png, page.RawFormat);
            }
            // FF D8 is the start marker of a JPEG file.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(run.Issue("slide0004/StackResources/thumb.jpg")).Take(2).ToArray());
            // Each slide is its own article, so a jump names the article.
            Assert.Equal(new[] { "navto://slide0001" }, run.Values("slide0004", "//overlay[@type='hyperlink']/data/url"));
        }

        [Fact]
        public void DeviceSizeIsFittedToTheSlideShapeUnlessLetterBoxed()
        {
            // 960 by 540 points is 16:9.
            string wide = Deck(Slide("Wide"), 960, 540);

            CreateFolioRun fitted = new CreateFolioRun(wide, "1024 768 landscape left Enable").Completed();
            // 1024 × 540/960 = 576, an exact fit, so no blank page is needed.
            Assert.Equal(new[] { "1024", "576" }, fitted.Values(null, "//targetDimension/@*"));
            Assert.False(File.Exists(fitted.Issue("slide0001/StackResources/blank.pdf")));

            CreateFolioRun portrait = new CreateFolioRun(Deck(Slide("Tall"), 540, 720), "1024 768 landscape left Enable").Completed();
            // A taller-than-wide slide switches the orientation to portrait, while the device size
            // stays at 1024 by 768.
            Assert.Equal(new[] { "portrait" }, portrait.Values(null, "/folio/@orientation"));
            Assert.Equal(new[] { "1024", "768" }, portrait.Values(null, "//targetDimension/@*"));
        }

        [Fact]
        public void LetterBoxRepaintsTheSectionOnDeviceSizedPages()
        {
            // Adding "27 Apple" keeps the device size and letter-boxes the slides instead of
            // fitting them.
            CreateFolioRun run = new CreateFolioRun(Deck(Slide("Wide") + Slide("Wider"), 960, 540), "1024 768 landscape left Enable 27 Apple").Completed();

            Assert.Equal(new[] { "1024", "768" }, run.Values(null, "//targetDimension/@*"));
            string pdf = File.ReadAllText(run.Issue("slide0001/StackResources/content_0001.pdf"));
            // Splitting on the MediaBox text gives one piece more than its count, so 2 means both
            // slides became 1024 by 768 pages.
            Assert.Equal(2, pdf.Split(new[] { "/MediaBox [0 0 1024 768]" }, System.StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void SlideWhoseShapeStillDiffersGoesOnABlankPage()
        {
            // 1000x333 points fit as 1024x340, whose percent (301) still differs from the slide's (300).
            CreateFolioRun run = new CreateFolioRun(Deck(Slide("Odd"), 1000, 333), "1024 768 landscape left Enable").Completed();

            Assert.True(File.Exists(run.Issue("slide0001/StackResources/blank.pdf")));
            // The content page is the blank one.
            Assert.Equal(new[] { "StackResources/blank.pdf#1" }, run.Values("slide0001", "//asset/assetRendition[@role='content']/@source"));
            // At 340 high the slide is 340 × 1000/333 ≈ 1021 wide, which leaves 3 spare pixels,
            // and the container starts 1 in.
            Assert.Equal(new[] { "1", "0", "1021", "340" }, run.Values("slide0001", "//overlay[@type='container']/landscapeBounds/rectangle/@*"));
            // The slide's own PDF page is laid over the blank page as an image.
            Assert.Equal(new[] { "StackResources/content_0001.pdf#1" }, run.Values("slide0001", "//overlay[@type='image']//overlayAsset"));
        }

        [Fact]
        public void FewerThanTenArgumentsShowTheUsage()
        {
            // Seven arguments in all, which is fewer than ten.
            CreateFolioRun run = new CreateFolioRun(Deck(Slide("Only")), "1024 768");

            Assert.Equal(1, run.ExitCode);
            Assert.Contains("Usage: createFolio", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void DisableLeavesOutEveryOverlay()
        {
            CreateFolioRun run = new CreateFolioRun(Links, "1024 768 landscape left Disable").Completed();

            // No overlay of any kind is written.
            Assert.Empty(run.Values("slide0001", "//overlay"));
            // The assets remain: three, one for each of the deck's three slides.
            Assert.Equal(3, run.Values("slide0001", "//asset").Length);
        }
    }
}

/*
 * Tests that movies, sounds and animations in a presentation deck become overlays and resources in
 * the issue that a CreateFolioRun builds. A shared temp folder of ffmpeg-made media is created
 * once, and MediaDeck splices its path into each deck through the MEDIA placeholder. Each test
 * builds a run from deck XML and an argument string, then checks copied files and XPath values in
 * the issue's slide folders.
 */
using System.IO;
using System.Linq;
using FFmpegProcess = System.Diagnostics.Process;
using Xunit;

namespace FolioMaker.Tests
{
    public class MediaTests
    {
        /// <summary>
        /// A static initializer runs once per class, so every test reads the same clip.mp4 and
        /// song.wav from this one folder.
        /// </summary>
        private static readonly string Media = MakeMedia();

        /// <summary>
        /// ffmpeg makes a two-second movie and a one-second sound once for all the tests.
        /// </summary>
        private static string MakeMedia()
        {
            // The "N" format gives a GUID of 32 hex digits without hyphens, so each test run gets
            // its own folder under the temp path.
            string folder = Path.Combine(Path.GetTempPath(), "createFolio-media-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (string arguments in new[]
            {
                "-f lavfi -i testsrc=size=160x120:rate=10 -t 2 -pix_fmt yuv420p clip.mp4",
                "-f lavfi -i sine=frequency=440:duration=1 song.wav",
            })
            {
                // UseShellExecute is false, so the ffmpeg executable is launched directly, and
                // WorkingDirectory makes the bare output names land in the new folder; -y
                // overwrites and -v error keeps only errors.
                using (FFmpegProcess p = FFmpegProcess.Start(new System.Diagnostics.ProcessStartInfo("ffmpeg", "-y -v error " + arguments)
                {
                    WorkingDirectory = folder,
                    UseShellExecute = false,
                }))
                {
                    // Waiting matters because the tests read these files right after the
                    // initializer returns.
                    p.WaitForExit();
                }
            }
            return folder;
        }

        /// <summary>
        /// Wraps the given shapes in one 720 by 540 slide after a title shape, replacing every
        /// MEDIA token with the media folder path.
        /// </summary>
        private static string MediaDeck(string shapes)
        {
            return "<presentation width=\"720\" height=\"540\"><slide>" +
                "<shape id=\"2\" name=\"Title 1\" type=\"title\" left=\"36\" top=\"20\" width=\"648\" height=\"80\" text=\"Media\"/>" +
                shapes.Replace("MEDIA", Media) + "</slide></presentation>";
        }

        /// <summary>
        /// Two slides: a title-only still, then a slide with four effects in the order click appear
        /// by word on the body, with fade on the box, after fly on the title, and with fade on the
        /// box again.
        /// </summary>
        private const string Animated = "<presentation width=\"720\" height=\"540\"><slide>" +
            "<shape id=\"2\" name=\"Title 1\" type=\"title\" left=\"36\" top=\"20\" width=\"648\" height=\"80\" text=\"Still\"/></slide><slide>" +
            "<shape id=\"2\" name=\"Title 1\" type=\"title\" left=\"36\" top=\"20\" width=\"648\" height=\"80\" text=\"Animated\"/>" +
            "<shape id=\"3\" name=\"Body\" type=\"text\" left=\"36\" top=\"120\" width=\"648\" height=\"200\" text=\"Hello animated world\"/>" +
            "<shape id=\"4\" name=\"Box\" type=\"rectangle\" left=\"36\" top=\"400\" width=\"120\" height=\"60\" text=\"Box\"/>" +
            "<effect shape=\"3\" trigger=\"click\" effect=\"appear\" duration=\"0.5\" by=\"word\"/>" +
            "<effect shape=\"4\" trigger=\"with\" effect=\"fade\" duration=\"0.5\"/>" +
            "<effect shape=\"2\" trigger=\"after\" effect=\"fly\" duration=\"0.5\"/>" +
            "<effect shape=\"4\" trigger=\"with\" effect=\"fade\" duration=\"0.5\"/></slide></presentation>";

        [Fact]
        public void MoviesBecomeVideoOverlays()
        {
            // Three movies: an embedded full-screen clip, a linked clip with a .mov name that
            // plays on entry, and a link to a file that does not exist.
            CreateFolioRun run = new CreateFolioRun(MediaDeck(
                "<shape id=\"5\" name=\"clip.mp4\" type=\"movie\" embed=\"MEDIA/clip.mp4\" fullscreen=\"true\" left=\"360\" top=\"135\" width=\"180\" height=\"135\"/>" +
                "<shape id=\"6\" name=\"linked.mov\" type=\"movie\" link=\"MEDIA/clip.mp4\" playonentry=\"true\" left=\"0\" top=\"0\" width=\"90\" height=\"90\"/>" +
                "<shape id=\"7\" name=\"gone.mp4\" type=\"movie\" link=\"MEDIA/gone.mp4\" left=\"0\" top=\"0\" width=\"90\" height=\"90\"/>"),
                "1024 768 landscape left Enable").Completed();

            byte[] clip = File.ReadAllBytes(Path.Combine(Media, "clip.mp4"));
            // The resource name is built from the shape id, and its bytes must equal the source
            // clip.
            Assert.Equal(clip, File.ReadAllBytes(run.Issue("slide0001/OverlayResources/VideoShape_5.mp4")));
            // The linked movie keeps its .mov name, with .mp4 added after it.
            Assert.Equal(clip, File.ReadAllBytes(run.Issue("slide0001/OverlayResources/VideoShape_6.mov.mp4")));
            Assert.Equal(new[] { "OverlayResources/VideoShape_5.mp4", "OverlayResources/VideoShape_6.mov.mp4" },
                run.Values("slide0001", "//overlay[@type='video']//videoUrl"));
            // The embedded movie's full-screen flag comes back from the .pptx copy.
            Assert.Equal(new[] { "false", "true" }, run.Values("slide0001", "//overlay[@type='video']//playInContext"));
            // The 720 by 540 slide is scaled to 1024 by 768, a factor of about 1.422, so 360, 135,
            // 180 and 135 become 512, 192, 256 and 192.
            Assert.Equal(new[] { "512", "192", "256", "192" }, run.Values("slide0001", "//overlay[@id='clip.mp4']//rectangle/@*"));
            // The missing link is reported in the run's output, and no resource is written for
            // shape 7.
            Assert.Contains("gone.mp4 was not found", run.Output);
            Assert.False(File.Exists(run.Issue("slide0001/OverlayResources/VideoShape_7.mp4")));
        }

        [Fact]
        public void SoundsBecomeAudioOverlays()
        {
            // The linked sound, id 8, comes first in the deck and the embedded one, id 7, second.
            CreateFolioRun run = new CreateFolioRun(MediaDeck(
                "<shape id=\"8\" name=\"song\" type=\"sound\" link=\"MEDIA/song.wav\" left=\"0\" top=\"0\" width=\"40\" height=\"40\"/>" +
                "<shape id=\"7\" name=\"song.wav\" type=\"sound\" embed=\"MEDIA/song.wav\" stopafterslides=\"2\" left=\"400\" top=\"300\" width=\"40\" height=\"40\"/>"),
                "1024 768 landscape left Enable").Completed();

            byte[] song = File.ReadAllBytes(Path.Combine(Media, "song.wav"));
            Assert.Equal(song, File.ReadAllBytes(run.Issue("slide0001/OverlayResources/AudioShape_7.wav")));
            Assert.Equal(song, File.ReadAllBytes(run.Issue("slide0001/OverlayResources/AudioShape_8.wav")));
            // Audio URLs follow the shapes' order in the deck, 8 before 7, not their ids.
            Assert.Equal(new[] { "OverlayResources/AudioShape_8.wav", "OverlayResources/AudioShape_7.wav" },
                run.Values("slide0001", "//overlay[@type='audio']//audioUrl"));
            // Both take the first sound's StopAfterSlides, which is 1 here.
            Assert.Equal(new[] { "false", "false" }, run.Values("slide0001", "//overlay[@type='audio']//continuePlayingInBackground"));
        }

        [Fact]
        public void AnimationBecomesFramesInClickGroups()
        {
            CreateFolioRun run = new CreateFolioRun(Animated, "1024 768 landscape left Enable").Completed();

            // click+with, then after+with: two groups, and folder 0 holds the still.
            string images = run.Issue("slide0001/OverlayResources/images/slide0002");
            Assert.Equal(new[] { "0", "1", "2" }, Directory.GetDirectories(images).Select(Path.GetFileName).OrderBy(n => n).ToArray());
            Assert.True(File.Exists(Path.Combine(run.Work, "video", "video2.wmv")));
            // The still first slide keeps content_0001.pdf, while the animated slide's content
            // comes from asset.pdf.
            Assert.Equal(new[] { "StackResources/content_0001.pdf#1", "StackResources/asset.pdf#1" },
                run.Values("slide0001", "//asset/assetRendition[@role='content']/@source"));
            // Checks the file begins with the PDF header.
            Assert.StartsWith("%PDF", File.ReadAllText(run.Issue("slide0001/StackResources/asset.pdf")));
            // The after group's frames join the click group's 360 overlay; the still has its own.
            string[] movies = run.Values("slide0001", "//overlay[@type='360']/@id");
            Assert.Equal(new[] { "deck_2_0_movie", "deck_2_1_movie" }, movies);
            string[] frames = run.Values("slide0001", "//overlay[@id='deck_2_1_movie']//overlayAsset");
            // The second movie overlay lists every frame in folders 1 and 2.
            Assert.Equal(Directory.GetFiles(Path.Combine(images, "1")).Length + Directory.GetFiles(Path.Combine(images, "2")).Length, frames.Length);
            Assert.Contains(frames, f => f.Contains("slide0002/2/"));
            // A single button overlay and two spot overlays, up then low, are expected for the
            // animated slide.
            Assert.Single(run.Values("slide0001", "//overlay[@type='button']"));
            Assert.Equal(new[] { "deck_2_upSpot", "deck_2_lowSpot" }, run.Values("slide0001", "//overlay[contains(@id, 'Spot')]/@id"));
        }

        [Fact]
        public void MediaPlayFirstKeepsTheLongestEffectOfTheNextStep()
        {
            // The movie is grouped, so the slide still counts as animated; its play is left out
            // of the steps.
            CreateFolioRun run = new CreateFolioRun(MediaDeck(
                "<shape id=\"3\" name=\"Body\" type=\"text\" left=\"36\" top=\"120\" width=\"648\" height=\"100\" text=\"Hello\"/>" +
                "<shape id=\"8\" name=\"Group 1\" type=\"group\" left=\"400\" top=\"300\" width=\"200\" height=\"150\">" +
                "<shape id=\"9\" name=\"clip.mp4\" type=\"movie\" embed=\"MEDIA/clip.mp4\" left=\"400\" top=\"300\" width=\"200\" height=\"150\"/></shape>" +
                "<effect shape=\"9\" effect=\"mediaplay\"/><effect shape=\"3\" effect=\"appear\"/>" +
                "<effect shape=\"2\" trigger=\"with\" effect=\"fade\" duration=\"3\"/>"),
                "1024 768 landscape left Enable").Completed();

            // The fade's 3 s and half a second of padding, rounded up to 4 s at 16 frames a second.
            Assert.Equal(65, Directory.GetFiles(run.Issue("slide0001/OverlayResources/images/slide0001/1")).Length);
        }

        [Fact]
        public void RasterAnimationStartsOnItsFirstFrame()
        {
            // The added arguments switch the run to the raster path, whose output is checked under
            // slide0002.
            CreateFolioRun run = new CreateFolioRun(Animated, "1024 768 landscape left Enable 27 Vendor Raster").Completed();

            string images = run.Issue("slide0002/OverlayResources/images");
            // Only click-group folders 1 and 2 are made; there is no folder 0 for a still.
            Assert.Equal(new[] { "1", "2" }, Directory.GetDirectories(images).Select(Path.GetFileName).OrderBy(n => n).ToArray());
            // The content rendition points straight at the first JPEG frame of group 1.
            Assert.Equal(new[] { "OverlayResources/images/1/video2_00001.jpg" }, run.Values("slide0002", "//asset/assetRendition[@role='content']/@source"));
            // No .wmv video is left in the work folder, and the still first slide gets no images
            // folder.
            Assert.False(File.Exists(Path.Combine(run.Work, "video", "video2.wmv")));
            Assert.False(Directory.Exists(run.Issue("slide0001/OverlayResources/images")));
        }
    }
}

/*
 * Tests ShinyNoirForm's painting, path and DPI helpers through NoirForm, a subclass that exposes
 * the protected members as public ones. Render paints one named state into a bitmap the size of
 * the form. Path returns one of four rounded-rectangle paths over the same fixed rectangle. Scale
 * wraps the DPI helpers. Several tests change Global.Default through its indexer before rendering,
 * and Dispose reloads the settings after each test so those changes do not leak into the next one.
 * Pixel checks sample fixed points of a 300 by 80 form.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using evvaFen.Properties;
using Xunit;

namespace evvaFen.Tests {

    /// <summary>
    /// A form derived the way a caller derives one, with the protected members handed out.
    /// </summary>
    public class NoirForm : ShinyNoirForm {

        public NoirForm(int width, int height) {
            FormBorderStyle = FormBorderStyle.None;
            Size = new Size(width, height);
        }

        /// <summary>
        /// The name is parsed into MouseState, so a misspelt name throws ArgumentException. The
        /// caller disposes the returned bitmap.
        /// </summary>
        public Bitmap Render(string state) {
            Bitmap bitmap = new Bitmap(Width, Height);
            using (Graphics g = Graphics.FromImage(bitmap)) {
                RenderBackground(g, (MouseState)Enum.Parse(typeof(MouseState), state));
            }
            return bitmap;
        }

        /// <summary>
        /// All four paths use x 10, y 20, width 100, height 50 and radius 6, so tests can check
        /// against the rectangle (10,20)-(110,70). Any other name, such as "BottomRight", yields
        /// the bottom-right path.
        /// </summary>
        public GraphicsPath Path(string name) {
            switch (name) {
                case "Round": return RoundRectPath(10, 20, 100, 50, 6);
                case "Region": return RoundRectPathRegion(10, 20, 100, 50, 6);
                case "TopLeft": return RoundRectTopLeftPath(10, 20, 100, 50, 6);
                default: return RoundRectBottomRightPath(10, 20, 100, 50, 6);
            }
        }

        public void Border(Graphics g, Pen pen) {
            DrawBorder(g, pen, 10, 20, 100, 50, 6);
        }

        public Rectangle Scale(Rectangle rect) {
            return ScaleRect(rect);
        }

        public Point Scale(Point point) {
            return ScalePoint(point);
        }
    }

    public class ShinyNoirFormTests : IDisposable {

        /// <summary>
        /// Under Mono the test host's first XOpenDisplay now and then fails; the display it opens
        /// is shared, so it is opened here, retried, before the form's static constructor runs.
        /// </summary>
        static ShinyNoirFormTests() {
            // The exception filter swallows NotSupportedException only while attempt is below 5.
            // On the fifth failure the exception escapes and the test class fails. Any other
            // exception type escapes at once.
            for (int attempt = 1; ; attempt++) {
                try {
                    Graphics.FromHwnd(IntPtr.Zero).Dispose();
                    return;
                } catch (NotSupportedException) when (attempt < 5) {
                }
            }
        }

        /// <summary>
        /// Puts back the settings a test changed through the indexer.
        /// </summary>
        public void Dispose() {
            // xUnit builds a new instance for each test and disposes it afterwards, so Reload
            // drops indexer changes before the next test.
            Global.Default.Reload();
        }

        private static int Argb(Bitmap bitmap, int x, int y) {
            return bitmap.GetPixel(x, y).ToArgb();
        }

        [Fact]
        public void RenderBackgroundPaintsGradientBorderAndRoundedRegion() {
            using (NoirForm form = new NoirForm(300, 80))
            using (Bitmap bitmap = form.Render("Normal")) {
                // Row 41 is mid-height and row 77 is near the bottom, so a redder row 41 means the
                // gradient darkens downward. Row 0 must carry the border colour, and the corner
                // (0,0) must lie outside the rounded region.
                Assert.True(bitmap.GetPixel(150, 41).R > bitmap.GetPixel(150, 77).R);
                Assert.Equal(Global.Default.BackgroundBorderColor.ToArgb(), Argb(bitmap, 150, 0));
                Assert.False(form.Region.IsVisible(0, 0));
            }
        }

        [Fact]
        public void ClickedTakesTheClickedColours() {
            // With both clicked stops set to red, the clicked gradient is flat red. Row 60 lies
            // below the top-half gloss, so the pixel there shows the pure gradient colour.
            Global.Default["BackgroundTopClickedColor"] = Color.Red;
            Global.Default["BackgroundBottomClickedColor"] = Color.Red;
            using (NoirForm form = new NoirForm(300, 80))
            using (Bitmap normal = form.Render("Normal"))
            using (Bitmap clicked = form.Render("Clicked")) {
                Assert.Equal(Color.Red.ToArgb(), Argb(clicked, 2, 60));
                Assert.NotEqual(Color.Red.ToArgb(), Argb(normal, 2, 60));
            }
        }

        [Theory]
        [InlineData("Normal", false)]
        [InlineData("Hover", true)]
        [InlineData("Clicked", true)]
        public void GlowShowsOnlyInHoverAndClicked(string state, bool glows) {
            Global.Default["BackgroundHoverColor"] = Color.Red;
            using (NoirForm form = new NoirForm(300, 80))
            using (Bitmap bitmap = form.Render(state)) {
                Color centre = bitmap.GetPixel(150, 77);
                // Glow counts only if red exceeds green by more than 100. A grey such as
                // (40,40,40) fails, while a red-tinted bottom centre passes.
                Assert.Equal(glows, centre.R > centre.G + 100);
            }
        }

        [Fact]
        public void GlossCoversTheTopHalfOnlyWhenEnabled() {
            using (NoirForm form = new NoirForm(300, 80))
            using (Bitmap glossed = form.Render("Normal")) {
                // Both bitmaps come from the same form, so they differ only in the setting. Row 10
                // in the top half is brighter with the gloss, and row 60 must match exactly.
                Global.Default["EnableHighlight"] = false;
                using (Bitmap plain = form.Render("Normal")) {
                    Assert.True(glossed.GetPixel(150, 10).R > plain.GetPixel(150, 10).R);
                    Assert.Equal(Argb(plain, 150, 60), Argb(glossed, 150, 60));
                }
            }
        }

        [Fact]
        public void RegionIsSetOnTheFirstCallOnly() {
            using (NoirForm form = new NoirForm(300, 80)) {
                form.Render("Normal").Dispose();
                // The region set by the first 300 by 80 render must survive the resize. So
                // (250,70), outside the new 200 by 50 size but inside the old one, stays visible.
                form.Size = new Size(200, 50);
                form.Render("Hover").Dispose();
                Assert.True(form.Region.IsVisible(250, 70));
            }
        }

        [Fact]
        public void PathsFollowTheRoundedRectangle() {
            using (NoirForm form = new NoirForm(300, 80)) {
                using (GraphicsPath round = form.Path("Round")) {
                    Assert.Equal(new RectangleF(10, 20, 100, 50), round.GetBounds());
                    // (11,21) sits in the corner cut away by the radius, while (60,45) is the
                    // centre. (103,20) on the top edge is a vertex of the Region path but not of
                    // the Round path.
                    Assert.False(round.IsVisible(11, 21));
                    Assert.True(round.IsVisible(60, 45));
                    Assert.DoesNotContain(new PointF(103, 20), round.PathPoints);
                }
                using (GraphicsPath region = form.Path("Region")) {
                    Assert.Contains(new PointF(103, 20), region.PathPoints);
                }
                using (GraphicsPath topLeft = form.Path("TopLeft")) {
                    // The ends lie twice the radius from the corners: 20+50-12 gives 58, and
                    // 110-12 gives 98.
                    Assert.Equal(new PointF(10, 58), topLeft.PathPoints[0]);
                    Assert.Equal(new PointF(98, 20), topLeft.PathPoints[topLeft.PointCount - 1]);
                }
                using (GraphicsPath bottomRight = form.Path("BottomRight")) {
                    Assert.Equal(new RectangleF(10, 20, 100, 50), bottomRight.GetBounds());
                    // The last point has no CloseSubpath flag, so this path stays open.
                    Assert.Equal(0, bottomRight.PathTypes[bottomRight.PointCount - 1] & (byte)PathPointType.CloseSubpath);
                }
                using (Bitmap bitmap = new Bitmap(120, 80))
                using (Graphics g = Graphics.FromImage(bitmap)) {
                    form.Border(g, Pens.Red);
                    Assert.Equal(Color.Red.ToArgb(), Argb(bitmap, 60, 20));
                    // (60,20) is the middle of the top edge, so the border covers it. The square
                    // corner (10,20) is cut away by the rounding, so the border misses it.
                    Assert.NotEqual(Color.Red.ToArgb(), Argb(bitmap, 10, 20));
                }
            }
        }

        [Fact]
        public void ScalingFollowsTheScreenDpi() {
            int dpiX, dpiY;
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero)) {
                dpiX = (int)g.DpiX;
                dpiY = (int)g.DpiY;
            }
            using (NoirForm form = new NoirForm(300, 80)) {
                // Each value is multiplied by the screen DPI over 96, using DpiX for x and width
                // and DpiY for y and height. At 144 dpi, (96,192,288,384) becomes
                // (144,288,432,576).
                Assert.Equal(new Rectangle(dpiX, 2 * dpiY, 3 * dpiX, 4 * dpiY), form.Scale(new Rectangle(96, 192, 288, 384)));
                Assert.Equal(new Point(dpiX, dpiY), form.Scale(new Point(96, 96)));
            }
        }
    }
}

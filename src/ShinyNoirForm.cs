/*
 * Base form that clips itself to a rounded rectangle and paints a layered background: a vertical
 * gradient, an optional radial glow, an optional top highlight, then a rounded border. The path
 * helpers build rounded-rectangle outlines, and RenderBackground uses two of them, one to set the
 * window Region on its first call and one to stroke the border. All colours and the highlight
 * switch come from Properties.Global.Default, and the MouseState passed in picks which layers
 * appear. The DPI helpers scale 96-dpi coordinates by a screen DPI that the static constructor
 * reads once for all instances.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace evvaFen {
    public class ShinyNoirForm : Form {

        #region InnerEnums

        /// <summary>
        /// Clicked swaps in the clicked gradient colours and also gets the hover glow, Hover gets
        /// only the glow, and Normal gets neither.
        /// </summary>
        protected enum MouseState {
            Normal,
            Hover,
            Clicked
        }
        
        protected enum OpacityState {
            FadeToNormal,
            Max,
            Normal,
            FadeOut
        }

        #endregion

        #region LocalFields

        /// <summary>
        /// Corner radius in pixels, shared by the clipping Region and the drawn border.
        /// </summary>
        private const float mainWindowRadius = 6f;
        /// <summary>
        /// Set after the first RenderBackground call, so later calls keep the Region built from the
        /// size the form had at that moment.
        /// </summary>
        private bool windowRegionSet;

        #endregion

        #region RoundRectPaths

        /// <summary>
        /// Traces clockwise from the top edge, and each corner arc sits in a 2*radius square, e.g.
        /// X=0, width=100, radius=6 gives a top line from 6 to 94 and a top-right arc box at x=88,
        /// 12 wide.
        /// </summary>
        protected GraphicsPath RoundRectPath(float X, float Y, float width, float height, float radius) {
            GraphicsPath roundedRect = new GraphicsPath();
            roundedRect.AddLine(X + radius, Y, X + width - radius, Y);
            roundedRect.AddArc(X + width - (radius * 2), Y, radius * 2, radius * 2, 270, 90);
            
            roundedRect.AddLine(X + width, Y + radius, X + width, Y + height - radius);
            roundedRect.AddArc(X + width - (radius * 2), Y + height - (radius * 2), radius * 2, radius * 2, 0, 90);
            
            roundedRect.AddLine(X + width - radius, Y + height, X + radius, Y + height);
            roundedRect.AddArc(X, Y + height - (radius * 2), radius * 2, radius * 2, 90, 90);
            
            roundedRect.AddLine(X, Y + height - radius, X, Y + radius);
            roundedRect.AddArc(X, Y, radius * 2, radius * 2, 180, 90);
            roundedRect.CloseFigure();
            return roundedRect;
        }
        
        /// <summary>
        /// Same outline as RoundRectPath, but the right and bottom arc boxes are pulled in by one
        /// pixel, so with width=100 and radius=6 the top-right box starts at x=87 rather than 88,
        /// while the straight lines still reach X+width.
        /// </summary>
        protected GraphicsPath RoundRectPathRegion(float X, float Y, float width, float height, float radius) {
            GraphicsPath roundedRect = new GraphicsPath();
            roundedRect.AddLine(X + radius, Y, X + width - radius, Y);
            roundedRect.AddArc(X + width - (radius * 2) - 1, Y, radius * 2, radius * 2, 270, 90);
            
            roundedRect.AddLine(X + width, Y + radius, X + width, Y + height - radius);
            roundedRect.AddArc(X + width - (radius * 2) - 1, Y + height - (radius * 2) - 1, radius * 2, radius * 2, 0, 90);
            
            roundedRect.AddLine(X + width - radius, Y + height, X + radius, Y + height);
            roundedRect.AddArc(X, Y + height - (radius * 2) - 1, radius * 2, radius * 2, 90, 90);
            
            roundedRect.AddLine(X, Y + height - radius, X, Y + radius);
            roundedRect.AddArc(X, Y, radius * 2, radius * 2, 180, 90);
            roundedRect.CloseFigure();
            return roundedRect;
        }

        /// <summary>
        /// Strokes only the four straight edges, leaving a gap of radius at each corner for the
        /// caller to fill.
        /// </summary>
        protected void DrawBorder(Graphics g, Pen pen, float X, float Y, float width, float height, float radius) {
            g.DrawLine(pen, X + radius, Y, X + width - radius, Y);
            g.DrawLine(pen, X + width, Y + radius, X + width, Y + height - radius);
            g.DrawLine(pen, X + width - radius, Y + height, X + radius, Y + height);
            g.DrawLine(pen, X, Y + height - radius, X, Y + radius);
        }
        
        /// <summary>
        /// Open path covering the left edge, the top-left arc and the top edge, stopping 2*radius
        /// short of the right side.
        /// </summary>
        protected GraphicsPath RoundRectTopLeftPath(float X, float Y, float width, float height, float radius) {
            GraphicsPath topLeftRoundedRect = new GraphicsPath();
            topLeftRoundedRect.AddLine(X, Y + height - (radius * 2), X, Y + radius);
            topLeftRoundedRect.AddArc(X, Y, radius * 2, radius * 2, 180, 90);
            topLeftRoundedRect.AddLine(X + radius, Y, X + width - (radius * 2), Y);
            return topLeftRoundedRect;
        }
        
        /// <summary>
        /// Open path complementing RoundRectTopLeftPath: top-right arc, right edge, bottom-right
        /// arc, bottom edge and bottom-left arc, left unclosed for stroking.
        /// </summary>
        protected GraphicsPath RoundRectBottomRightPath(float X, float Y, float width, float height, float radius) {
            GraphicsPath bottomRightRoundedRect = new GraphicsPath();
            bottomRightRoundedRect.AddArc(X + width - (radius * 2), Y, radius * 2, radius * 2, 270, 90);
            bottomRightRoundedRect.AddLine(X + width, Y + radius, X + width, Y + height - (radius * 2));
            
            bottomRightRoundedRect.AddArc(X + width - (radius * 2), Y + height - (radius * 2), radius * 2, radius * 2, 0, 90);
            bottomRightRoundedRect.AddLine(X + width - (radius * 2), Y + height, X + radius, Y + height);
            bottomRightRoundedRect.AddArc(X, Y + height - (radius * 2), radius * 2, radius * 2, 90, 90);
            return bottomRightRoundedRect;
        }

        #endregion

        #region RenderBackground

        protected void RenderBackground(Graphics g, MouseState mainWindowState) {
            // Built on every call but only used the first time, then disposed at the end.
            GraphicsPath roundedRectRegion = RoundRectPathRegion(0, 0, this.Width, this.Height, mainWindowRadius);
            
            if (!windowRegionSet) {
                this.Region = new Region(roundedRectRegion);
                windowRegionSet = true;
            }

            Color bgTopColor = Properties.Global.Default.BackgroundTopColor;
            Color bgBottomColor = Properties.Global.Default.BackgroundBottomColor;

            if (mainWindowState == MouseState.Clicked) {
                bgTopColor = Properties.Global.Default.BackgroundTopClickedColor;
                bgBottomColor = Properties.Global.Default.BackgroundBottomClickedColor;
            }
            
            using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), bgTopColor, bgBottomColor, LinearGradientMode.Vertical)) {
                g.FillRectangle(brush, new Rectangle(0, 0, Width, Height));
            }
            
            if (mainWindowState == MouseState.Hover || mainWindowState == MouseState.Clicked) {
                GraphicsPath radialpath = new GraphicsPath();
                // The ellipse is twice the form's height, so its centre lies on the bottom edge at
                // (Width/2, Height) and only its upper half shows, which makes the glow brightest
                // at bottom centre.
                radialpath.AddEllipse(0, 0, Width, Height * 2);
                
                using (PathGradientBrush radialBrush = new PathGradientBrush(radialpath)) {
                    // Centre and surround share the hover RGB and differ only in alpha, 255 at the
                    // centre fading to 0 at the ellipse rim.
                    radialBrush.CenterColor = Color.FromArgb(255, Properties.Global.Default.BackgroundHoverColor);
                    radialBrush.SurroundColors = new Color[] { Color.FromArgb(0, Properties.Global.Default.BackgroundHoverColor) };
                    g.FillEllipse(radialBrush, 0, 0, Width, Height * 2);
                }
                radialpath.Dispose();
            }

            if (Properties.Global.Default.EnableHighlight) {
                // Covers the upper half using integer division, e.g. Height 31 gives a 15-pixel
                // band.
                Rectangle highlightRect = new Rectangle(0, 0, Width, Height / 2);

                // Alpha runs from 85 at the top to 22 at the band's lower edge, so the band is a
                // faint overlay rather than a solid fill.
                using (LinearGradientBrush highlightGradient = new LinearGradientBrush(highlightRect, Color.FromArgb(85, Properties.Global.Default.HighlightColor), Color.FromArgb(22, Properties.Global.Default.HighlightColor), LinearGradientMode.Vertical)) {
                    g.FillRectangle(highlightGradient, highlightRect);
                }
            }
            
            Pen borderPen = new Pen(Properties.Global.Default.BackgroundBorderColor);
            // Width-1 and Height-1 keep the one-pixel stroke on the last visible pixel row and
            // column, e.g. Width 200 puts the right edge at x=199.
            GraphicsPath roundedRect = RoundRectPath(0, 0, this.Width - 1, this.Height - 1, mainWindowRadius);
            g.DrawPath(borderPen, roundedRect);
            roundedRect.Dispose();
            borderPen.Dispose();
            roundedRectRegion.Dispose();
        }

        #endregion  

        #region DpiAwareScaling

        /// <summary>
        /// Multiplies before dividing so integer math keeps precision, then truncates, e.g. at 120
        /// dpi, x=10 gives 1200/96 = 12.
        /// </summary>
        protected int ScaleX(int x) {
            return x * dpiX / 96;
        }

        protected int ScaleY(int y) {
            return y * dpiY / 96;
        }

        /// <summary>
        /// Width and height are scaled on their own rather than as far edges, so rounding can leave
        /// the scaled right edge a pixel off ScaleX(rect.Right).
        /// </summary>
        protected Rectangle ScaleRect(Rectangle rect) {
            return new Rectangle(
                ScaleX(rect.X),
                ScaleY(rect.Y),
                ScaleX(rect.Width),
                ScaleY(rect.Height)
            );
        }

        protected Point ScalePoint(Point point) {
            return new Point(
                ScaleX(point.X),
                ScaleY(point.Y)
            );
        }
        
        /// <summary>
        /// Runs once before first use of the type and reads the DPI of the screen device context
        /// that Graphics.FromHwnd(IntPtr.Zero) returns, truncating it to whole numbers.
        /// </summary>
        static ShinyNoirForm() {
            using (var g = Graphics.FromHwnd(IntPtr.Zero)) {
                dpiX = (int)g.DpiX;
                dpiY = (int)g.DpiY;
            }
        }

        private static int dpiX;
        private static int dpiY;
        
        #endregion
    }
}

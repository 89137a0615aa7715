/*
 * Runs a borderless, double-buffered window whose whole background is drawn by the inherited
 * RenderBackground for one of three pointer states. Entering shows Hover, leaving shows Normal and
 * pressing shows Clicked. Releasing goes back to Hover or Normal, depending on where the button
 * was let go. Every state change passes through SetMouseState, which repaints only when the state
 * really changes. Escape closes the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace evvaFen.Example {

    /// <summary>
    /// A borderless form that paints the ShinyNoirForm look for the pointer's state over it.
    /// </summary>
    public class NoirExampleForm : ShinyNoirForm {

        /// <summary>
        /// OnPaint reads this value. Change it only through SetMouseState so that each change is
        /// repainted.
        /// </summary>
        private MouseState mouseState = MouseState.Normal;

        public NoirExampleForm() {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(ScaleX(300), ScaleY(80));
            DoubleBuffered = true;
        }

        #region MouseState

        /// <summary>
        /// Skipping Invalidate when nothing changed avoids a needless repaint, such as a second
        /// MouseDown while already Clicked.
        /// </summary>
        private void SetMouseState(MouseState state) {
            if (mouseState != state) {
                mouseState = state;
                Invalidate();
            }
        }

        protected override void OnMouseEnter(EventArgs e) {
            base.OnMouseEnter(e);
            SetMouseState(MouseState.Hover);
        }

        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);
            SetMouseState(MouseState.Normal);
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            SetMouseState(MouseState.Clicked);
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            // The button can be released outside the window. A release at (-5, 10) fails Contains,
            // so the state becomes Normal rather than Hover.
            SetMouseState(ClientRectangle.Contains(e.Location) ? MouseState.Hover : MouseState.Normal);
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e) {
            RenderBackground(e.Graphics, mouseState);
        }

        protected override void OnKeyDown(KeyEventArgs e) {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape) {
                Close();
            }
        }

        /// <summary>
        /// Windows Forms needs the single-threaded apartment on its UI thread.
        /// </summary>
        [STAThread]
        private static void Main() {
            Application.Run(new NoirExampleForm());
        }
    }
}

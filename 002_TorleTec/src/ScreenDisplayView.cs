/*
 * Previews a screen by drawing its line into a bitmap sized in screen dots and then scaling that
 * bitmap up by the zoom. ConfigDisplayArea sets the size, orientation and zoom. It has to be
 * called before DisplayContent, which does nothing while the size is zero. DisplayContent renders
 * centred text on black and swaps the result in as the held bitmap. OnPaint stretches the bitmap
 * with nearest-neighbour sampling so each dot becomes a square block.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TorleTec
{
    /// <summary>
    /// Preview of a screen: the line drawn dot for dot at the screen's size, then enlarged by the
    /// zoom, on black like the LED panel.
    /// </summary>
    public class ScreenDisplayView : Control
    {
        /// <summary>
        /// The area is measured in screen dots and stays 0 until ConfigDisplayArea sets it.
        /// </summary>
        private int areaWidth;
        private int areaHeight;
        private bool horizontal = true;
        /// <summary>
        /// Each dot is painted as a zoom by zoom block. For example, 128 by 32 dots at zoom 3 cover
        /// 384 by 96 pixels.
        /// </summary>
        private int zoom = 1;
        /// <summary>
        /// The bitmap belongs to this control and is disposed when a newer one replaces it.
        /// </summary>
        private Bitmap screenImage;

        public ScreenDisplayView()
        {
            this.DoubleBuffered = true;
            this.BackColor = SystemColors.Control;
        }

        /// <summary>
        /// A landscape screen shows the line from left to right, a portrait one from top to bottom.
        /// </summary>
        public void ConfigDisplayArea(int width, int height, bool horizontal, int zoom)
        {
            this.areaWidth = width;
            this.areaHeight = height;
            this.horizontal = horizontal;
            this.zoom = zoom;
            // The held bitmap is not redrawn here. After a size change it is stretched to the new
            // area until DisplayContent runs again.
            this.Invalidate();
        }

        public void DisplayContent(string text, string fontStyle, Color color, int fontWidth)
        {
            if (areaWidth <= 0 || areaHeight <= 0)
            {
                return;
            }
            Bitmap image = new Bitmap(areaWidth, areaHeight);
            // The font is sized in pixels so that fontWidth is counted in screen dots. A missing
            // style falls back to "宋体" and a size that is not positive falls back to 16.
            using (Graphics g = Graphics.FromImage(image))
            using (Font font = new Font(fontStyle ?? "宋体", fontWidth > 0 ? fontWidth : 16, GraphicsUnit.Pixel))
            using (Brush brush = new SolidBrush(color))
            using (StringFormat format = new StringFormat())
            {
                g.Clear(Color.Black);
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                string line = text ?? "";
                if (!horizontal)
                {
                    // One character under another.
                    line = string.Join("\n", line.ToCharArray());
                }
                g.DrawString(line, font, brush, new RectangleF(0, 0, areaWidth, areaHeight), format);
            }
            // The old bitmap is disposed only after the new one is fully drawn.
            if (screenImage != null)
            {
                screenImage.Dispose();
            }
            screenImage = image;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (areaWidth <= 0 || areaHeight <= 0)
            {
                return;
            }
            // The image is anchored at the top-left. Any part of the control beyond the zoomed
            // area shows BackColor.
            Rectangle area = new Rectangle(0, 0, areaWidth * zoom, areaHeight * zoom);
            if (screenImage == null)
            {
                e.Graphics.FillRectangle(Brushes.Black, area);
                return;
            }
            // Nearest-neighbour sampling keeps each dot a sharp square. The half-pixel offset
            // stops the edge rows and columns from being cut to half size.
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
            e.Graphics.DrawImage(screenImage, area);
        }
    }
}

using System.Collections.Generic;
using System.Drawing;

namespace TorleTec.Message.Display
{
    /// <summary>
    /// 屏幕显示区域: the size and font of a screen, used to break text into the lines it shows.
    /// </summary>
    public class ZmDisplay
    {
        private bool horizontal = true;

        /// <summary>
        /// True for a landscape screen, whose lines run along Width; a portrait screen's run along Height.
        /// </summary>
        public bool Horizontal
        {
            get { return horizontal; }
            set { horizontal = value; }
        }

        private int width;

        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        private int height;

        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        private Font displayFont;

        public Font DisplayFont
        {
            get { return displayFont; }
            set { displayFont = value; }
        }

        private Color foreColor;

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        /// <summary>
        /// Breaks text into lines: at its line breaks, then wherever a line measured in DisplayFont
        /// would pass the screen's line length less margin pixels. Empty lines are dropped.
        /// </summary>
        public IList<string> Split(string text, int margin)
        {
            IList<string> lines = new List<string>();
            if (string.IsNullOrEmpty(text))
            {
                return lines;
            }
            float length = (Horizontal ? Width : Height) - margin;
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                foreach (string paragraph in text.Replace("\r", "").Split('\n'))
                {
                    int start = 0;
                    for (int end = 1; end <= paragraph.Length; end++)
                    {
                        string piece = paragraph.Substring(start, end - start);
                        if (end - start > 1 && g.MeasureString(piece, DisplayFont, PointF.Empty, StringFormat.GenericTypographic).Width > length)
                        {
                            lines.Add(paragraph.Substring(start, end - 1 - start));
                            start = end - 1;
                        }
                    }
                    if (start < paragraph.Length)
                    {
                        lines.Add(paragraph.Substring(start));
                    }
                }
            }
            return lines;
        }
    }
}

/*
 * Holds a screen's settings as settable properties with no checks between them, such as a positive
 * Width or Height. Horizontal is an int here, while ZmDisplay.Horizontal is a bool that is true
 * for landscape. Code copying one into the other therefore maps 0 here to true there. ToString
 * gives Name, which is null until set.
 */
namespace TorleTec.DB
{
    /// <summary>
    /// A controller card and its display. Horizontal is 0 for a landscape screen.
    /// </summary>
    public class Screen
    {
        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private int screenId;

        public int ScreenId
        {
            get { return screenId; }
            set { screenId = value; }
        }
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// ZmDisplay.Split measures lines against Width on a landscape screen and against Height on
        /// a portrait one, less a margin. A wrong value here therefore shifts where text breaks.
        /// </summary>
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
        private int horizontal;

        public int Horizontal
        {
            get { return horizontal; }
            set { horizontal = value; }
        }
        private bool isMainCard;

        public bool IsMainCard
        {
            get { return isMainCard; }
            set { isMainCard = value; }
        }
        private string libEncoding;

        public string LibEncoding
        {
            get { return libEncoding; }
            set { libEncoding = value; }
        }
        private int libFontWidth;

        public int LibFontWidth
        {
            get { return libFontWidth; }
            set { libFontWidth = value; }
        }
        private int libFontHeight;

        public int LibFontHeight
        {
            get { return libFontHeight; }
            set { libFontHeight = value; }
        }
        private string libFontStyle;

        public string LibFontStyle
        {
            get { return libFontStyle; }
            set { libFontStyle = value; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

using System.Collections.Generic;

namespace TorleTec.Helper
{
    public class ProgramCotent
    {
        /// <summary>
        /// Cuts a line into the pieces that fit a screen width in the controller's font library:
        /// a character past 0x7F takes fontSize dots, any other fontSize / 2. A piece holds at
        /// least one character. Example: "第一幕开场白起" on 64 dots at 16 gives "第一幕开" and "场白起".
        /// </summary>
        public static IList<string> Cotents(string content, int width, int fontSize)
        {
            IList<string> pieces = new List<string>();
            int start = 0;
            int used = 0;
            for (int i = 0; i < content.Length; i++)
            {
                int charWidth = content[i] > 127 ? fontSize : fontSize / 2;
                if (i > start && used + charWidth > width)
                {
                    pieces.Add(content.Substring(start, i - start));
                    start = i;
                    used = 0;
                }
                used += charWidth;
            }
            if (start < content.Length)
            {
                pieces.Add(content.Substring(start));
            }
            return pieces;
        }
    }
}

/*
 * Holds a screen name and byte ID for display; ToString renders name 5 and ID 3 style values as
 * "Lobby(ID: 3)".
 */
namespace TorleTec.Dialogs
{
    public class ScreenDisplay
    {
        public byte ScreenID { get; set; }
        public string ScreenName { get; set; }
        public override string ToString()
        {
            return string.Format("{0}(ID: {1})", ScreenName, ScreenID);
        }
    }
}

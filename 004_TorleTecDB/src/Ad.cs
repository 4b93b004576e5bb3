/*
 * Holds one advertisement: an id, a name and an image value. Its name serves as its text wherever
 * it is listed.
 */
namespace TorleTec.DB
{
    public class Ad
    {
        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private string adName;

        public string AdName
        {
            get { return adName; }
            set { adName = value; }
        }
        private string adImage;

        public string AdImage
        {
            get { return adImage; }
            set { adImage = value; }
        }

        public override string ToString()
        {
            // This returns null while AdName is unset.
            return AdName;
        }
    }
}

/*
 * Holds one row as settable properties with no checks between them. ToString returns
 * LscDescription, so the object shows as its description wherever it is turned into text.
 */
namespace TorleTec.DB
{
    public class Lsc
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
        private string scnaMode;

        public string ScnaMode
        {
            get { return scnaMode; }
            set { scnaMode = value; }
        }
        private int scnaModeNum;

        public int ScnaModeNum
        {
            get { return scnaModeNum; }
            set { scnaModeNum = value; }
        }
        private string lscKey;

        public string LscKey
        {
            get { return lscKey; }
            set { lscKey = value; }
        }
        private string lscDescription;

        public string LscDescription
        {
            get { return lscDescription; }
            set { lscDescription = value; }
        }

        /// <summary>
        /// Null until LscDescription is set, because string fields start as null.
        /// </summary>
        public override string ToString()
        {
            return LscDescription;
        }
    }
}

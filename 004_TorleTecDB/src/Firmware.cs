/*
 * Holds one firmware entry: an id, a number and a name, each stored unchecked through a get/set
 * property.
 */
namespace TorleTec.DB
{
    public class Firmware
    {
        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private int firmwareNum;

        public int FirmwareNum
        {
            get { return firmwareNum; }
            set { firmwareNum = value; }
        }
        private string firmwareName;

        public string FirmwareName
        {
            get { return firmwareName; }
            set { firmwareName = value; }
        }
        /// <summary>
        /// The text form is the name alone, which is null until FirmwareName is set.
        /// </summary>
        public override string ToString()
        {
            return  FirmwareName;
        }
    }
}

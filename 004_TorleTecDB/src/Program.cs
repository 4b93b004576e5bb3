/*
 * Holds one program entry, an id and a name, through plain get/set properties with no validation.
 */
using System.Data.SQLite;
using System.Windows.Forms;

namespace TorleTec.DB
{
    public class Program
    {
        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private string programName;

        public string ProgramName
        {
            get { return programName; }
            set { programName = value; }
        }
        /// <summary>
        /// Displays as the name, null until set.
        /// </summary>
        public override string ToString()
        {
            return ProgramName;
        }
    }
}

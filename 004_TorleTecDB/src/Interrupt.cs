/*
 * Holds one interrupt entry, an id plus its content text, in get/set properties that store values
 * unchecked.
 */
using System.Data.SQLite;

namespace TorleTec.DB
{
    public class Interrupt
    {
        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private string interruptContent;

        public string InterruptContent
        {
            get { return interruptContent; }
            set { interruptContent = value; }
        }
        /// <summary>
        /// Shows the content text, which is null before it is set.
        /// </summary>
        public override string ToString()
        {
            return this.InterruptContent;
        }
    }
}

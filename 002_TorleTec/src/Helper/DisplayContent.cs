using System.ComponentModel;

namespace TorleTec.Helper
{
    /// <summary>
    /// One row of the script grid: the synopsis row (PlayIndex -2) or a line (PlayIndex from 1);
    /// Value holds the Outline or Script behind it.
    /// </summary>
    public class DisplayContent
    {
        private string playContentNum;

        public string PlayContentNum
        {
            get { return playContentNum; }
            set { playContentNum = value; }
        }
        private string scriptName;

        public string ScriptName
        {
            get { return scriptName; }
            set { scriptName = value; }
        }
        private string scriptContent;

        public string ScriptContent
        {
            get { return scriptContent; }
            set { scriptContent = value; }
        }
        private string scriptId;

        public string ScriptId
        {
            get { return scriptId; }
            set { scriptId = value; }
        }
        private int playIndex;

        public int PlayIndex
        {
            get { return playIndex; }
            set { playIndex = value; }
        }
        private object value;

        /// <summary>
        /// Not browsable, so the grid makes no column of its own for it.
        /// </summary>
        [Browsable(false)]
        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}

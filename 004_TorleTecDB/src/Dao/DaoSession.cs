/*
 * Opens one SQLite connection per session and hands that same connection to every DAO it creates.
 * All those DAOs and any transaction started with BeginTx therefore work on it together. DAOs must
 * be created and used between construction and Close.
 */
using System.Windows.Forms;
using System.Configuration;
using System.Data.SQLite;

namespace TorleTec.DB.Dao
{
    public class DaoSession
    {
        /// <summary>
        /// Every DAO this session creates shares this connection; Close is the only member here
        /// that closes it.
        /// </summary>
        private SQLiteConnection conn;

        public DaoSession()
        {
            // 创建 SQLiteConnection 连接
            string template = "Data Source={0}{1};Pooling=true;FailIfMissing=false";
            string path = Application.StartupPath;
            // The file name comes from the db.conn app setting and is joined to the startup folder
            // with a backslash; FailIfMissing=false makes SQLite create the file if it does not
            // exist.
            string connectionString = string.Format(template, path + "\\", ConfigurationManager.AppSettings["db.conn"]);
            conn = new SQLiteConnection(connectionString);
            conn.Open();
        }

        public DaoTx BeginTx()
        {
            // SQLite transactions span the whole connection, so commands from any DAO of this
            // session run inside this one until it ends.
            SQLiteTransaction tx = conn.BeginTransaction();
            return new DaoTx(tx);
        }

        public void Close()
        {
            conn.Close();
        }

		public AdDao CreateAdDao()
        {
			return new AdDao(conn);
        }

		public FirmwareDao CreateFirmwareDao()
        {
			return new FirmwareDao(conn);
        }

		public InterruptDao CreateInterruptDao()
        {
			return new  InterruptDao(conn);
        }

		public LogoWarnDao CreateLogoWarnDao()
        {
			return new LogoWarnDao(conn);
        }

		public LscDao CreateLscDao()
        {
			return new LscDao(conn);
        }

		public OutlineDao CreateOutlineDao()
        {
			return new OutlineDao(conn);
        }

		public ProgramDao CreateProgramDao()
        {
			return new ProgramDao(conn);
        }

		public ScreenDao CreateScreenDao()
        {
			return new ScreenDao(conn);
        }

		public ScriptDao CreateScriptDao()
        {
			return new ScriptDao(conn);
        }
    }
}

/*
 * Wraps an SQLiteTransaction so callers can commit or roll back the work done on its connection.
 */
using System.Data.SQLite;

namespace TorleTec.DB.Dao
{
    //事务处理
    public class DaoTx
    {
        private SQLiteTransaction tx;

        public DaoTx(SQLiteTransaction tx)
        {
            this.tx = tx;
        }

        public void Commit()
        {
            tx.Commit();
        }

        public void Rollback()
        {
            tx.Rollback();
        }
    }
}

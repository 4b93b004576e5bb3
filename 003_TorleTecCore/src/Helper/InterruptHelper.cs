/*
 * Forwards insert, update and primary-key lookup of Interrupt records to an InterruptDao. The DAO
 * comes either from a session passed in, such as the one HelperCenter shares, or from a session
 * this class creates itself.
 */
using TorleTec.DB;
using TorleTec.DB.Dao;

namespace TorleTec.Core.Helper
{
    public class InterruptHelper
    {
        private readonly InterruptDao interruptDao;
        private readonly DaoSession session;

        public InterruptHelper(DaoSession session)
        {
            this.session = session;
            interruptDao = session.CreateInterruptDao();
        }

        /// <summary>
        /// Uses a session of its own, so work done through this instance does not share a session
        /// with helpers from a HelperCenter.
        /// </summary>
        public InterruptHelper()
        {
            session = new DaoSession();
            interruptDao = session.CreateInterruptDao();
        }

        public void Insert(Interrupt interrupt)
        {
            interruptDao.Insert(interrupt);
        }

        public void Update(Interrupt interrupt)
        {
            interruptDao.Update(interrupt);
        }

        public Interrupt SearchByPK(int id)
        {
            return interruptDao.SearchByPk(id);
        }
    }
}

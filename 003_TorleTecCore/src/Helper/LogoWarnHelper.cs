/*
 * Keeps LogoWarn records as a singly linked play list in the table. Each record's PlayIndex holds
 * the Id of the record played after it, or -1 at the tail, and IsFrist marks the head. The single
 * insert, bulk insert and delete each relink neighbours inside one transaction on the helper's
 * session, and any exception rolls back and is rethrown. Callers pass the neighbours prev and next
 * as they currently stand.
 */
using System;
using System.Collections.Generic;
using TorleTec.DB;
using TorleTec.DB.Dao;

namespace TorleTec.Core.Helper
{
    public class LogoWarnHelper
    {
        private readonly LogoWarnDao logoWarnDao;
        private readonly DaoSession session;

        public LogoWarnHelper(DaoSession session)
        {
            this.session = session;
            logoWarnDao = session.CreateLogoWarnDao();
        }

        public LogoWarnHelper()
        {
            session = new DaoSession();
            logoWarnDao = session.CreateLogoWarnDao();
        }

        public LogoWarn SearchLogoWarnByProgram(string program)
        {
            return logoWarnDao.SearchByProgram(program);
        }

        /// <summary>
        /// Places logoWarn between prev and next. Example: between A (Id 3) and B (Id 7), the new
        /// record gets PlayIndex 7, A's PlayIndex becomes the new Id, and B loses the head flag if
        /// it had it.
        /// </summary>
        public void InsertLogoWarn(LogoWarn logoWarn, LogoWarn prev, LogoWarn next)
        {
            var tx = session.BeginTx();
            try
            {
                logoWarn.PlayIndex = next != null ? next.Id : -1;
                logoWarn.IsFrist = prev == null;
                logoWarnDao.Insert(logoWarn);

                if (prev != null)
                {
                    // Runs after the insert because prev must point at the new record's Id.
                    prev.PlayIndex = logoWarn.Id;
                    logoWarnDao.Update(prev);
                }

                if (next != null)
                {
                    // next can only be the head when it had no predecessor; the new record now
                    // takes that place.
                    if (next.IsFrist)
                    {
                        next.IsFrist = false;
                        logoWarnDao.Update(next);
                    }
                }
                tx.Commit();
            }
            catch (Exception)
            {
                tx.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Walks the list backwards so each record already knows its successor's Id. For [A, B, C]:
        /// C gets -1, B gets C's Id, A gets B's Id, and A is flagged as head. An empty list returns
        /// before any transaction starts.
        /// </summary>
        public void InsertLogoWarns(IList<LogoWarn> logoWarns)
        {
            if (logoWarns.Count == 0)
            {
                return;
            }

            logoWarns[0].IsFrist = true;
            var next = -1;

            var tx = session.BeginTx();
            try
            {
                for (var i = logoWarns.Count - 1; i >= 0; i--)
                {
                    logoWarns[i].PlayIndex = next;
                    logoWarnDao.Insert(logoWarns[i]);
                    next = logoWarns[i].Id;
                }
                tx.Commit();
            }
            catch (Exception)
            {
                tx.Rollback();
                throw;
            }
        }

        public void UpdateLogoWarn(LogoWarn logoWarn)
        {
            logoWarnDao.Update(logoWarn);
        }

        /// <summary>
        /// With a prev, prev takes over the removed record's PlayIndex and so skips it. Without a
        /// prev the removed record was the head, so next becomes the head. next's own link is never
        /// changed because it is pointed to and does not point back.
        /// </summary>
        public void DeleteLogoWarn(LogoWarn logoWarn, LogoWarn prev, LogoWarn next)
        {
            var tx = session.BeginTx();
            try
            {
                if (prev != null)
                {
                    prev.PlayIndex = logoWarn.PlayIndex;
                    logoWarnDao.Delete(logoWarn);
                    logoWarnDao.Update(prev);
                }
                else
                {
                    if (next != null)
                    {
                        next.IsFrist = true;
                        logoWarnDao.Update(next);
                    }
                    logoWarnDao.Delete(logoWarn);
                }

                tx.Commit();
            }
            catch (Exception)
            {
                tx.Rollback();
                throw;
            }
        }
    }
}

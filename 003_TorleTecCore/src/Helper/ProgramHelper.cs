/*
 * Handles programs and their scripts and outlines through three DAOs on one session. Scripts form
 * the same linked play list as LogoWarn records: PlayIndex holds a neighbour's Id and IsFrist
 * marks the head. The script insert, bulk insert and delete methods keep those links within a
 * transaction. Outlines are stored and changed as given, with no link upkeep. DeleteProgram also
 * removes the program's scripts and outlines.
 */
using System;
using System.Collections.Generic;
using TorleTec.DB;
using TorleTec.DB.Dao;

namespace TorleTec.Core.Helper
{
    public class ProgramHelper
    {
        private readonly OutlineDao outlineDao;
        private readonly ProgramDao dao;
        private readonly DaoSession session;
        private readonly ScriptDao scriptDao;

        public ProgramHelper(DaoSession session)
        {
            this.session = session;
            dao = session.CreateProgramDao();
            scriptDao = session.CreateScriptDao();
            outlineDao = session.CreateOutlineDao();
        }

        public ProgramHelper()
        {
            session = new DaoSession();
            dao = session.CreateProgramDao();
            scriptDao = session.CreateScriptDao();
            outlineDao = session.CreateOutlineDao();
        }

        /// <summary>
        /// The argument is a primary key here. SearchByProgramName looks the program up by its name
        /// instead.
        /// </summary>
        public Program SearchByProgram(int program)
        {
            return dao.SearchByPK(program);
        }

        public Program SearchByProgramName(string programName)
        {
            var p = dao.SearchByProgram(programName);
            return p;
        }

        public IList<Program> SearchPrograms()
        {
            return dao.SearchAll();
        }

        public void InsertProgram(Program program)
        {
            dao.Insert(program);
        }

        public void UpdateProgram(Program program)
        {
            dao.Update(program);
        }

        /// <summary>
        /// The program row and the scripts and outlines found by program.Id are deleted in one
        /// transaction, so a failure in any of the three rolls back all of them.
        /// </summary>
        public void DeleteProgram(Program program)
        {
            var tx = session.BeginTx();
            try
            {
                dao.Delete(program);

                scriptDao.DeleteByProgram(program.Id);
                outlineDao.DeleteByProgram(program.Id);

                tx.Commit();
            }
            catch (Exception)
            {
                tx.Rollback();
                throw;
            }
        }

        public Outline SearchOutline(int id)
        {
            return outlineDao.SearchByPk(id);
        }

        public Outline SearchOutlineByPlayIndex(int playIndex)
        {
            return outlineDao.SearchByPlayIndex(playIndex);
        }

        public IList<Outline> SearchOutlineByProgram(int program)
        {
            return outlineDao.SearchByProgram(program);
        }

        public void InsertOutline(Outline outline)
        {
            outlineDao.Insert(outline);
        }

        /// <summary>
        /// Unlike InsertScripts, this sets no PlayIndex or head flag; the outlines keep whatever
        /// values they carry.
        /// </summary>
        public void InsertOutlines(IList<Outline> outlines)
        {
            outlineDao.Insert(outlines);
        }

        public void UpdateOutline(Outline outline)
        {
            outlineDao.Update(outline);
        }

        public void DeleteOutline(Outline outline)
        {
            outlineDao.Delete(outline);
        }

        public Script SearchScript(int id)
        {
            return scriptDao.SearchByPk(id);
        }

        public Script SearchScriptByPlayIndex(int playIndex)
        {
            return scriptDao.SearchByPlayIndex(playIndex);
        }

        public IList<Script> SearchScriptByProgram(int program)
        {
            return scriptDao.SearchByProgram(program);
        }

        /// <summary>
        /// Places script between prev and next. Example: between A (Id 3) and B (Id 7), the script
        /// gets PlayIndex 7 and is not head, A is updated to point at the new Id, and B is updated
        /// only if it was the head.
        /// </summary>
        public void InsertScript(Script script, Script prev, Script next)
        {
            var tx = session.BeginTx();
            try
            {
                script.PlayIndex = next != null ? next.Id : -1;
                script.IsFrist = prev == null;
                scriptDao.Insert(script);

                if (prev != null)
                {
                    prev.PlayIndex = script.Id;
                    scriptDao.Update(prev);
                }

                if (next != null)
                {
                    if (next.IsFrist)
                    {
                        next.IsFrist = false;
                        scriptDao.Update(next);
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
        /// Links in the opposite direction (next is played before the new script, prev after it):
        /// the new script points to prev and next is made to point to the new script.
        /// </summary>
        public void InsertScriptNext(Script script, Script prev, Script next)
        {
            var tx = session.BeginTx();
            try
            {
                // The new script points at prev, or gets -1 when there is no prev. It is the head
                // only when no next exists to point at it.
                script.PlayIndex = prev != null ? prev.Id : -1;
                script.IsFrist = next == null;
                scriptDao.Insert(script);

                if (prev != null)
                {
                    // prev is now pointed to by the new script, so it can no longer be the head.
                    if (prev.IsFrist)
                    {
                        prev.IsFrist = false;
                        scriptDao.Update(prev);
                    }
                }
                if (next != null)
                {
                    // This must follow the insert, because next needs the new script's Id.
                    next.PlayIndex = script.Id;
                    scriptDao.Update(next);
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
        /// Links the scripts from the last one backwards so each one's successor Id is known when
        /// it is inserted. For [A, B, C]: C gets -1, B gets C's Id, A gets B's Id, and A is marked
        /// head. An empty list returns with no transaction.
        /// </summary>
        public void InsertScripts(IList<Script> scripts)
        {
            if (scripts.Count == 0)
            {
                return;
            }

            scripts[0].IsFrist = true;

            var next = -1;

            var tx = session.BeginTx();
            try
            {
                for (var i = scripts.Count - 1; i >= 0; i--)
                {
                    scripts[i].PlayIndex = next;
                    scriptDao.Insert(scripts[i]);
                    next = scripts[i].Id;
                }

                tx.Commit();
            }
            catch (Exception)
            {
                tx.Rollback();
                throw;
            }
        }

        public void UpdateScript(Script script)
        {
            scriptDao.Update(script);
        }

        /// <summary>
        /// Deleting with a prev hands the script's PlayIndex to prev, so prev skips over it.
        /// Deleting the head (no prev) promotes next to head. If both are null, only the delete
        /// runs.
        /// </summary>
        public void DeleteScript(Script script, Script prev, Script next)
        {
            var tx = session.BeginTx();
            try
            {
                if (prev != null)
                {
                    prev.PlayIndex = script.PlayIndex;
                    scriptDao.Delete(script);
                    scriptDao.Update(prev);
                }
                else
                {
                    if (next != null)
                    {
                        next.IsFrist = true;
                        scriptDao.Update(next);
                    }
                    scriptDao.Delete(script);
                }

                tx.Commit();
            }
            catch (Exception)
            {
                tx.Rollback();
                throw;
            }
        }

        public IList<ProgramOutlineView> SearchOutlinesViewByProgram(int program)
        {
            return outlineDao.SearchViewByProgram(program);
        }

        public IList<ProgramScriptView> SearchScriptViewsByProgram(int program)
        {
            return scriptDao.SearchViewByProgram(program);
        }
    }
}

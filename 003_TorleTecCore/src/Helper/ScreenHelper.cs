/*
 * Forwards screen and Lsc records to their DAOs on one session. SetMainCard resets the main-card
 * mark and then sets it on one screen within a single transaction. AvailableIds picks screen
 * numbers that no stored screen uses yet.
 */
using System;
using System.Collections.Generic;
using TorleTec.DB;
using TorleTec.DB.Dao;
using Dratarex.Utils.Collections;

namespace TorleTec.Core.Helper
{
    public class ScreenHelper
    {
        private readonly LscDao lscDao;
        private readonly ScreenDao screenDao;
        private readonly DaoSession session;

        private readonly IList<Screen> screens;

        public ScreenHelper(DaoSession session)
        {
            this.session = session;
            screenDao = session.CreateScreenDao();
            lscDao = session.CreateLscDao();
            screens = screenDao.SearchAll();
        }

        public ScreenHelper()
        {
            session = new DaoSession();
            screenDao = session.CreateScreenDao();
            lscDao = session.CreateLscDao();
            screens = screenDao.SearchAll();
        }

        public void Insert(Screen screen)
        {
            screenDao.Insert(screen);
        }

        public void InsertLsc(Lsc lsc)
        {
            lscDao.Insert(lsc);
        }

        public void Update(Screen screen)
        {
            screenDao.Update(screen);
        }

        /// <summary>
        /// The reset runs first so that it cannot clear the mark set on screen.Id afterwards. If
        /// either step throws, both are rolled back.
        /// </summary>
        public void SetMainCard(Screen screen)
        {
            var tx = session.BeginTx();
            try
            {
                screenDao.ResetMainCard();

                screenDao.SetMainCard(screen.Id);

                tx.Commit();
            }
            catch (Exception)
            {
                tx.Rollback();
                throw;
            }
        }

        public void UpdateLsc(Lsc lsc)
        {
            lscDao.Update(lsc);
        }

        public void Delete(Screen screen)
        {
            screenDao.Delete(screen);
        }

        public void DeleteLsc(Lsc lsc)
        {
            lscDao.Delete(lsc);
        }

        public Screen SearchById(int id)
        {
            return screenDao.SearchByPK(id);
        }

        /// <summary>
        /// Passes the screen id as the Lsc primary key.
        /// </summary>
        public Lsc SearchLscByScreenId(int screenId)
        {
            return lscDao.SearchByPK(screenId);
        }

        public IList<Lsc> SearchAllLsc()
        {
            return lscDao.SearchAll();
        }

        public IList<Screen> SearchAll()
        {
            var screens = screenDao.SearchAll();
            return screens;
        }

        public IList<Screen> SearchByHorizontal(bool horizontal)
        {
            var screens = screenDao.SearchByHorizontal(horizontal);
            return screens;
        }

        /// <summary>
        /// Returns count ids. The optional selected id comes first and counts toward count,
        /// followed by the smallest ids from 1 up that no stored screen's ScreenId and no earlier
        /// entry uses. Example: count 3, selected 5 and stored ids {1, 2, 5} give [5, 3, 4].
        /// selected is added even if a screen already uses it.
        /// </summary>
        public IList<byte> AvailableIds(int count, byte? selected)
        {
            var idList = new List<byte>();

            var finds = 0;
            if (selected != null)
            {
                idList.Add(selected.Value);
                finds++;
            }

            var screens = screenDao.SearchAll();
            if (screens == null || screens.Count < 0)
                return null;


            // Lists every stored ScreenId. The byte candidates below are compared against these
            // int values through the implicit widening.
            IList<int> ids = CollectionUtils.Select<Screen, int>(screens, "ScreenId", false);
            for (byte id = 1; finds < count; id++)
            {
                if (!ids.Contains(id) && !idList.Contains(id))
                {
                    idList.Add(id);
                    finds++;
                }
            }

            return idList;
        }

        public int MaxId()
        {
            return screenDao.MaxId();
        }
    }
}

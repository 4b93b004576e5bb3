/*
 * Wraps an AdDao created from a DaoSession, either the one passed in or a new one, and passes
 * insert, update, delete and primary-key lookup of DB.Ad records straight to it.
 */
using TorleTec.DB.Dao;

namespace TorleTec.Core.Helper
{
	/// <summary>
	/// Description of AdHelper.
	/// </summary>
	public class AdHelper
	{
		private DaoSession session = null;
		
		private TorleTec.DB.Dao.AdDao adDao;
		public AdHelper(TorleTec.DB.Dao.DaoSession session)
		{
			this.session = session;
			
			this.adDao = session.CreateAdDao();
		}
		public AdHelper()
		{
			this.session = new DaoSession();
			
			this.adDao = this.session.CreateAdDao();
		}
		
		public void Insert(DB.Ad ad)
		{
			adDao.Insert(ad);
		}
		
		public void Update(DB.Ad ad)
		{
			adDao.Update(ad);
		}
		
		public void Delete(DB.Ad ad)
		{
			adDao.Delete(ad);
		}
		
		public DB.Ad SearchByPK(int id)
		{
			return adDao.SearchByPk(id);
		}
	}
}

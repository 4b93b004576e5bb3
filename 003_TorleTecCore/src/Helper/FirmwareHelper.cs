/*
 * Passes insert, update, delete and lookup of DB.Firmware records to a FirmwareDao obtained from a
 * DaoSession, either the one passed in or a new one.
 */
using TorleTec.DB.Dao;

namespace TorleTec.Core.Helper
{
	/// <summary>
	/// Description of FirmwareHelper.
	/// </summary>
	public class FirmwareHelper
	{
		private DaoSession session = null;
		
		private TorleTec.DB.Dao.FirmwareDao firmwareDao;
		
		public FirmwareHelper(TorleTec.DB.Dao.DaoSession session)
		{
			this.session = session;
			
			this.firmwareDao = session.CreateFirmwareDao();
		}
		public FirmwareHelper()
		{
			this.session = new DaoSession();
			
			this.firmwareDao = this.session.CreateFirmwareDao();
		}
		
		public void Insert(DB.Firmware value)
		{
			firmwareDao.Insert(value);
		}
		
		public void Update(DB.Firmware value)
		{
			firmwareDao.Update(value);
		}
		
		public void Delete(DB.Firmware value)
		{
			firmwareDao.Delete(value);
		}
		
		/// <summary>
		/// The firmware number goes straight to the DAO's primary-key search, so it must be the
		/// record's key.
		/// </summary>
		public DB.Firmware SearchByFirmwareNum(int firmwareNum)
		{
			return firmwareDao.SearchByPK(firmwareNum);
		}
	}
}

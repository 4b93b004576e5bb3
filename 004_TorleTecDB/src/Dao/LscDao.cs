/*
 * Reads and writes Lsc rows, which tie a screen id to a scan mode, its number, a key and a
 * description, over a connection the caller supplies. Insert back-fills the generated id. Lookups
 * go through Convert, either by screen id for a single row or over the whole table in id order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;

namespace TorleTec.DB.Dao
{
    public class LscDao
    {
        /// <summary>
        /// Convert reads columns by name, so this list must name every column it reads.
        /// </summary>
        private const string SQL = "SELECT id,screen_id,scan_mode,scan_mode_num,lsc_key,lsc_description FROM lsc ";
        private SQLiteConnection conn;

        public LscDao(SQLiteConnection conn)
        {
            this.conn = conn;
        }

        public void Insert(Lsc value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "insert into lsc(screen_id,scan_mode,scan_mode_num,lsc_key,lsc_description) values (:screen_id,:scan_mode,:scan_mode_num,:lsc_key,:lsc_description)";
            cmd.Parameters.AddWithValue("screen_id", value.ScreenId);
			cmd.Parameters.AddWithValue("scan_mode", value.ScnaMode);
			cmd.Parameters.AddWithValue("scan_mode_num", value.ScnaModeNum);
			cmd.Parameters.AddWithValue("lsc_key", value.LscKey);
			cmd.Parameters.AddWithValue("lsc_description", value.LscDescription);
            cmd.ExecuteNonQuery();
            
			cmd = conn.CreateCommand();
			// sqlite_sequence holds the last AUTOINCREMENT id for each table. Reading it right
			// after the insert gives this row's id, which is unboxed as long before being narrowed
			// to int.
			cmd.CommandText = "select seq from sqlite_sequence where name='lsc'";
			value.Id = (int) (long) cmd.ExecuteScalar();
        }

        public void Update(Lsc value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "update lsc set screen_id=:screen_id,scan_mode=:scan_mode,scan_mode_num=:scan_mode_num,lsc_key=:lsc_key,lsc_description=:lsc_description where id=:id";
            cmd.Parameters.AddWithValue("screen_id", value.ScreenId);
			cmd.Parameters.AddWithValue("scan_mode", value.ScnaMode);
			cmd.Parameters.AddWithValue("scan_mode_num", value.ScnaModeNum);
			cmd.Parameters.AddWithValue("lsc_key", value.LscKey);
			cmd.Parameters.AddWithValue("lsc_description", value.LscDescription);
            cmd.Parameters.AddWithValue("id", value.Id);
            cmd.ExecuteNonQuery();
        }

        public void Delete(Lsc value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "delete from lsc where id=:id";
            cmd.Parameters.AddWithValue("id", value.Id);
            cmd.ExecuteNonQuery();
        }

		/// <summary>
		/// The argument is matched against screen_id, not id. If one screen has several rows, the
		/// last one read is returned; if it has none, the result is null.
		/// </summary>
		public Lsc SearchByPK(int id)
        {
            SQLiteCommand cmd = conn.CreateCommand();

			Lsc lsc = null;

			cmd.CommandText = SQL + "where screen_id=:screen_id";
            cmd.Parameters.AddWithValue("screen_id", id);

            SQLiteDataReader reader = cmd.ExecuteReader();

            while (reader.Read())
            {
                lsc = Convert(reader);
            }
            reader.Close();

            return lsc;
        }

		/// <summary>
		/// Returns every row in ascending id order, or an empty list for an empty table; all rows
		/// are held in memory at once.
		/// </summary>
		public IList<Lsc> SearchAll()
        {
            SQLiteCommand cmd;

			IList<Lsc> values = new List<Lsc>();
            

            cmd = conn.CreateCommand();
			cmd.CommandText = SQL + "order by id asc";

			SQLiteDataReader reader = cmd.ExecuteReader();

            while (reader.Read())
            {
                values.Add(Convert(reader));
            }
            reader.Close();

            return values;
        }

        /// <summary>
        /// Every column is cast without a DBNull check, so each must be non-null; integers arrive
        /// as long and are narrowed to int.
        /// </summary>
        private Lsc Convert(SQLiteDataReader reader)
        {
           Lsc value = new Lsc();
            value.Id = (int) (long) reader["id"];
            value.ScreenId = (int) (long) reader["screen_id"];
			value.ScnaMode = (string) reader["scan_mode"];
			value.ScnaModeNum = (int) (long) reader["scan_mode_num"];
			value.LscKey = (string) reader["lsc_key"];
			value.LscDescription = (string) reader["lsc_description"];
            return value;
        }
    }
}

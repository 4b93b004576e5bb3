/*
 * Maps Firmware objects to rows of the firmware table over a connection the caller supplies.
 * Insert, Update and Delete each write one row by id, and the lookup reads rows by firmware number
 * through Convert.
 */
using System;
using System.Linq;
using System.Data.SQLite;

namespace TorleTec.DB.Dao
{
    public class FirmwareDao
    {
        private const string SQL = "SELECT id,firmware_num,firmware_name FROM firmware ";
        private SQLiteConnection conn;

        public FirmwareDao(SQLiteConnection conn)
        {
            this.conn = conn;
        }

        public void Insert(Firmware value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "insert into firmware(firmware_num,firmware_name) values (:firmware_num,:firmware_name)";
            cmd.Parameters.AddWithValue("firmware_num", value.FirmwareNum);
			cmd.Parameters.AddWithValue("firmware_name", value.FirmwareName);
            cmd.ExecuteNonQuery();
            
			cmd = conn.CreateCommand();
			// Reads the last AUTOINCREMENT value SQLite recorded for this table, which is the id
			// just assigned. ExecuteScalar returns a boxed long, so it is unboxed to long before
			// narrowing to int, because unboxing straight to int would throw.
			cmd.CommandText = "select seq from sqlite_sequence where name='firmware'";
			value.Id = (int) (long) cmd.ExecuteScalar();
        }

        public void Update(Firmware value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "update firmware set firmware_num=:firmware_num,firmware_name=:firmware_name where id=:id";
            cmd.Parameters.AddWithValue("firmware_num", value.FirmwareNum);
			cmd.Parameters.AddWithValue("firmware_name", value.FirmwareName);
            cmd.Parameters.AddWithValue("id", value.Id);
            cmd.ExecuteNonQuery();
        }

		public void Delete(Firmware value)
		{
			SQLiteCommand cmd = conn.CreateCommand();
			cmd.CommandText = "delete from firmware where id=:id";
			cmd.Parameters.AddWithValue("id", value.Id);
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Matches firmware_num, not id. When nothing matches it returns an empty Firmware rather
		/// than null, and when several rows match, the last one read wins.
		/// </summary>
		public Firmware SearchByPK(int firmwareNum)
        {
            SQLiteCommand cmd;

            Firmware fw = new Firmware();
            

            cmd = conn.CreateCommand();
            cmd.CommandText = SQL + "where firmware_num=:firmwareNum";
            cmd.Parameters.AddWithValue("firmwareNum", firmwareNum);

            SQLiteDataReader reader = cmd.ExecuteReader();

            while (reader.Read())
            {
                fw = Convert(reader);
            }
            reader.Close();

            return fw;
        }

        /// <summary>
        /// Each column is cast without a DBNull check, so a NULL firmware_name would make the
        /// string cast throw.
        /// </summary>
        private Firmware Convert(SQLiteDataReader reader)
        {
           Firmware value = new Firmware();
            value.Id = (int) (long) reader["id"];
            value.FirmwareNum = (int) (long) reader["firmware_num"];
			value.FirmwareName = (string) reader["firmware_name"];
            return value;
        }
    }
}

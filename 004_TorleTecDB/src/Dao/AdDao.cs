/*
 * Maps rows of the SQLite table ad to Ad objects and back through the connection given at
 * construction. Insert, Update and Delete each build a fresh command with named parameters, and
 * SearchByPk reads rows through Convert.
 */
using System;
using System.Linq;

using System.Data.SQLite;
namespace TorleTec.DB.Dao
{
    public class AdDao
    {
        private const string SQL = "SELECT id,ad_name,ad_image FROM ad ";

        private SQLiteConnection conn;

        public AdDao(SQLiteConnection conn)
        {
            this.conn = conn;
        }

        public void Insert(Ad value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "insert into ad(ad_name,ad_image) values (:ad_name,:ad_image)";

            cmd.Parameters.AddWithValue("ad_name", value.AdName);
            cmd.Parameters.AddWithValue("ad_image", value.AdImage);
            cmd.ExecuteNonQuery();

            // The id is read back from sqlite_sequence, which holds the last number issued for
            // table ad, and is written into value so the caller's object now carries its new key.
            cmd = conn.CreateCommand();
            cmd.CommandText = "select seq from sqlite_sequence where name='ad'";
            value.Id = (int)(Int64)cmd.ExecuteScalar();
        }

        public void Update(Ad value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "update ad set ad_name=:ad_name,ad_image=:ad_image where id=:id";

            cmd.Parameters.AddWithValue("ad_name", value.AdName);
            cmd.Parameters.AddWithValue("ad_image", value.AdImage);

            cmd.Parameters.AddWithValue("id", value.Id);
            cmd.ExecuteNonQuery();
        }

        public void Delete(Ad value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "delete from ad where id=:id";

            cmd.Parameters.AddWithValue("id", value.Id);
            cmd.ExecuteNonQuery();
        }

        public Ad SearchByPk(int id)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            Ad ad = null;
            cmd.CommandText = "SELECT id,ad_name,ad_image FROM ad where id=:id";
            cmd.Parameters.AddWithValue("id", id);

            SQLiteDataReader reader = cmd.ExecuteReader();
            // If no row matches, ad stays null and null is returned. If several rows match, the
            // last one read is kept.
            while (reader.Read())
            {
                ad = Convert(reader);
            }
            reader.Close();

            return ad;
        }

        private Ad Convert(SQLiteDataReader reader)
        {
            Ad ad = new Ad();
            // SQLite hands integer columns back as Int64, so the value is unboxed as Int64 first
            // and then narrowed to int.
            ad.Id = (int)(Int64)reader["id"];
            ad.AdName = (string)reader["ad_name"];
            ad.AdImage = (string)reader["ad_image"];
            return ad;
        }
    }
}

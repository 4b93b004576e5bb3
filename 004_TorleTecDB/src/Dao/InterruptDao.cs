/*
 * Stores and reads Interrupt rows, each holding only an id and a text content, over a connection
 * the caller supplies. Insert writes the row, then copies the generated id back into the object.
 */
using System;
using System.Linq;
using System.Data.SQLite;

namespace TorleTec.DB.Dao
{
    public class InterruptDao
    {
        private const string SQL = "SELECT id,interrupt_content FROM interrupt ";
        private SQLiteConnection conn;

        public InterruptDao(SQLiteConnection conn)
        {
            this.conn = conn;
        }

        public void Insert(Interrupt value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "insert into interrupt(interrupt_content) values (:interrupt_content)";
            cmd.Parameters.AddWithValue("interrupt_content", value.InterruptContent);
            cmd.ExecuteNonQuery();
            
			cmd = conn.CreateCommand();
			// Gives the id just assigned: if the largest id this table ever had was 6, this reads
			// 7. It must run on the same connection straight after the insert.
			cmd.CommandText = "select seq from sqlite_sequence where name='interrupt'";
			value.Id = (int) (long) cmd.ExecuteScalar();
        }

        public void Update(Interrupt value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "update interrupt set interrupt_content=:interrupt_content where id=:id";
            cmd.Parameters.AddWithValue("interrupt_content", value.InterruptContent);
            cmd.Parameters.AddWithValue("id", value.Id);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns null when no row has this id, and the last row read if somehow several do; the
        /// using block disposes the reader even if Convert throws.
        /// </summary>
        public Interrupt SearchByPk(int id)
        {
            SQLiteCommand cmd = conn.CreateCommand();

            Interrupt value = null;

            cmd.CommandText = SQL + "where id=:id";
            cmd.Parameters.AddWithValue("id", id);

            using (SQLiteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    value = Convert(reader);
                }
                reader.Close();
            }

            return value;
        }

        /// <summary>
        /// interrupt_content must be non-null, since DBNull cannot be cast to string.
        /// </summary>
        private Interrupt Convert(SQLiteDataReader reader)
        {
           Interrupt value = new Interrupt();
            value.Id = (int) (long) reader["id"];
            value.InterruptContent = (string) reader["interrupt_content"];
            return value;
        }
    }
}

/*
 * Persists LogoWarn entries in the logo_warn table over a connection the caller supplies. On write
 * it turns the IsFrist flag into a Y/N text column, and on read it turns it back. Rows are looked
 * up by program text. Convert rebuilds objects by column name, except for the content_image null
 * check, which uses that column's position in the SQL constant.
 */
using System;
using System.Linq;
using System.Data.SQLite;

namespace TorleTec.DB.Dao
{
    public class LogoWarnDao
    {
        /// <summary>
        /// Column order matters: Convert checks content_image by ordinal 5, so reordering this list
        /// breaks that check.
        /// </summary>
        private const string SQL = "SELECT id,program,play_index,content_type,content_text,content_image,first_content FROM logo_warn ";
        private SQLiteConnection conn;

        public LogoWarnDao(SQLiteConnection conn)
        {
            this.conn = conn;
        }

        public void Insert(LogoWarn value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "insert into logo_warn(program,play_index,content_type,content_text,content_image,first_content) values (:program,:play_index,:content_type,:content_text,:content_image,:first_content)";
            cmd.Parameters.AddWithValue("program", value.Program);
			cmd.Parameters.AddWithValue("play_index", value.PlayIndex);
			cmd.Parameters.AddWithValue("content_type", value.ContentType);
			cmd.Parameters.AddWithValue("content_text", value.ContentText);
			cmd.Parameters.AddWithValue("content_image", value.ContentImage);
            // true is stored as "Y" and false as "N"; Update writes the same encoding.
            cmd.Parameters.AddWithValue("first_content", value.IsFrist ? "Y" : "N");
            cmd.ExecuteNonQuery();
            
			// Fetches the id AUTOINCREMENT just gave this row, so callers can Update or Delete the
			// object right after inserting it.
			cmd = conn.CreateCommand();
			cmd.CommandText = "select seq from sqlite_sequence where name='logo_warn'";
			value.Id = (int) (long) cmd.ExecuteScalar();
        }

        public void Update(LogoWarn value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "update logo_warn set program=:program,play_index=:play_index,content_type=:content_type,content_text=:content_text,content_image=:content_image,first_content=:first_content where id=:id";
            cmd.Parameters.AddWithValue("program", value.Program);
			cmd.Parameters.AddWithValue("play_index", value.PlayIndex);
			cmd.Parameters.AddWithValue("content_type", value.ContentType);
			cmd.Parameters.AddWithValue("content_text", value.ContentText);
			cmd.Parameters.AddWithValue("content_image", value.ContentImage);
            cmd.Parameters.AddWithValue("first_content", value.IsFrist ? "Y" : "N");
            cmd.Parameters.AddWithValue("id", value.Id);
            cmd.ExecuteNonQuery();
        }

		/// <summary>
		/// Returns only the first row for the program, in whatever order SQLite yields without
		/// ORDER BY, or null if there is none.
		/// </summary>
		public LogoWarn SearchByProgram(string program)
		{
			LogoWarn warn = null;
			SQLiteCommand cmd = conn.CreateCommand();
			cmd.CommandText = SQL + "where program=:program";
			cmd.Parameters.AddWithValue("program", program);
			SQLiteDataReader reader = cmd.ExecuteReader();
			if (reader.Read())
			{
				warn = Convert(reader);
			}
			reader.Close();

			return warn;
		}

		public void Delete(LogoWarn value)
		{
			SQLiteCommand cmd = conn.CreateCommand();
			cmd.CommandText = "delete from logo_warn where id=:id";
			cmd.Parameters.AddWithValue("id", value.Id);
			cmd.ExecuteNonQuery();
		}

        private LogoWarn Convert(SQLiteDataReader reader)
        {
           LogoWarn value = new LogoWarn();
            value.Id = (int) (long) reader["id"];
            value.Program = (string) reader["program"];
            value.PlayIndex = (int) (long) reader["play_index"];
			value.ContentType = (string) reader["content_type"];
			value.ContentText = (string) reader["content_text"];
            // A NULL content_image becomes null; the other text columns are cast directly, so a
            // NULL in any of them would throw.
            value.ContentImage = reader.IsDBNull(5) ? null : (string) reader["content_image"];
            // Only the exact text "Y" gives true; "N", "y" or any other value gives false.
            value.IsFrist = "Y".Equals((string)reader["first_content"]);
            return value;
        }
    }
}

/*
 * Reads and writes rows of the screen table over a connection owned by the caller. Insert and
 * Update share AddParameters, so both write the same ten columns. Convert reverses that mapping
 * and turns main_card back into a bool. The list queries go through Search, which maps every row.
 * ResetMainCard followed by SetMainCard leaves exactly one screen marked as main card when the id
 * exists. SetMainCard on its own keeps any earlier marks.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace TorleTec.DB.Dao
{
    /// <summary>
    /// Data access for the screen table. main_card holds "Y" or "N" like first_content; horizontal
    /// is 0 for a landscape screen.
    /// </summary>
    public class ScreenDao
    {
        /// <summary>
        /// Convert reads the columns by name, so their order here is free.
        /// </summary>
        private const string SQL = "SELECT id,screen_id,name,width,height,horizontal,main_card,lib_encoding,lib_font_width,lib_font_height,lib_font_style FROM screen ";
        private SQLiteConnection conn;

        public ScreenDao(SQLiteConnection conn)
        {
            this.conn = conn;
        }

        public void Insert(Screen value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "insert into screen(screen_id,name,width,height,horizontal,main_card,lib_encoding,lib_font_width,lib_font_height,lib_font_style) values (:screen_id,:name,:width,:height,:horizontal,:main_card,:lib_encoding,:lib_font_width,:lib_font_height,:lib_font_style)";
            AddParameters(cmd, value);
            cmd.ExecuteNonQuery();

            cmd = conn.CreateCommand();
            // The new id is read the same way as for programs: the table's sqlite_sequence row
            // holds the largest id handed out, which is the just-inserted row's.
            cmd.CommandText = "select seq from sqlite_sequence where name='screen'";
            value.Id = (int) (long) cmd.ExecuteScalar();
        }

        public void Update(Screen value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "update screen set screen_id=:screen_id,name=:name,width=:width,height=:height,horizontal=:horizontal,main_card=:main_card,lib_encoding=:lib_encoding,lib_font_width=:lib_font_width,lib_font_height=:lib_font_height,lib_font_style=:lib_font_style where id=:id";
            AddParameters(cmd, value);
            // The id is added after the shared parameters; since they are matched by name, this
            // order does not matter.
            cmd.Parameters.AddWithValue("id", value.Id);
            cmd.ExecuteNonQuery();
        }

        public void Delete(Screen value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "delete from screen where id=:id";
            cmd.Parameters.AddWithValue("id", value.Id);
            cmd.ExecuteNonQuery();
        }

        public Screen SearchByPK(int id)
        {
            Screen value = null;

            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = SQL + "where id=:id";
            cmd.Parameters.AddWithValue("id", id);
            SQLiteDataReader reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                value = Convert(reader);
            }
            reader.Close();

            return value;
        }

        public IList<Screen> SearchAll()
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = SQL + "order by id asc";
            return Search(cmd);
        }

        /// <summary>
        /// true gives the landscape screens (horizontal 0), false the others.
        /// </summary>
        public IList<Screen> SearchByHorizontal(bool horizontal)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            // In SQLite a comparison yields 1 or 0. For a screen with horizontal 0, (0=0) gives 1,
            // so it is returned only when landscape is 1.
            cmd.CommandText = SQL + "where (horizontal=0)=:landscape order by id asc";
            cmd.Parameters.AddWithValue("landscape", horizontal ? 1 : 0);
            return Search(cmd);
        }

        /// <summary>
        /// This returns the largest id present, which can differ from the next id Insert assigns.
        /// For example, with ids 1 to 5, deleting 5 makes MaxId 4 while the next insert still gets
        /// 6.
        /// </summary>
        public int MaxId()
        {
            SQLiteCommand cmd = conn.CreateCommand();
            // On an empty table ifnull turns the NULL into 0, so the cast below still works.
            cmd.CommandText = "select ifnull(max(id),0) from screen";
            return (int) (long) cmd.ExecuteScalar();
        }

        public void ResetMainCard()
        {
            SQLiteCommand cmd = conn.CreateCommand();
            // With no WHERE clause, every screen is cleared.
            cmd.CommandText = "update screen set main_card='N'";
            cmd.ExecuteNonQuery();
        }

        public void SetMainCard(int id)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            // This marks one row without clearing the others. Call ResetMainCard first to keep a
            // single main card.
            cmd.CommandText = "update screen set main_card='Y' where id=:id";
            cmd.Parameters.AddWithValue("id", id);
            cmd.ExecuteNonQuery();
        }

        private void AddParameters(SQLiteCommand cmd, Screen value)
        {
            cmd.Parameters.AddWithValue("screen_id", value.ScreenId);
            cmd.Parameters.AddWithValue("name", value.Name);
            cmd.Parameters.AddWithValue("width", value.Width);
            cmd.Parameters.AddWithValue("height", value.Height);
            // Horizontal is stored as the plain number, 0 for landscape.
            cmd.Parameters.AddWithValue("horizontal", value.Horizontal);
            cmd.Parameters.AddWithValue("main_card", value.IsMainCard ? "Y" : "N");
            cmd.Parameters.AddWithValue("lib_encoding", value.LibEncoding);
            cmd.Parameters.AddWithValue("lib_font_width", value.LibFontWidth);
            cmd.Parameters.AddWithValue("lib_font_height", value.LibFontHeight);
            cmd.Parameters.AddWithValue("lib_font_style", value.LibFontStyle);
        }

        private IList<Screen> Search(SQLiteCommand cmd)
        {
            IList<Screen> values = new List<Screen>();
            // The reader is closed before returning, so the connection is free for the caller's
            // next command.
            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                values.Add(Convert(reader));
            }
            reader.Close();

            return values;
        }

        private Screen Convert(SQLiteDataReader reader)
        {
            Screen value = new Screen();
            value.Id = (int) (long) reader["id"];
            value.ScreenId = (int) (long) reader["screen_id"];
            value.Name = (string) reader["name"];
            value.Width = (int) (long) reader["width"];
            value.Height = (int) (long) reader["height"];
            value.Horizontal = (int) (long) reader["horizontal"];
            // Only an exact "Y" gives true; "N", "y" or any other text gives false.
            value.IsMainCard = "Y".Equals((string) reader["main_card"]);
            value.LibEncoding = (string) reader["lib_encoding"];
            value.LibFontWidth = (int) (long) reader["lib_font_width"];
            value.LibFontHeight = (int) (long) reader["lib_font_height"];
            value.LibFontStyle = (string) reader["lib_font_style"];
            return value;
        }
    }
}

/*
 * Reads and writes script rows through one SQLite connection supplied by the caller, who also
 * opens, closes and wraps it in transactions. Each method builds a fresh command with named
 * parameters. Insert and Update share AddParameters, and every read goes through Convert or
 * ViewConvert. SearchByProgram rebuilds a program's play order in memory by following the links,
 * while SearchByPlayIndex steps one link backwards.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace TorleTec.DB.Dao
{
    /// <summary>
    /// Data access for script rows, plus reads from program_script_view. The rows of a program form
    /// a linked play order: play_index holds the next row's id (-1 at the tail) and first_content
    /// "Y" marks the head.
    /// </summary>
    public class ScriptDao
    {
        /// <summary>
        /// The column order here fixes ordinal 6 for content_image, which Convert passes to
        /// IsDBNull, so change both together.
        /// </summary>
        private const string SQL = "SELECT id,program,program_name,play_index,content_type,content_text,content_image,first_content FROM script ";
        /// <summary>
        /// content_image is ordinal 5 here, which ViewConvert relies on.
        /// </summary>
        private const string SQL_VIEW = "SELECT id,program_name,play_index,content_type,content_text,content_image FROM program_script_view ";
        private SQLiteConnection conn;

        public ScriptDao(SQLiteConnection conn)
        {
            this.conn = conn;
        }

        public void Insert(Script value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "insert into script(program,program_name,play_index,content_type,content_text,content_image,first_content) values (:program,:program_name,:play_index,:content_type,:content_text,:content_image,:first_content)";
            // No id is sent: SQLite assigns it, and value.Id is filled in below.
            AddParameters(cmd, value);
            cmd.ExecuteNonQuery();

            cmd = conn.CreateCommand();
            cmd.CommandText = "select seq from sqlite_sequence where name='script'";
            // sqlite_sequence holds the largest id an AUTOINCREMENT table has handed out, so
            // straight after the insert it is the new row's id; it comes back as a long, hence the
            // cast through long.
            value.Id = (int) (long) cmd.ExecuteScalar();
        }

        public void Update(Script value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "update script set program=:program,program_name=:program_name,play_index=:play_index,content_type=:content_type,content_text=:content_text,content_image=:content_image,first_content=:first_content where id=:id";
            AddParameters(cmd, value);
            // Every column but id is overwritten, so fields left at their defaults are written
            // too: null strings, 0, and N for first_content.
            cmd.Parameters.AddWithValue("id", value.Id);
            cmd.ExecuteNonQuery();
        }

        public void Delete(Script value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            // Only this row goes and no neighbour is relinked. The row before it still names this
            // id, so SearchByProgram's walk stops there until the caller updates that row's
            // play_index.
            cmd.CommandText = "delete from script where id=:id";
            cmd.Parameters.AddWithValue("id", value.Id);
            cmd.ExecuteNonQuery();
        }

        public void DeleteByProgram(int value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "delete from script where program=:program";
            cmd.Parameters.AddWithValue("program", value);
            cmd.ExecuteNonQuery();
        }

        public Script SearchByPk(int id)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = SQL + "where id=:id";
            cmd.Parameters.AddWithValue("id", id);
            return SearchOne(cmd);
        }

        /// <summary>
        /// The script whose play_index is the given id, that is the one played before it; null when
        /// none.
        /// </summary>
        public Script SearchByPlayIndex(int play_index)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = SQL + "where play_index=:play_index";
            cmd.Parameters.AddWithValue("play_index", play_index);
            // When several rows share the value, as every tail shares -1, only the first row
            // SQLite returns comes back.
            return SearchOne(cmd);
        }

        /// <summary>
        /// The program's scripts in play order: from the head, each next one is the row whose id is
        /// the play_index before it, up to -1.
        /// </summary>
        public IList<Script> SearchByProgram(int program)
        {
            IList<Script> values = new List<Script>();
            IDictionary<int, Script> rows = new Dictionary<int, Script>();
            Script head = null;

            SQLiteCommand cmd = conn.CreateCommand();
            // Ascending id means that when several rows are marked first, the lowest id becomes
            // the head.
            cmd.CommandText = SQL + "where program=:program order by id asc";
            cmd.Parameters.AddWithValue("program", program);
            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                Script value = Convert(reader);
                rows[value.Id] = value;
                if (value.IsFrist && head == null)
                {
                    head = value;
                }
            }
            reader.Close();

            // TryGetValue sets value to null when the key is missing, which ends the loop at -1 or
            // at any play_index naming no row of this program. Example: head 5 -> 9, 9 -> 7, 7 ->
            // -1 gives 5, 9, 7. With no head the list is empty, and rows not reached from the head
            // are left out.
            for (Script value = head; value != null; rows.TryGetValue(value.PlayIndex, out value))
            {
                values.Add(value);
                // Dropping each visited row makes a link back to it miss, so a cycle ends the walk
                // instead of looping forever.
                rows.Remove(value.Id);
            }

            return values;
        }

        public IList<ProgramScriptView> SearchViewByProgram(int program)
        {
            IList<ProgramScriptView> values = new List<ProgramScriptView>();

            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = SQL_VIEW + "where id=:program order by id asc";
            cmd.Parameters.AddWithValue("program", program);
            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                values.Add(ViewConvert(reader));
            }
            reader.Close();

            return values;
        }

        private void AddParameters(SQLiteCommand cmd, Script value)
        {
            cmd.Parameters.AddWithValue("program", value.Program);
            cmd.Parameters.AddWithValue("program_name", value.ProgramName);
            cmd.Parameters.AddWithValue("play_index", value.PlayIndex);
            cmd.Parameters.AddWithValue("content_type", value.ContentType);
            cmd.Parameters.AddWithValue("content_text", value.ContentText);
            cmd.Parameters.AddWithValue("content_image", value.ContentImage);
            // Convert reads anything but Y as false.
            cmd.Parameters.AddWithValue("first_content", value.IsFrist ? "Y" : "N");
        }

        private Script SearchOne(SQLiteCommand cmd)
        {
            Script value = null;
            SQLiteDataReader reader = cmd.ExecuteReader();
            // Only the first row is read; the rest are dropped when the reader closes.
            if (reader.Read())
            {
                value = Convert(reader);
            }
            reader.Close();

            return value;
        }

        private Script Convert(SQLiteDataReader reader)
        {
            Script value = new Script();
            // System.Data.SQLite returns INTEGER columns boxed as long, and a boxed long must be
            // unboxed as long before it can narrow to int.
            value.Id = (int) (long) reader["id"];
            value.Program = (int) (long) reader["program"];
            // These columns are cast directly, so a NULL in one throws InvalidCastException; only
            // content_image may be NULL.
            value.ProgramName = (string) reader["program_name"];
            value.PlayIndex = (int) (long) reader["play_index"];
            value.ContentType = (string) reader["content_type"];
            value.ContentText = (string) reader["content_text"];
            value.ContentImage = reader.IsDBNull(6) ? null : (string) reader["content_image"];
            value.IsFrist = "Y".Equals((string) reader["first_content"]);
            return value;
        }

        private ProgramScriptView ViewConvert(SQLiteDataReader reader)
        {
            ProgramScriptView value = new ProgramScriptView();
            value.Id = (int) (long) reader["id"];
            value.ProgramName = (string) reader["program_name"];
            value.PlayIndex = (int) (long) reader["play_index"];
            value.ContentType = (string) reader["content_type"];
            value.ContentText = (string) reader["content_text"];
            // A NULL content_image becomes null.
            value.ContentImage = reader.IsDBNull(5) ? null : (string) reader["content_image"];
            return value;
        }
    }
}

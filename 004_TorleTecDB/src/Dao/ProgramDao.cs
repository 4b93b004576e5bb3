/*
 * Reads and writes rows of the program table over a connection handed in by the caller, which this
 * class neither opens nor closes. Every statement uses named parameters. Insert writes the row and
 * then reads back the id the database assigned. The searches map rows through Convert. A missed
 * SearchByPK returns null, while a missed SearchByProgram returns an empty Program.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace TorleTec.DB.Dao
{
    /// <summary>
    /// Data access for the program table.
    /// </summary>
    public class ProgramDao
    {
        /// <summary>
        /// The trailing space lets a WHERE or ORDER BY clause be appended directly.
        /// </summary>
        private const string SQL = "SELECT id,program_name FROM program ";
        private SQLiteConnection conn;

        public ProgramDao(SQLiteConnection conn)
        {
            this.conn = conn;
        }

        public void Insert(Program value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            // No id is supplied, so the database assigns it.
            cmd.CommandText = "insert into program(program_name) values (:program_name)";
            cmd.Parameters.AddWithValue("program_name", value.ProgramName);
            cmd.ExecuteNonQuery();

            cmd = conn.CreateCommand();
            // For an AUTOINCREMENT table, sqlite_sequence keeps the largest id handed out, which
            // right after the insert is the new row's. For example, with ids 1 to 5 used, the
            // insert takes 6 and Id becomes 6.
            cmd.CommandText = "select seq from sqlite_sequence where name='program'";
            // SQLite integers come back as long, so the value is unboxed as long before being
            // narrowed to int.
            value.Id = (int) (long) cmd.ExecuteScalar();
        }

        public void Update(Program value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "update program set program_name=:program_name where id=:id";
            cmd.Parameters.AddWithValue("program_name", value.ProgramName);
            cmd.Parameters.AddWithValue("id", value.Id);
            // An id that matches no row changes nothing and raises no error.
            cmd.ExecuteNonQuery();
        }

        public void Delete(Program value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "delete from program where id=:id";
            cmd.Parameters.AddWithValue("id", value.Id);
            cmd.ExecuteNonQuery();
        }

        public Program SearchByPK(int id)
        {
            Program value = null;

            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = SQL + "where id=:id";
            cmd.Parameters.AddWithValue("id", id);
            SQLiteDataReader reader = cmd.ExecuteReader();
            // Only the first row is read; an id match gives at most one.
            if (reader.Read())
            {
                value = Convert(reader);
            }
            reader.Close();

            return value;
        }

        /// <summary>
        /// Finds a program by name; when none matches an empty Program (Id 0, null name) comes back.
        /// </summary>
        public Program SearchByProgram(string programName)
        {
            Program value = new Program();

            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = SQL + "where program_name=:program_name";
            cmd.Parameters.AddWithValue("program_name", programName);
            SQLiteDataReader reader = cmd.ExecuteReader();
            // If several programs share the name, only the first row the query returns is used.
            if (reader.Read())
            {
                value = Convert(reader);
            }
            reader.Close();

            return value;
        }

        public IList<Program> SearchAll()
        {
            IList<Program> values = new List<Program>();

            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = SQL + "order by id asc";
            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                values.Add(Convert(reader));
            }
            reader.Close();

            return values;
        }

        private Program Convert(SQLiteDataReader reader)
        {
            Program value = new Program();
            // Columns are read by name, so their order in SQL does not matter.
            value.Id = (int) (long) reader["id"];
            value.ProgramName = (string) reader["program_name"];
            return value;
        }
    }
}

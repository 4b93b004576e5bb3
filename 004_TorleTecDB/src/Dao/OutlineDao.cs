/*
 * Manages outline rows, each a piece of content with a play index that belongs to a program, plus
 * read-only results from program_outline_view. Single rows are inserted, updated or deleted by id,
 * and a list can be inserted in one transaction. A whole program's rows can be deleted or listed
 * together. Convert and ViewConvert turn reader rows into Outline and ProgramOutlineView objects,
 * and each checks content_image for NULL by its position in the matching SQL constant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;

namespace TorleTec.DB.Dao
{
    public class OutlineDao
    {
        /// <summary>
        /// Column positions matter: Convert checks content_image at ordinal 6 here, and ViewConvert
        /// checks it at ordinal 5 in SQL_VIEW.
        /// </summary>
        private const string SQL = "SELECT id,program,program_name,play_index,content_type,content_text,content_image FROM outline ";
        private const string SQL_VIEW = "SELECT id,program_name,play_index,content_type,content_text,content_image FROM program_outline_view ";
        private SQLiteConnection conn;

        public OutlineDao(SQLiteConnection conn)
        {
            this.conn = conn;
        }

        public void Insert(Outline value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "insert into outline(program,program_name,play_index,content_type,content_text,content_image) values (:program,:program_name,:play_index,:content_type,:content_text,:content_image)";
            cmd.Parameters.AddWithValue("program", value.Program);
			cmd.Parameters.AddWithValue("program_name", value.ProgramName);
			cmd.Parameters.AddWithValue("play_index", value.PlayIndex);
			cmd.Parameters.AddWithValue("content_type", value.ContentType);
			cmd.Parameters.AddWithValue("content_text", value.ContentText);
			cmd.Parameters.AddWithValue("content_image", value.ContentImage);
            cmd.ExecuteNonQuery();
            
			cmd = conn.CreateCommand();
			// Reads the id AUTOINCREMENT just gave this row from sqlite_sequence and copies it
			// into the object; the boxed long from ExecuteScalar is unboxed before narrowing.
			cmd.CommandText = "select seq from sqlite_sequence where name='outline'";
			value.Id = (int) (long) cmd.ExecuteScalar();
        }

		public void Insert(IList<Outline> values)
        {
            // Batches every insert into one transaction; if any insert throws, Commit is never
            // reached and disposing the transaction rolls it back.
            using (SQLiteTransaction tx = conn.BeginTransaction())
            {
                // Each Insert reads sqlite_sequence on the same connection inside the transaction,
                // so it sees its own row's id; an empty list just commits an empty transaction.
                foreach (Outline value in values)
                {
                    Insert(value);
                }
                tx.Commit();
            }
        }

        public void Update(Outline value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "update outline set program=:program,program_name=:program_name,play_index=:play_index,content_type=:content_type,content_text=:content_text,content_image=:content_image where id=:id";
            cmd.Parameters.AddWithValue("program", value.Program);
			cmd.Parameters.AddWithValue("program_name", value.ProgramName);
			cmd.Parameters.AddWithValue("play_index", value.PlayIndex);
			cmd.Parameters.AddWithValue("content_type", value.ContentType);
			cmd.Parameters.AddWithValue("content_text", value.ContentText);
			cmd.Parameters.AddWithValue("content_image", value.ContentImage);
            cmd.Parameters.AddWithValue("id", value.Id);
            cmd.ExecuteNonQuery();
        }

        public void Delete(Outline value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "delete from outline where id=:id";
            cmd.Parameters.AddWithValue("id", value.Id);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns the row with this id, or null when none exists.
        /// </summary>
        public Outline SearchByPk(int id)
        {
            Outline outline = null;

            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = SQL + "where id=:id";
            cmd.Parameters.AddWithValue("id", id);
            SQLiteDataReader reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                outline = Convert(reader);
            }
            reader.Close();

            return outline;
        }

        /// <summary>
        /// play_index is not limited to one program and there is no ORDER BY. When several programs
        /// share the index, the first row SQLite yields is returned, and null if there is none.
        /// </summary>
        public Outline SearchByPlayIndex(int play_index)
        {
            Outline outline = null;

            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = SQL + "where play_index=:play_index";
            cmd.Parameters.AddWithValue("play_index", play_index);
            SQLiteDataReader reader = cmd.ExecuteReader();
            if (reader.Read())
            {
				outline = Convert(reader);
            }
            reader.Close();

            return outline;
        }

		/// <summary>
		/// Removes every outline row of the program in one statement; finding no matching rows is
		/// not an error.
		/// </summary>
		public void DeleteByProgram(int value)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = "delete from outline where program=:program";
            cmd.Parameters.AddWithValue("program", value);
            cmd.ExecuteNonQuery();
        }

		/// <summary>
		/// Returns the program's rows in ascending id order, or an empty list when it has none.
		/// </summary>
		public IList<Outline> SearchByProgram(int program)
        {
            SQLiteCommand cmd;

			IList<Outline> values = new  List<Outline>();
            

            cmd = conn.CreateCommand();
			cmd.CommandText = SQL + "where program=:program order by id asc";
			cmd.Parameters.AddWithValue("program", program);

			SQLiteDataReader reader = cmd.ExecuteReader();

            while (reader.Read())
            {
                values.Add(Convert(reader));
            }
            reader.Close();

            return values;
        }


		/// <summary>
		/// The argument is matched against the view's id column, not a program column, and results
		/// are ordered by id; an empty list means no match.
		/// </summary>
		public IList<ProgramOutlineView> SearchViewByProgram(int program)
        {
			SQLiteCommand cmd;

			IList<ProgramOutlineView> values = new List<ProgramOutlineView>();
			
            cmd = conn.CreateCommand();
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

        private Outline Convert(SQLiteDataReader reader)
        {
           Outline value = new Outline();
            value.Id = (int) (long) reader["id"];
			value.Program = (int) (long) reader["program"];
			value.ProgramName = (string) reader["program_name"];
            value.PlayIndex = (int) (long) reader["play_index"];
			value.ContentType = (string) reader["content_type"];
			value.ContentText = (string) reader["content_text"];
            // Ordinal 6 is content_image in SQL, and a NULL there becomes null; the other columns
            // are cast directly and must be non-null.
            value.ContentImage = reader.IsDBNull(6) ? null : (string) reader["content_image"];
            return value;
        }

		private ProgramOutlineView ViewConvert(SQLiteDataReader reader)
		{
			ProgramOutlineView value = new ProgramOutlineView();
			value.Id = (int)(long)reader["id"];
			value.ProgramName = (string)reader["program_name"];
			value.PlayIndex = (int)(long)reader["play_index"];
			value.ContentType = (string)reader["content_type"];
			value.ContentText = (string)reader["content_text"];
			// Ordinal 5 is content_image in SQL_VIEW, one less than in SQL because the view query
			// has no program column.
			value.ContentImage = reader.IsDBNull(5) ? null : (string)reader["content_image"];
			return value;
		}
    }
}

/*
 * Wraps one shared SQL Server CE connection. Start must run first: it builds the connection and
 * creates the database file if it does not exist. Query, ExistTable and Select each open the
 * connection if it is closed, run one command and close it in finally. They rethrow any captured
 * exception only after that, so the connection is closed after every call. Stop closes it if it is
 * still open.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Data;

namespace MiviLor.Tools
{
    /// <summary>
    /// Holds one result row, mapping each column name to its value.
    /// </summary>
    public class SQLHelperRow
    {
        public Dictionary<string, object> Values = new Dictionary<string, object>();
    }

    public class SQLHelper
    {
        /// <summary>
        /// Stays null until Start runs, so every other method requires Start first.
        /// </summary>
        static SqlCeConnection objCon;

        #region Public Methods

        public static void Start(string fileName)
        {
            SqlCeEngine engine = new SqlCeEngine("Data Source=" + fileName);

            objCon = new SqlCeConnection("Data Source=" + fileName);

            // An existing file is left untouched. The connection is only built here, not opened.
            if (!File.Exists(fileName))
            {
                engine.CreateDatabase();
            }
            engine.Dispose();
        }

        public static void Stop()
        {
            if (objCon.State != ConnectionState.Closed)
                objCon.Close();
        }

        /// <summary>
        /// Runs a command that returns no rows. An empty or null query returns without opening the
        /// connection.
        /// </summary>
        public static void Query(string query)
        {
            if (String.IsNullOrEmpty(query))
                return;
            if (objCon.State == ConnectionState.Closed)
                objCon.Open();
            SqlCeCommand sqlCeCom = new SqlCeCommand(query, objCon);

            Exception insideEx = null;
            try
            {
                sqlCeCom.ExecuteNonQuery();
            }
            catch (SqlCeException sqlEx)
            {
                insideEx = sqlEx;
            }
            catch (Exception ex)
            {
                insideEx = ex;
            }
            finally
            {
                objCon.Close();
            }

            if (insideEx != null)
                throw insideEx;
        }

        /// <summary>
        /// Passes the name as a parameter and returns true only when the count is exactly 1; an
        /// empty name returns false without a query.
        /// </summary>
        public static bool ExistTable(string table)
        {
            if (String.IsNullOrEmpty(table))
                return false;
            if (objCon.State == ConnectionState.Closed)
                objCon.Open();

            Exception insideEx = null;
            Int32 count = 0;
            try
            {
                SqlCeCommand sqlCeCom = new SqlCeCommand("SELECT COUNT(TABLE_NAME) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME=@table", objCon);
                sqlCeCom.Parameters.AddWithValue("@table", table);
                count = (int)sqlCeCom.ExecuteScalar();

            }
            catch (SqlCeException sqlEx)
            {
                insideEx = sqlEx;
            }
            catch (Exception ex)
            {
                insideEx = ex;
            }
            finally
            {

                objCon.Close();
            }

            if (insideEx != null)
                throw insideEx;
            return count == 1;
        }

        /// <summary>
        /// An empty query returns an empty array. A result with two columns of the same name makes
        /// Add throw, and that exception is rethrown after the connection closes, so no rows are
        /// returned.
        /// </summary>
        public static SQLHelperRow[] Select(string selectQuery)
        {
            if (String.IsNullOrEmpty(selectQuery))
                return new SQLHelperRow[0];
            if (objCon.State == ConnectionState.Closed)
                objCon.Open();

            SqlCeCommand sqlCeCom = new SqlCeCommand(selectQuery, objCon);
            List<SQLHelperRow> rows = new List<SQLHelperRow>();
            Exception insideEx = null;
            try
            {
                SqlCeDataReader dataReader = sqlCeCom.ExecuteReader();
                while (dataReader.Read())
                {
                    SQLHelperRow row = new SQLHelperRow();
                    for (int i = 0; i < dataReader.FieldCount; i++)
                    {
                        row.Values.Add(dataReader.GetName(i), dataReader.GetValue(i));
                    }
                    rows.Add(row);
                }
                dataReader.Close();
            }
            catch (SqlCeException sqlEx)
            {
                insideEx = sqlEx;
            }
            catch (Exception ex)
            {
                insideEx = ex;

            }
            finally
            {
                objCon.Close();
            }

            if (insideEx != null)
                throw insideEx;

            return rows.ToArray();
        }

        #endregion
    }
}

/*
 * Loads, edits and saves the "armNastr" connection string in the program's .config file, and
 * checks the connected database against the table and column layout in NastrTables.xml.
 * ConnectionStrings keeps the opened configuration and its connection-string collection in static
 * fields. Load must run before Current or Save, because both use those fields. CheckDB compares
 * each listed table and column with INFORMATION_SCHEMA. It collects every mismatch into one
 * message and returns false only if the user cancels that message.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using Microsoft.ApplicationBlocks.Data;

namespace armNastr
{
#region Работа с config файлом


    internal sealed class ConnectionStrings
    {
        /// <summary>
        /// Key of the entry that Current reads and writes in the config's connection strings.
        /// </summary>
        static readonly string m_currentName = "armNastr";
        /// <summary>
        /// Set by Load only when the file has at least one connection string; until then Current
        /// cannot be used.
        /// </summary>
        static System.Configuration.ConnectionStringSettingsCollection m_connectionStrings;
        /// <summary>
        /// Kept so that Save writes back to the same file that Load opened.
        /// </summary>
        static System.Configuration.Configuration m_configuration;
        internal static string Current
        {
            get
            {
                return m_connectionStrings[m_currentName].ConnectionString;
            }
            set
            {            
                m_connectionStrings[m_currentName].ConnectionString = value;
            }
        }
        internal static void Load()
        {
            // The path is built from the current working directory, not from the executable's own
            // folder. OpenExeConfiguration then opens that path with ".config" appended.
            string exe = System.IO.Path.Combine(System.Environment.CurrentDirectory, "armNastr.exe");
            m_configuration = System.Configuration.ConfigurationManager.OpenExeConfiguration(exe);
            System.Configuration.ConnectionStringsSection connectionStrings = m_configuration.ConnectionStrings;
            // This only catches a completely empty collection. When other entries exist but
            // "armNastr" does not, the catch below handles it.
            if (connectionStrings.ConnectionStrings.Count<1)
            {
                MessageBox.Show(string.Format("Не задан connectionString\r\n{0}", m_configuration.FilePath), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                ClientLogger.Error(string.Format("connectionString с ключом {0} отсутствует в файле {1}", m_currentName, m_configuration.FilePath));
                return;
            }
            m_connectionStrings = connectionStrings.ConnectionStrings;
            try
            {
                // A missing "armNastr" entry makes the indexer return null, so reading
                // ConnectionString throws. The catch then adds a default entry.
                Current = m_connectionStrings[m_currentName].ConnectionString;
            }
            catch(Exception ex)
            {
                ClientLogger.Error("Ошибка получения значения ConnectionString. Используем значения по умолчанию", ex);
                // The default entry has pooling off and a 60-second connect timeout, with no
                // server or credentials.
                System.Configuration.ConnectionStringSettings connectionString = new System.Configuration.ConnectionStringSettings();
                SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder();
                connectionStringBuilder.Clear();
                connectionStringBuilder.Pooling = false;
                connectionStringBuilder.ConnectTimeout = 60;
                connectionString.ConnectionString = connectionStringBuilder.ConnectionString;
                connectionString.Name = m_currentName;
                m_connectionStrings.Add(connectionString);
            }
        }
        internal static void Save()
        {
            SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder();
            // The full string, password included, is saved first so the running session keeps it
            // after the file is written.
            string lastValue = Current;
            connectionStringBuilder.ConnectionString = Current;
            // The password is blanked only for the copy written to disk, then restored on the last
            // line.
            connectionStringBuilder.Password = string.Empty;
            Current = connectionStringBuilder.ConnectionString;
            m_configuration.Save();
            Current = lastValue;            
        }
    }

#endregion

    internal class CheckDB
    {
        public static bool Check()
        {
            bool result = true;
            StringBuilder errors = new StringBuilder();
            // If reading the XML fails, the message is shown and the DataSet stays empty, so the
            // table check below returns true without checking anything.
            DataSet d = new DataSet();
            try
            {
                d.ReadXml("NastrTables.xml");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            if (d == null || d.Tables.Count==0 || d.Tables.IndexOf("table")==-1)
                return result;
            // Expects a "table" table with name and table_Id, and a "column" table with table_id,
            // name, null, type and length. Column rows are linked to their table by table_id.
            foreach(DataRow row in d.Tables["table"].Rows)
            {
                string table = (string)row["name"];
                string tableId = row["table_Id"].ToString();
                string curColType;
                //проверить существует ли таблица
                string tableExist = SqlCommon.GetScalar(string.Format("SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME='{0}'", table.Replace("'", "''")));
                if (tableExist != null)
                {
                    //если существует, проверить столбцы
                    foreach (DataRow rowCol in d.Tables["column"].Select("[table_id]=" + tableId))
                    {
                        // The column name is matched with LIKE, so any _ or % in it act as
                        // patterns. Only the first returned row is checked.
                        DataTable dt = SqlCommon.ExecuteDataTable(string.Format("SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='{0}' AND COLUMN_NAME LIKE '{1}'", table.Replace("'", "''"), rowCol["name"].ToString().Replace("'", "''")));
                        if (dt.Rows.Count == 0)
                        {
                            errors.AppendFormat("В таблице {0} не найдена колонка {1}\r\n", table, rowCol["name"]);
                        }
                        else
                        {
                            // Case-insensitive, so "yes" in the XML matches "YES". The message
                            // depends on which nullability the XML asks for.
                            if (string.Compare(dt.Rows[0]["IS_NULLABLE"].ToString(), (string)rowCol["null"], true) != 0)
                            {
                                if (rowCol["null"].ToString() == "YES")
                                    errors.AppendFormat("В таблице {0} в колонке {1} необходимо убрать NOT NULL\r\n", table, rowCol["name"]);
                                else
                                    errors.AppendFormat("В таблице {0} в колонке {1} необходимо проставить NOT NULL\r\n", table, rowCol["name"]);
                            }
 
                            // curColType is built to match the XML "length" text. Character types
                            // give their length, with -1 shown as "max". Numeric types give the
                            // precision, plus ",scale" when there is a scale other than 0, e.g.
                            // precision 18 and scale 2 give "18,2".
                            curColType = "";
                            if (dt.Rows[0]["CHARACTER_MAXIMUM_LENGTH"] != DBNull.Value)
                            {
                                curColType = dt.Rows[0]["CHARACTER_MAXIMUM_LENGTH"].ToString();
                                if (curColType == "-1")
                                    curColType = "max";
                            }
                            else if (dt.Rows[0]["NUMERIC_PRECISION"] != DBNull.Value)
                            {
                                curColType = dt.Rows[0]["NUMERIC_PRECISION"].ToString();
                                if (dt.Rows[0]["NUMERIC_SCALE"] != DBNull.Value && dt.Rows[0]["NUMERIC_SCALE"].ToString() != "0")
                                    curColType = curColType + "," + dt.Rows[0]["NUMERIC_SCALE"];
                            }
                            // The type and the size are checked on their own, so one column can
                            // add two errors.
                            if (string.Compare(dt.Rows[0]["DATA_TYPE"].ToString(), (string)rowCol["type"], true) != 0)
                            {
                                errors.AppendFormat("В таблице {0} неверный тип в колонке {1}: надо {2}\r\n", table, rowCol["name"], rowCol["type"]);
                            }
                            // An empty XML length skips the size check. A column with neither a
                            // character length nor a precision gives "", so any non-empty XML
                            // length is reported for it. For example, XML "MAX" matches "max".
                            if ((string)rowCol["length"] != "" && string.Compare(curColType, (string)rowCol["length"], true) != 0)
                            {
                                errors.AppendFormat("В таблице {0} неверный размер данных в колонке {1}: надо {2}\r\n", table, rowCol["name"], rowCol["length"]);
                            }
                        }
                    }
                }
                else
                {
                    errors.AppendFormat("Таблица {0} не найдена\r\n", table);
                }
            }
            // Starts as OK, so with no errors, or if the user presses OK, the result stays true.
            DialogResult dialogRes=DialogResult.OK;
            if (errors.Length > 0)
            {
                dialogRes = MessageBox.Show(errors.ToString() + "\r\nИгнорировать?", "Несоответствие базы", MessageBoxButtons.OKCancel);
            }
            if (dialogRes == DialogResult.Cancel)
                result = false;
            return result;
        }
    }
}

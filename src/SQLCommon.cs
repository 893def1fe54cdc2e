namespace armNastr {
    using System;
    using System.Collections.Specialized;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using log4net;
    using Microsoft.ApplicationBlocks.Data;
    using System.Windows.Forms;
    using log4net.Appender;
    using log4net.Repository.Hierarchy;
    using log4net.Layout;

    /// <summary>
    /// Overloads that take a connection string or no connection create their own connection and
    /// dispose it. Overloads that take a SqlConnection leave its lifetime to the caller.
    /// </summary>
    internal class SqlCommon 
    {
        /// <summary>
        /// Стандартное время таймаута, при выполнении комманд к серверу (секунды)
        /// </summary>
        public static int CmdTimeout = 100000;

		/// <summary>
		/// Заголовок для открытия сетевого соединения
		/// </summary>
        public static string ConnStartSQL = @"SET ANSI_NULLS ON " +
                            "SET ARITHABORT ON " +
                            "SET CONCAT_NULL_YIELDS_NULL ON " +
                            "SET ANSI_PADDING ON " +
                            "SET ANSI_WARNINGS ON " +
                            "SET NUMERIC_ROUNDABORT OFF " +
                            "SET TRANSACTION ISOLATION LEVEL READ UNCOMMITTED " +
							"SET NOCOUNT ON";
 
        /// <summary>
        /// This runs on ConnectionStrings.Current.
        /// </summary>
        public static string GetScalar(string queryString)
        {
            return SqlCommon.ExecuteScalar(ConnectionStrings.Current, queryString);
        }

        /// <summary>
        /// The connection string is the second argument here, the reverse of the ExecuteScalar
        /// order.
        /// </summary>
        public static string GetScalar(string queryString, string connString)
        {
            return SqlCommon.ExecuteScalar(connString, queryString);
        }


        public static string GetUserObjectPropertyValue(string aObject, string objectField)
        {
            using (SqlConnection sc = NewSqlConnection(ConnectionStrings.Current))
            {
                return GetUserObjectPropertyValue(aObject, objectField, sc);
            }
        }


        /// <summary>
        /// Gets the value of the user object property.
        /// </summary>
        /// <param name="aObject">A object.</param>
        /// <param name="objectField">The object field.</param>
        /// <param name="sc">The sc.</param>
        public static string GetUserObjectPropertyValue(string aObject, string objectField, SqlConnection sc)
        {
            // This overload differs from GetSystemObjectPropertyValue only in passing 0 instead of
            // null as the third argument to get_val.
            return ExecuteScalar(sc, string.Format("select dbo.get_val('{0}','{1}', 0)", EscapeSqlLiteral(aObject), EscapeSqlLiteral(objectField)));
        }

        public static string GetObjectId(string aObject)
        {
            return GetScalar(string.Format("select dbo.obj_id('{0}')", EscapeSqlLiteral(aObject)));
        }

        public static string GetUserObjectPropertyValueRec(string aObject, string objectField)
        {
            return ExecuteScalar(ConnectionStrings.Current, string.Format("select * from dbo.get_val_rec_user('{0}','{1}', 0)", EscapeSqlLiteral(aObject), EscapeSqlLiteral(objectField)));
        }

        public static string GetSystemObjectPropertyValue(string aObject, string objectField)
        {
            return ExecuteScalar(ConnectionStrings.Current, string.Format("select dbo.get_val('{0}','{1}', null)", EscapeSqlLiteral(aObject), EscapeSqlLiteral(objectField)));
        }



        public static void SetObjectPropertyValue(string aObject, string objectField, string fieldValue)
        {
            // видоизменяем строковое значение поля
            // удваиваем кавычки для того, чтобы сервер знал, что это символ, а не конец выражения
            ExecuteNonQuery("exec set_val '" + EscapeSqlLiteral(aObject) + "', '" + EscapeSqlLiteral(objectField) + "', 0, '" + fieldValue.Replace("'", "''") + "'");
        }

        /// <summary>
        /// The procedure name is placed into the text unquoted and unescaped, so it must be a plain
        /// procedure name.
        /// </summary>
        public static void SetObjectPropertyValue(string nProcedure,string aObject, string objectField, string fieldValue)
        {
            // видоизменяем строковое значение поля
            // удваиваем кавычки для того, чтобы сервер знал, что это символ, а не конец выражения
            ExecuteNonQuery(String.Format("exec {0} @ObjCode='{1}', @PropCode='{2}', @Value='{3}'",nProcedure, EscapeSqlLiteral(aObject), EscapeSqlLiteral(objectField), fieldValue.Replace("'", "''")));
        }

        /// <summary>
        /// Удваивает кавычки в значении, подставляемом в строковый литерал запроса
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Null passes through unchanged. String.Format renders null as an empty string, so the
            // literal becomes ''.
            return value == null ? null : value.Replace("'", "''");
        }


        public static void SQLCheckRegistration(SqlConnection sqlConnection)
        {
           
        }


        /// <summary>
        /// исправляет ссылку на хелп для SqlException тем, что дополняет ссылку со списком всех ошибок. (Ссылка помещается в открывшейся стороне с ошибкой)
        /// </summary>
        /// <param name="ex"></param>
        private static void CorrectSqlExceptionHelpLink(SqlException ex)
        {
            // One bracketed entry is appended per server error. For example, two errors give two
            // "[PROC..][LN..][SL..][MS..]<br>" blocks after any existing HelpLink text.
            foreach (SqlError innEx in ex.Errors)
            {
                // Формируем тело списка ошибок
                ex.HelpLink += string.Format("[PROC: {0}][LN: {1}][SL: {2}][MS: {3}]<br>", innEx.Procedure, innEx.LineNumber, innEx.Class, innEx.Message);
            }

        }
        /// <summary>
        /// Создание соединения из строки подключения.
        /// </summary>
        public static SqlConnection NewSqlConnection()
        {
            return NewSqlConnection(ConnectionStrings.Current);
        }
        /// <summary>
        /// Создание соединения из строки подключения.
        /// </summary>
        /// <param name="connectionString">Строка подключения к для создания соединения</param>
        public static SqlConnection NewSqlConnection(string connectionString)
        {
            // The connection is not opened here.
            SqlConnection sqlConnection = new SqlConnection(connectionString);
            SQLCheckRegistration(sqlConnection);

            // The session settings in ConnStartSQL are the first command sent on every new
            // connection.
            SqlCommon.ExecuteNonQuery(sqlConnection, SqlCommon.ConnStartSQL);
            return sqlConnection;
        }


        #region Internal nonquery

        /// <summary>
        /// Выполняет запрос на создаваемом для него соединении.
        /// Генерирует исключения SqlException при ошибках соединения, либо при выполнении запроса.
        /// </summary>
        /// <param name="queryString">Запрос или команда сервера</param>
        public static void ExecuteNonQuery(string queryString)
        {
            SqlCommon.ExecuteNonQuery(ConnectionStrings.Current, queryString);
        }
        /// <summary>
        /// Выполняет запрос на создаваемом для него соединении.
        /// Генерирует исключения SqlException при ошибках соединения, либо при выполнении запроса.
        /// </summary>
        /// <param name="connectionString">Строка подключения к базе SQL</param>
        /// <param name="queryString">Запрос или команда сервера</param>
        public static void ExecuteNonQuery(string connectionString, string queryString)
        {
            // A null preScripts array is accepted and skipped by the
            // ExecuteNonQuery(SqlConnection, StringCollection[]) overload.
            ExecuteNonQuery(connectionString, queryString, null);
        }

        /// <summary>
        /// Выполняет запрос на создаваемом для него соединении.
        /// Генерирует исключения SqlException при ошибках соединения, либо при выполнении запроса.
        /// </summary>
        /// <param name="queryString">Запрос или команда сервера</param>
        /// <param name="preScripts">Массив комманд, выполняемых перед выполнением запроса</param>
        public static void ExecuteNonQuery(string queryString, params StringCollection[] preScripts)
        {
            ExecuteNonQuery(ConnectionStrings.Current, queryString, preScripts);
        }

        /// <summary>
        /// Выполняет запрос на создаваемом для него соединении.
        /// Генерирует исключения SqlException при ошибках соединения, либо при выполнении запроса.
        /// </summary>
        /// <param name="connectionString">Строка подключения к базе SQL</param>
        /// <param name="queryString">Запрос или команда сервера</param>
        /// <param name="preScripts">Массив комманд, выполняемых перед выполнением запроса</param>
        public static void ExecuteNonQuery(string connectionString, string queryString, params StringCollection[] preScripts)
        {
            // The connection is disposed even when the query throws.
            using (SqlConnection sqlConnection = NewSqlConnection(connectionString))
            {
                SqlCommon.ExecuteNonQuery(sqlConnection, queryString, preScripts);
            }
        }

        /// <summary>
        /// Выполняет запрос на существующем соединении.
        /// Генерирует исключения SqlException при ошибках соединения, либо при выполнении запроса.
        /// </summary>
        /// <param name="sqlConnection">Соединение с базой SQL</param>
        /// <param name="queryString">Запрос или команда сервера</param>
        /// <param name="preScripts">Массив комманд, выполняемых перед выполнением запроса</param>
        public static void ExecuteNonQuery(SqlConnection sqlConnection, string queryString, params StringCollection[] preScripts)
        {
            // The pre-scripts always run before the query, on the same connection.
            SqlCommon.ExecuteNonQuery(sqlConnection, preScripts);
            SqlCommon.ExecuteNonQuery(sqlConnection, queryString);
        }

        /// <summary>
        /// Выполняет набор запросов на одном соединении.
        /// Генерирует исключения SqlException при ошибках соединения, либо при выполнении запроса.
        /// </summary>
        /// <param name="sqlConnection">Соединение с базой SQL</param>
        /// <param name="preScripts">Массив комманд, выполняемых перед выполнением запроса</param>
        public static void ExecuteNonQuery(SqlConnection sqlConnection, params StringCollection[] preScripts)
        {
            // A null array means there are no pre-scripts. The commands in each collection run in
            // order, and the first one that fails stops the rest and throws.
            if (preScripts == null) return;

            foreach (StringCollection scs in preScripts)
                foreach (string cmd in scs)
                    ExecuteNonQuery(sqlConnection, cmd);
        }
        

        /// <summary>
        /// Выполняет запрос на существующем соединении.
        /// Генерирует исключения SqlException при ошибках соединения, либо при выполнении запроса.
        /// </summary>
        /// <param name="sqlConnection">Соединение с базой SQL</param>
        /// <param name="queryString">Запрос или команда сервера</param>
        public static void ExecuteNonQuery(SqlConnection sqlConnection, string queryString)
        {
            // A null or empty query does nothing and sends nothing to the server.
            if (string.IsNullOrEmpty(queryString))
                return;
                        
            try
            {
                SqlHelper.ExecuteNonQuery(sqlConnection, CommandType.Text, queryString, CmdTimeout);
            }
            catch (SqlException ex)
            {
                // The query text, procedure and error number are logged, and the server error list
                // is added to HelpLink before the exception is rethrown.
                ClientLogger.Error(string.Format("Ошибка при выполнении запроса [{0} :: {1} :: {2}]", queryString, ex.Procedure, ex.Number), ex);
                CorrectSqlExceptionHelpLink(ex);
                throw ex;
            }
        }


        #endregion



        #region Internal SqlCommand

        /// <summary>
        /// Выполняет команду на существующем соединении. Используйте этот метод в исключительных случаях.
        /// Для передачи параметров на сервер рекомендуется пользоваться методом ExecuteSQLCommand
        /// без передачи подключения.
        /// </summary>
        /// <param name="sqlConnection">Соединение с базой SQL</param>
        /// <param name="sqlCommand">Комманда SQL для выполнения</param>
        public static SqlCommand ExecuteSQLCommand(SqlConnection sqlConnection, SqlCommand sqlCommand)
        {
            try
            {
                // The command's connection and timeout are overwritten, whatever the caller set.
                sqlCommand.Connection = sqlConnection;
                sqlCommand.CommandTimeout = CmdTimeout;
                sqlCommand.ExecuteNonQuery();
                return sqlCommand;
            }
            catch (SqlException ex)
            {
                ClientLogger.Error(string.Format("Ошибка при выполнении запроса [{0} :: {1} :: {2}]", sqlCommand.CommandText, ex.Procedure, ex.Number), ex);
                CorrectSqlExceptionHelpLink(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Выполняет команду на стандартном соединении
        /// </summary>
        /// <param name="sqlCommand">Комманда SQL для выполнения</param>
        public static SqlCommand ExecuteSQLCommand(SqlCommand sqlCommand)
        {
            return ExecuteSQLCommand(ConnectionStrings.Current, sqlCommand);
        }

        /// <summary>
        /// Выполняет комманду на соединении, созданном из указанной строки
        /// </summary>
        /// <param name="connectionString">Строка подключения к базе SQL</param>
        /// <param name="sqlCommand">Комманда SQL для выполнения</param>
        public static SqlCommand ExecuteSQLCommand(string connectionString, SqlCommand sqlCommand)
        {
            using (SqlConnection sqlConnection = NewSqlConnection(connectionString))
            {
                // The returned command is read after its connection is disposed, so only values
                // already filled in, such as output parameters, are usable.
                return ExecuteSQLCommand(sqlConnection, sqlCommand);
            }
        }

        #endregion



        #region Internal DataTable

        /// <summary>
        /// Выполняет запрос на соединении, создаваемом для него и возвращающий таблицу данных.
        /// Генерирует исключения SqlException при ошибках соединения, либо при выполнении запроса.
        /// </summary>
        /// <param name="queryString">Запрос или команда сервера</param>
        /// <returns>Возвращает таблицу, полученную в результате запроса</returns>
        public static DataTable ExecuteDataTable(string queryString)
        {
            return ExecuteDataTable(ConnectionStrings.Current, queryString);
        }

        /// <summary>
        /// Выполняет запрос на создаваемом для него соединении и возвращающий таблицу данных.
        /// Генерирует исключения SqlException при ошибках соединения, либо при выполнении запроса.
        /// </summary>
        /// <param name="connectionString">Строка подключения к базе SQL</param>
        /// <param name="queryString">Запрос или команда сервера</param>
        /// <returns>Возвращает таблицу, полученную в результате запроса</returns>
        public static DataTable ExecuteDataTable(string connectionString, string queryString)
        {
            using (SqlConnection sqlConnection = NewSqlConnection(connectionString))
            {
                return ExecuteDataTable(sqlConnection, queryString);
            }
        }

        /// <summary>
        /// Выполняет запрос на существующем соединении и возвращает таблицу
        /// </summary>
        /// <param name="sqlConnection">Соединение с базой SQL</param>
        /// <param name="queryString">Запрос или команда сервера</param>
        /// <param name="preScripts">Массив комманд, выполняемых перед выполнением запроса</param>
        public static DataTable ExecuteDataTable(SqlConnection sqlConnection, string queryString, params StringCollection[] preScripts)
        {
            DataSet ds = SqlCommon.ExecuteDataSet(sqlConnection, queryString, preScripts);
            // Null is returned when the query yields no result set. Callers that read Rows
            // directly must expect that case.
            return (ds != null && ds.Tables.Count > 0) ? ds.Tables[0] : null;
        }

        #endregion



        #region Internal DataSet

        /// <summary>
        /// Выполняет запрос на создаваемом для него соединении и возвращающий набор данных.
        /// Генерирует исключения SqlException при ошибках соединения, либо при выполнении запроса.
        /// </summary>
        /// <param name="queryString">Запрос или команда сервера</param>
        /// <returns>Возвращает набор данных, полученный в результате запроса</returns>
        public static DataSet ExecuteDataSet(string queryString)
        {
            return ExecuteDataSet(ConnectionStrings.Current, queryString);
        }

        /// <summary>
        /// Выполняет запрос на создаваемом для него соединении и возвращающий набор данных.
        /// Генерирует исключения SqlException при ошибках соединения, либо при выполнении запроса.
        /// </summary>
        /// <param name="connectionString">Строка подключения к базе SQL</param>
        /// <param name="queryString">Запрос или команда сервера</param>
        /// <returns>Возвращает набор данных, полученный в результате запроса</returns>
        public static DataSet ExecuteDataSet(string connectionString, string queryString)
        {
            return ExecuteDataSet(connectionString, queryString, null);
        }

        /// <summary>
        /// Выполняет запрос на создаваемом для него соединении и возвращающий набор данных.
        /// Генерирует исключения SqlException при ошибках соединения, либо при выполнении запроса.
        /// </summary>
        /// <param name="queryString">Запрос или команда сервера</param>
        /// <param name="preScripts">Массив комманд, выполняемых перед выполнением запроса</param>
        /// <returns>Возвращает набор данных, полученный в результате запроса</returns>
        public static DataSet ExecuteDataSet(string queryString, params StringCollection[] preScripts)
        {
            return ExecuteDataSet(ConnectionStrings.Current, queryString, preScripts);
        }

        /// <summary>
        /// Выполняет запрос на создаваемом для него соединении и возвращающий набор данных.
        /// Генерирует исключения SqlException при ошибках соединения, либо при выполнении запроса.
        /// </summary>
        /// <param name="connectionString">Строка подключения к базе SQL</param>
        /// <param name="queryString">Запрос или команда сервера</param>
        /// <param name="preScripts">Массив комманд, выполняемых перед выполнением запроса</param>
        /// <returns>Возвращает набор данных, полученный в результате запроса</returns>
        public static DataSet ExecuteDataSet(string connectionString, string queryString, params StringCollection[] preScripts)
        {
            using (SqlConnection sqlConnection = NewSqlConnection(connectionString))
            {
                return ExecuteDataSet(sqlConnection, queryString, preScripts);
            }
        }

        /// <summary>
        /// Выполняет запрос на существующем соединении и возвращает набор данных
        /// </summary>
        /// <param name="sqlConnection">Соединение с базой SQL</param>
        /// <param name="queryString">Запрос или команда сервера</param>
        public static DataSet ExecuteDataSet(SqlConnection sqlConnection, string queryString)
        {
            // Passing null for preScripts means only the query runs.
            return ExecuteDataSet(sqlConnection, queryString, null);
        }

        /// <summary>
        /// Выполняет запрос на существующем соединении и возвращает набор данных
        /// </summary>
        /// <param name="sqlConnection">Соединение с базой SQL</param>
        /// <param name="queryString">Запрос или команда сервера</param>
        /// <param name="preScripts">Массив комманд, выполняемых перед выполнением запроса</param>
        public static DataSet ExecuteDataSet(SqlConnection sqlConnection, string queryString, params StringCollection[] preScripts)
        {
            // The pre-scripts run outside the try, so their errors are logged by their own
            // ExecuteNonQuery and not by the handler below.
            SqlCommon.ExecuteNonQuery(sqlConnection, preScripts);
            try
            {
                return SqlHelper.ExecuteDataset(sqlConnection, CommandType.Text, queryString, CmdTimeout);

            }
            catch (SqlException ex)
            {
                ClientLogger.Error(string.Format("Ошибка при выполнении запроса [{0} :: {1} :: {2}]", queryString, ex.Procedure, ex.Number), ex);
                CorrectSqlExceptionHelpLink(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Выполняет запрос на создаваемом для него соединении и возвращающий набор данных.
        /// Генерирует исключения SqlException при ошибках соединения, либо при выполнении запроса.
        /// </summary>
        /// <param name="sqlCommand">Комманда, содержащая запрос и параметры</param>
        /// <param name="preScripts">Массив комманд, выполняемых перед выполнением запроса</param>
        /// <returns>Возвращает набор данных, полученный в результате запроса</returns>
        public static DataSet ExecuteDataSet(SqlCommand sqlCommand, params StringCollection[] preScripts)
        {
            using (SqlConnection sqlConnection = NewSqlConnection(ConnectionStrings.Current))
            {
                // The pre-scripts run here because ExecuteDataSet(SqlConnection, SqlCommand) does
                // not run any.
                SqlCommon.ExecuteNonQuery(sqlConnection, preScripts);
                return ExecuteDataSet(sqlConnection, sqlCommand);
            }
        }

        /// <summary>
        /// Выполняет запрос на существующем соединении и возвращает набор данных.
        /// </summary>
        /// <param name="sqlConnection">Соединение с базой SQL</param>
        /// <param name="sqlCommand">Комманда, содержащая запрос и параметры</param>
        /// <returns>Возвращает набор данных, полученный в результате запроса</returns>
        public static DataSet ExecuteDataSet(SqlConnection sqlConnection, SqlCommand sqlCommand)
        {
            try
            {
                DataSet dataSet = new DataSet();
                // The command's connection and timeout are replaced, whatever the caller set.
                sqlCommand.Connection = sqlConnection;
                sqlCommand.CommandTimeout = CmdTimeout;
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
                sqlDataAdapter.Fill(dataSet);
                return dataSet;
            }
            catch (SqlException ex)
            {
                // The command text is not included in this log message, unlike the other handlers.
                ClientLogger.Error(string.Format("Ошибка ExecuteDataSet(SqlConnection, out SqlCommand) [{0} :: {1}]", ex.Procedure, ex.Number), ex);
                CorrectSqlExceptionHelpLink(ex);
                throw ex;
            }
        }

        #endregion




        #region Internal Scalar

        /// <summary>
        /// Выполняет запрос на создаваемом для него соединении и возвращает первую ячейку результирующего набора в виде строки.
        /// Генерирует исключения SqlException при ошибках соединения, либо при выполнении запроса.
        /// </summary>
        /// <param name="connectionString">Строка подключения к базе SQL</param>
        /// <param name="queryString">Запрос или команда сервера</param>
        /// <returns>Возвращает первую ячейку результата, которая представлена в виде строки</returns>
        public static string ExecuteScalar(string connectionString, string queryString)
        {
            // The string is computed before the connection is disposed.
            using (SqlConnection sqlConnection = NewSqlConnection(connectionString))
            {
                return ExecuteScalar(sqlConnection, queryString);
            }
        }

        /// <summary>
        /// Выполняет запрос на существующем соединении и возвращает первую ячейку результирующего набора в виде строки.
        /// Генерирует исключения SqlException при ошибках соединения, либо при выполнении запроса.
        /// </summary>
        /// <param name="sqlConnection">Соединение с базой SQL</param>
        /// <param name="queryString">Запрос или команда сервера</param>
        /// <returns>Возвращает первую ячейку результата, которая представлена в виде строки</returns>
        public static string ExecuteScalar(SqlConnection sqlConnection, string queryString)
        {
            try
            {
                object temp = SqlHelper.ExecuteScalar(sqlConnection, CommandType.Text, queryString, CmdTimeout);
                // A database NULL in the first cell comes back as DBNull, whose ToString gives an
                // empty string. A result with no rows gives null. Callers that call Split need the
                // first cell to be non-null.
                return  temp != null ? temp.ToString(): null;
            }
            catch (SqlException ex)
            {
                ClientLogger.Error(string.Format("Ошибка при выполнении запроса [{0} :: {1} :: {2}]", queryString, ex.Procedure, ex.Number), ex);
                CorrectSqlExceptionHelpLink(ex);
                throw ex;
            }
        }

        #endregion

    }
}

/*
 * Holds the login, server, database and password in static fields shared across the application,
 * and moves them between those fields and ConnectionStrings.Current. ParseCurrentConnectionString
 * fills the fields except the password from the current string. BuildConnectionString writes them
 * back, and its overload builds a string for another "server.base" with the same credentials.
 * checkOtherBaseConnection and CheckConnection open and close a connection as a test, reporting
 * failure as null or as a ConnectResult.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace armNastr
{
    public static class LoginManager
    {
        static string m_userName = "";
        static string m_dataBase = "";
        static string m_server = "";
        static string m_password = "";

        public static string UserName
        {
            get { return m_userName; }
            set { m_userName = value; }
        }

        public static string DataBase 
        {
            get { return m_dataBase; }
            set { m_dataBase = value; }
        }

        public static string Server
        {
            get { return m_server; }
            set { m_server = value; }
        }
        public static string Password
        {
            get { return m_password; }
            set { m_password = value; }
        }


        public static void ParseCurrentConnectionString()
        {
            ClientLogger.Debug("Инициализируем LoginManager");

            SqlConnectionStringBuilder sqlBuilder = new SqlConnectionStringBuilder();
            sqlBuilder.ConnectionString = ConnectionStrings.Current;

            // The password is not read back here, so m_password keeps whatever was last set
            // through Password.
            m_userName = sqlBuilder.UserID;
            m_server = sqlBuilder.DataSource;
            m_dataBase = sqlBuilder.InitialCatalog;
        }

        public static void BuildConnectionString()
        {
            SqlConnectionStringBuilder sqlBuilder = new SqlConnectionStringBuilder();
            // Starting from the current string keeps its other keywords; only these four values
            // are replaced.
            sqlBuilder.ConnectionString = ConnectionStrings.Current;
            sqlBuilder.UserID = m_userName;
            sqlBuilder.DataSource = m_server;
            sqlBuilder.InitialCatalog = m_dataBase;
            sqlBuilder.Password = m_password;
            ConnectionStrings.Current = sqlBuilder.ConnectionString;
        }

        /// <summary>
        /// Собрать строку подключения к базе сводКС.
        /// </summary>
        public static string  BuildConnectionString(string svodBase)
        {
            // Expects exactly one dot: "SRV.Svod" gives server SRV and database Svod, while "SRV"
            // or "SRV.db.x" shows a message and returns null.
            string[] bases = svodBase.Split('.');
            if (bases.Length != 2)
            {
                MessageBox.Show(string.Format("Некорректное значение Сервер.База Свод КС({0})",svodBase));
                return null;
            }

            SqlConnectionStringBuilder sqlBuilder = new SqlConnectionStringBuilder();
            // Other keywords come from the current string, and the login and password from the
            // shared fields, so only server and database differ.
            sqlBuilder.ConnectionString = ConnectionStrings.Current;
            sqlBuilder.UserID = m_userName;
            sqlBuilder.DataSource = bases[0];
            sqlBuilder.InitialCatalog = bases[1];
            sqlBuilder.Password = m_password;
            return sqlBuilder.ConnectionString;
        }

        /// <summary>
        /// Проверить соединение с базой Свод КС
        /// и вернуть его для дальнейшей работы.
        /// </summary>
        public static SqlConnection  checkOtherBaseConnection(string otherBase)
        {
            // Returns a closed connection that has opened once, or null after a rejected name or a
            // failed open; the caller must open it again to use it.
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = BuildConnectionString(otherBase);
            // Stops here when the overload rejected the name and returned null.
            if (String.IsNullOrEmpty(cn.ConnectionString)) return null;

            try 
            {
                cn.Open();
                cn.Close();
            }
            catch (Exception ex)
            {
                ClientLogger.Error(ex);
                MessageBox.Show("Ошибка соединения с базой Свод КС");
                return null;
            }
            return cn;
        }

        public static ConnectResult CheckConnection()
        {
            ClientLogger.Debug("Пытаемся установить соединение С БД");
            // Ok stays unless an exception is caught below.
            ConnectResult result = ConnectResult.Ok;
            try
            {
                SqlConnection cn = new SqlConnection(ConnectionStrings.Current);
                cn.Open();
                cn.Close();
                ClientLogger.Debug("Соединение установлено.");
            }
            catch (SqlException ex)
            {
                // 18456 is SQL Server's login-failure error number, so it becomes LoginFailed;
                // other SQL errors and any other exception give Failed.
                if (ex.Number == 18456)
                {
                    ClientLogger.Error("Неверный логин или пароль пользователя", ex);
                    result = ConnectResult.LoginFailed;
                }
                else
                {
                    ClientLogger.Error("Ошибка подключения к БД", ex);
                    result = ConnectResult.Failed;
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка подключения к БД", ex);
                result = ConnectResult.Failed;
            }
            return result;

        }


    }
}

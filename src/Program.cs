/*
 * Loads the connection strings, reads the login from the current one and checks that the server
 * accepts it, then checks the database, and opens the main form only if each step succeeds. A
 * failed login and any other connection failure each show their own message and end the program.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace armNastr
{
    static class Program
    {
        /// <summary>
        /// Everything is read from the current directory, so the program is started from its
        /// output folder.
        /// </summary>
        [STAThread]
        static void Main()
        {
            ConnectionStrings.Load();
            LoginManager.ParseCurrentConnectionString();
            LoginManager.Password = new SqlConnectionStringBuilder(ConnectionStrings.Current).Password;
            ConnectResult connected = LoginManager.CheckConnection();
            if (connected == ConnectResult.LoginFailed)
            {
                MessageBox.Show("Неверный логин или пароль пользователя", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            if (connected == ConnectResult.Failed)
            {
                MessageBox.Show("Ошибка подключения к БД", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // A false result from CheckDB.Check ends the program with no message from this method.
            if (!CheckDB.Check()) return;
            Application.Run(new FormMain());
        }
    }
}

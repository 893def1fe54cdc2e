using System.Data.SqlClient;
using System.Windows.Forms;

namespace armNastr
{
    /// <summary>
    /// Результат попытки соединения с БД
    /// </summary>
    public enum ConnectResult
    {
        /// <summary>
        /// Ошибка доступа к СУБД
        /// </summary>
        Failed,
        /// <summary>
        /// Ошибка авторизации
        /// </summary>
        LoginFailed,
        /// <summary>
        /// Соединение установлено
        /// </summary>
        Ok
    }
}

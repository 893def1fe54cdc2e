// Stand-in for Microsoft.ApplicationBlocks.Data.SqlHelper (the Data Access Application Block):
// only the three calls that SqlCommon makes, written on System.Data.SqlClient.
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
    public static class SqlHelper
    {
        public static int ExecuteNonQuery(SqlConnection connection, CommandType commandType, string commandText, int commandTimeout)
        {
            return Run(connection, commandType, commandText, commandTimeout, cmd => cmd.ExecuteNonQuery());
        }

        public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText, int commandTimeout)
        {
            return Run(connection, commandType, commandText, commandTimeout, cmd =>
            {
                DataSet ds = new DataSet();
                new SqlDataAdapter(cmd).Fill(ds);
                return ds;
            });
        }

        public static object ExecuteScalar(SqlConnection connection, CommandType commandType, string commandText, int commandTimeout)
        {
            return Run(connection, commandType, commandText, commandTimeout, cmd => cmd.ExecuteScalar());
        }

        /// <summary>
        /// A closed connection is opened for the call and closed again afterwards; an open one is
        /// left open.
        /// </summary>
        static T Run<T>(SqlConnection connection, CommandType commandType, string commandText, int commandTimeout, System.Func<SqlCommand, T> action)
        {
            bool opened = false;
            // A null connection throws NullReferenceException here in this stub, unlike the Data
            // Access Application Block's SqlHelper, which checks for null and throws
            // ArgumentNullException.
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
                opened = true;
            }
            try
            {
                using (SqlCommand cmd = new SqlCommand(commandText, connection))
                {
                    cmd.CommandType = commandType;
                    cmd.CommandTimeout = commandTimeout;
                    return action(cmd);
                }
            }
            finally
            {
                if (opened) connection.Close();
            }
        }
    }
}

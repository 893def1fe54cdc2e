using System.Data.SqlClient;

namespace armNastr.Tests
{
    /// <summary>
    /// Test helper: connects the program to the SQL Server stand-in as Program.Main does and puts
    /// the program's tables back to their first state.
    /// </summary>
    public static class Db
    {
        public static void Connect()
        {
            ConnectionStrings.Load();
            LoginManager.ParseCurrentConnectionString();
            LoginManager.Password = new SqlConnectionStringBuilder(ConnectionStrings.Current).Password;
        }

        public static void Reset()
        {
            Connect();
            SqlCommon.ExecuteNonQuery("delete from armMenu\ndelete from armMenuAccess\ndelete from ArmColorCorr\n"
                + "delete from ArmMenuRayonsValues\ndelete from armMapLevels\ndelete from armDocFields\ndelete from armReportsFromCP\n"
                + "update armNastr set region='', ControlPanel=0, AccState=-1, ArmRukPath='', map_client='', map_server='', "
                + "RayBases='False', SvodUse='False', SvodBase='localhost.svod', BKSBase='', ArmForReports='ARM_REPORTS', Weather=''");
        }

        public static string Scalar(string sql)
        {
            return SqlCommon.GetScalar(sql);
        }
    }
}

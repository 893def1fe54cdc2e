/*
 * Checks the start-up steps. LoginManager.CheckConnection must tell a working connection from a
 * rejected password and from an unreachable server. CheckDB.Check must pass the reset schema
 * without any message, and must list altered column sizes and nullability in its first message.
 */
using Xunit;

namespace armNastr.Tests
{
    /// <summary>The start: connection to the database and the check of its tables.</summary>
    public class StartTests
    {
        [Fact]
        public void CheckConnectionTellsOkFromWrongPasswordAndUnknownServer()
        {
            Db.Connect();
            string saved = ConnectionStrings.Current;
            try
            {
                Assert.Equal(ConnectResult.Ok, LoginManager.CheckConnection());
                // Replace needs the exact text Password=armNastr2026 in the saved string; without
                // it the string stays unchanged and the check would still return Ok.
                ConnectionStrings.Current = saved.Replace("Password=armNastr2026", "Password=wrong");
                Assert.Equal(ConnectResult.LoginFailed, LoginManager.CheckConnection());
                // A host under .invalid never resolves, and Connect Timeout=3 keeps the failed
                // attempt short.
                ConnectionStrings.Current = saved.Replace("Data Source=localhost", "Data Source=nosuchhost.invalid") + ";Connect Timeout=3";
                Assert.Equal(ConnectResult.Failed, LoginManager.CheckConnection());
            }
            finally
            {
                ConnectionStrings.Current = saved;
            }
        }

        [Fact]
        public void CheckDBPassesFreshDatabaseAndReportsChangedColumnSizeAndNullability()
        {
            Db.Reset();
            Ui.Run(() =>
            {
                Assert.True(CheckDB.Check());
                // An empty Ui.Seen means that no message box or dialog appeared during the check.
                Assert.Empty(Ui.Seen);
                SqlCommon.ExecuteNonQuery("alter table armDocFields alter column Field type varchar(50)\n"
                    + "alter table armNastr alter column region set not null\nalter table armMenuAccess alter column color drop not null");
                try
                {
                    // The queued Cancel closes the report window, and Ui.Seen[0] keeps its text
                    // for the assertions below.
                    Ui.Answer(Ui.Cancel);
                    Assert.False(CheckDB.Check());
                    Assert.Contains("armDocFields", Ui.Seen[0]);
                    Assert.Contains("Field", Ui.Seen[0]);
                    Assert.Contains("В таблице armNastr в колонке region необходимо убрать NOT NULL", Ui.Seen[0]);
                    Assert.Contains("В таблице armMenuAccess в колонке color необходимо проставить NOT NULL", Ui.Seen[0]);
                }
                finally
                {
                    // Restores varchar(100) and both nullabilities even when an assertion fails,
                    // so later tests see the original schema.
                    SqlCommon.ExecuteNonQuery("alter table armDocFields alter column Field type varchar(100)\n"
                        + "alter table armNastr alter column region drop not null\nalter table armMenuAccess alter column color set not null");
                }
            });
        }
    }
}

// Stand-in for SQL Server (see Tds.cs). "SqlServer" serves TDS on localhost:1433;
// "SqlServer --script FILE CONNECTIONSTRING" runs a T-SQL file on PostgreSQL through the same
// translation, one statement at a time.
using Npgsql;

if (args.Length == 3 && args[0] == "--script")
{
    using NpgsqlConnection pg = new NpgsqlConnection(args[2]);
    pg.Open();
    foreach (string statement in TSql.Split(File.ReadAllText(args[1])))
    {
        string sql = TSql.Translate(statement);
        if (sql != null) using (NpgsqlCommand cmd = new NpgsqlCommand(sql, pg)) cmd.ExecuteNonQuery();
    }
    return;
}
await Tds.Serve(1433, Environment.GetEnvironmentVariable("PGHOST") ?? "localhost");

// A stand-in for SQL Server, for this project's development and tests only: it speaks TDS 7.4 to System.Data.SqlClient
// (Mono's managed client) on 127.0.0.1 and does the work in PostgreSQL through Npgsql, translating the T-SQL the project sends.
// Tables keep their declared T-SQL names and types in PostgreSQL column comments; stored procedures keep their T-SQL text
// (table tsql_procs) and are interpreted when called.
//   dotnet SqlServer.dll [port=1433] [--db pgdatabase] [--pgport 5433]      serve
//   dotnet SqlServer.dll [--db pgdatabase] [--pgport 5433] --load FILE...    run T-SQL scripts (batches separated by GO lines)
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Npgsql;

static class Program
{
    public static string Database;
    static int pgPort = 5433;

    public static NpgsqlConnection Open(string db)
    {
        var c = new NpgsqlConnection("Host=127.0.0.1;Port=" + pgPort + ";Username=postgres;Database=" + db + ";Pooling=false;Options=-c DateStyle=ISO,MDY");
        c.Open();
        return c;
    }

    static int Main(string[] args)
    {
        int port = 1433;
        var files = new List<string>();
        bool load = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--db") Database = args[++i];
            else if (args[i] == "--pgport") pgPort = int.Parse(args[++i]);
            else if (args[i] == "--load") load = true;
            else if (load) files.Add(args[i]);
            else port = int.Parse(args[i]);
        }
        // The functions made here count any datediff or dateadd unit they don't list, such as
        // week, quarter or millisecond, in days, and rand(seed) ignores its seed, unlike SQL
        // Server, where each unit has its own meaning and a seed gives a repeatable value.
        using (var c = Open(Database ?? "sollador"))
        using (var cmd = new NpgsqlCommand(BootstrapSql, c)) cmd.ExecuteNonQuery();
        if (load) return Load(files);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
        while (true)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true;
            new Thread(new TdsConnection(client).Serve) { IsBackground = true }.Start();
        }
    }

    class NoSink : ISink
    {
        public void Result(List<Column> cols, List<object[]> rows) { }
        public void Done(int curCmd, long count, bool hasCount) { }
    }

    static int Load(List<string> files)
    {
        int failed = 0;
        using (var pg = Open(Database ?? "sollador"))
        {
            var ses = new Session(pg) { Sink = new NoSink() };
            // A line is a separator only when it holds GO alone; a "GO 2" line stays inside the
            // batch, unlike sqlcmd, which runs the batch that many times.
            foreach (var f in files)
                foreach (var batch in Regex.Split(File.ReadAllText(f), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    if (batch.Trim() == "") continue;
                    try { ses.RunBatch(batch); }
                    catch (Exception e)
                    {
                        failed++;
                        Console.Error.WriteLine(f + ": " + (e is PostgresException p ? p.MessageText : e.Message) + "\n  in batch: " + batch.Trim().Split('\n')[0]);
                    }
                }
            // Rows inserted with explicit identity values: move each identity sequence past them.
            using (var c = new NpgsqlCommand("select table_name, column_name from information_schema.columns where is_identity = 'YES' and table_schema = 'public'", pg))
            using (var r = c.ExecuteReader())
            {
                var ids = new List<(string, string)>();
                while (r.Read()) ids.Add((r.GetString(0), r.GetString(1)));
                r.Close();
                foreach (var (t, col) in ids)
                    using (var s = new NpgsqlCommand("select setval(pg_get_serial_sequence('\"" + t + "\"', '" + col + "'), coalesce(max(\"" + col + "\"), 0) + 1, false) from \"" + t + "\"", pg)) s.ExecuteNonQuery();
            }
        }
        return failed == 0 ? 0 : 1;
    }

    // Made in the database at each start: citext (text compared case-insensitively), the procedure table, and what
    // T-SQL has and PostgreSQL lacks: getdate(), datetime +/- days, string +, datediff/dateadd, newid, rand, len, charindex, @@IDENTITY.
    const string BootstrapSql = @"
create extension if not exists citext;
create table if not exists tsql_procs(name text primary key, body text not null);
create or replace function getdate() returns timestamp language sql as 'select localtimestamp(3)';
create or replace function tsql_adddays(timestamp, integer) returns timestamp language sql immutable as 'select $1 + $2 * interval ''1 day''';
create or replace function tsql_subdays(timestamp, integer) returns timestamp language sql immutable as 'select $1 - $2 * interval ''1 day''';
create or replace function tsql_concat(text, text) returns text language sql immutable as 'select $1 || $2';
do $$ begin
  if not exists (select 1 from pg_operator where oprname='+' and oprleft='timestamp'::regtype and oprright='integer'::regtype) then
    create operator + (leftarg = timestamp, rightarg = integer, function = tsql_adddays);
    create operator - (leftarg = timestamp, rightarg = integer, function = tsql_subdays);
    create operator + (leftarg = text, rightarg = text, function = tsql_concat);
  end if;
end $$;
create or replace function datediff(text, timestamp, timestamp) returns integer language sql immutable as $$
  select case lower($1)
    when 'yy' then extract(year from $3)::int - extract(year from $2)::int
    when 'yyyy' then extract(year from $3)::int - extract(year from $2)::int
    when 'year' then extract(year from $3)::int - extract(year from $2)::int
    when 'm' then (extract(year from $3)::int - extract(year from $2)::int) * 12 + extract(month from $3)::int - extract(month from $2)::int
    when 'mm' then (extract(year from $3)::int - extract(year from $2)::int) * 12 + extract(month from $3)::int - extract(month from $2)::int
    when 'month' then (extract(year from $3)::int - extract(year from $2)::int) * 12 + extract(month from $3)::int - extract(month from $2)::int
    when 'hh' then floor(extract(epoch from date_trunc('hour', $3) - date_trunc('hour', $2)) / 3600)::int
    when 'hour' then floor(extract(epoch from date_trunc('hour', $3) - date_trunc('hour', $2)) / 3600)::int
    when 'mi' then floor(extract(epoch from date_trunc('minute', $3) - date_trunc('minute', $2)) / 60)::int
    when 'minute' then floor(extract(epoch from date_trunc('minute', $3) - date_trunc('minute', $2)) / 60)::int
    when 'ss' then floor(extract(epoch from date_trunc('second', $3) - date_trunc('second', $2)))::int
    when 'second' then floor(extract(epoch from date_trunc('second', $3) - date_trunc('second', $2)))::int
    else $3::date - $2::date end $$;
create or replace function dateadd(text, integer, timestamp) returns timestamp language sql immutable as $$
  select $3 + $2 * case lower($1) when 'yy' then interval '1 year' when 'yyyy' then interval '1 year' when 'year' then interval '1 year'
    when 'm' then interval '1 month' when 'mm' then interval '1 month' when 'month' then interval '1 month'
    when 'hh' then interval '1 hour' when 'hour' then interval '1 hour' when 'mi' then interval '1 minute' when 'minute' then interval '1 minute'
    when 'ss' then interval '1 second' when 'second' then interval '1 second' else interval '1 day' end $$;
create or replace function year(timestamp) returns integer language sql immutable as 'select extract(year from $1)::int';
create or replace function month(timestamp) returns integer language sql immutable as 'select extract(month from $1)::int';
create or replace function day(timestamp) returns integer language sql immutable as 'select extract(day from $1)::int';
create or replace function newid() returns uuid language sql as 'select gen_random_uuid()';
create or replace function rand() returns double precision language sql as 'select random()';
create or replace function rand(integer) returns double precision language sql as 'select random()';
create or replace function len(text) returns integer language sql immutable as 'select length(rtrim($1))';
create or replace function charindex(text, text) returns integer language sql immutable as 'select strpos(lower($2), lower($1))';
create or replace function tsql_identity() returns numeric(38,0) language plpgsql as 'begin return lastval(); exception when others then return null; end';
";
}

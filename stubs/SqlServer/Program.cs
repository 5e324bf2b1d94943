// Stand-in for SQL Server: entry point. "serve" listens for TDS clients on 127.0.0.1:1433;
// "load file.sql..." (re)creates the database and runs T-SQL files split on GO lines;
// "exec 'T-SQL'" runs one batch and prints its results.
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServerStandIn
{
    static class Program
    {
        public static Config Config;

        static int Main(string[] args)
        {
            string pgPort = Environment.GetEnvironmentVariable("PGPORT_STANDIN") ?? "5433";
            string db = Environment.GetEnvironmentVariable("STANDIN_DATABASE") ?? "shippingweb";
            var csb = new NpgsqlConnectionStringBuilder
            {
                Host = "127.0.0.1", Port = int.Parse(pgPort), Username = "postgres", Database = db,
                Pooling = false, IncludeErrorDetail = true, CommandTimeout = 0, Timeout = 30,
            };
            Config = new Config
            {
                PgConnectionString = csb.ConnectionString,
                CompatFile = Path.Combine(AppContext.BaseDirectory, "compat.sql"),
            };
            string mode = args.Length > 0 ? args[0] : "serve";
            try
            {
                switch (mode)
                {
                    case "serve": return Serve(args.Length > 1 ? int.Parse(args[1]) : 1433);
                    case "load": return Load(args.Skip(1).ToArray(), true);
                    case "run": return Load(args.Skip(1).ToArray(), false);
                    case "exec": return ExecText(args[1]);
                    default: Console.Error.WriteLine("usage: SqlServerStandIn serve [port] | load files... | run files... | exec 'sql'"); return 2;
                }
            }
            catch (Exception ex) { Console.Error.WriteLine(ex.Message); return 1; }
        }

        static void EnsureDatabase(bool recreate)
        {
            var csb = new NpgsqlConnectionStringBuilder(Config.PgConnectionString);
            string db = csb.Database;
            csb.Database = "postgres";
            using (var c = new NpgsqlConnection(csb.ConnectionString))
            {
                c.Open();
                if (recreate) using (var cmd = new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{db}\" WITH (FORCE)", c)) cmd.ExecuteNonQuery();
                using (var cmd = new NpgsqlCommand("SELECT 1 FROM pg_database WHERE datname = @d", c))
                {
                    cmd.Parameters.AddWithValue("d", db);
                    if (cmd.ExecuteScalar() == null)
                        using (var cr = new NpgsqlCommand($"CREATE DATABASE \"{db}\" TEMPLATE template0 ENCODING 'UTF8'", c)) cr.ExecuteNonQuery();
                }
            }
            using (var c = new NpgsqlConnection(Config.PgConnectionString))
            {
                c.Open();
                using var cmd = new NpgsqlCommand(File.ReadAllText(Config.CompatFile), c);
                cmd.ExecuteNonQuery();
            }
        }

        static int Serve(int port)
        {
            EnsureDatabase(false);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Log.Write($"SQL Server stand-in listening on 127.0.0.1:{port}");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                _ = Task.Run(() => new TdsConnection(client).RunAsync());
            }
        }

        static readonly Regex Go = new Regex(@"^\s*GO\s*(?:--.*)?$", RegexOptions.IgnoreCase | RegexOptions.Multiline);

        public static IEnumerable<string> SplitBatches(string text)
        {
            var lines = text.Replace("\r\n", "\n").Split('\n');
            var sb = new System.Text.StringBuilder();
            foreach (var line in lines)
            {
                // A GO line with a repeat count, such as GO 5, does not match here and stays in
                // the batch text, while sqlcmd would run the batch that many times.
                if (Regex.IsMatch(line, @"^\s*GO\s*(--.*)?$", RegexOptions.IgnoreCase))
                {
                    if (sb.ToString().Trim().Length > 0) yield return sb.ToString();
                    sb.Clear();
                }
                else sb.Append(line).Append('\n');
            }
            if (sb.ToString().Trim().Length > 0) yield return sb.ToString();
        }

        static int Load(string[] files, bool recreate)
        {
            EnsureDatabase(recreate);
            int errors = 0;
            using var s = new Session(Config) { Quiet = true };
            s.Open();
            foreach (var f in files)
            {
                int n = 0;
                foreach (var batch in SplitBatches(File.ReadAllText(f)))
                {
                    n++;
                    int before = s.LoadErrors;
                    s.ExecuteBatch(batch, null);
                    if (s.LoadErrors > before)
                    {
                        errors += s.LoadErrors - before;
                        Console.Error.WriteLine($"  in {Path.GetFileName(f)}, batch {n}: {Shorten(batch)}");
                    }
                }
                Console.WriteLine($"{Path.GetFileName(f)}: {n} batches");
            }
            Console.WriteLine(errors == 0 ? "loaded without errors" : $"{errors} errors");
            return errors == 0 ? 0 : 1;
        }

        static string Shorten(string s)
        {
            s = Regex.Replace(s.Trim(), @"\s+", " ");
            return s.Length > 160 ? s.Substring(0, 160) + "..." : s;
        }

        static int ExecText(string sql)
        {
            using var s = new Session(Config) { Quiet = true, PrintResults = true };
            s.Open();
            s.ExecuteBatch(sql, null);
            return s.LoadErrors == 0 ? 0 : 1;
        }
    }
}

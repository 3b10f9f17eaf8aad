/*
 * Runs one SqlServerStandIn process for the StandIn test collection. The constructor finds the
 * repository root through Program.slnx, picks a free loopback port, deletes any old database file
 * for that port, starts the built server with dotnet and waits for its first output line.
 * NewKinds, Exec and Query then reach the server through SqlClient with ConStr, and Dispose kills
 * the process.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace SlimDbFunc.Tests
{
    // Starts the SQL Server stand-in on a free port with a fresh database file, and ends it after the tests.
    public class StandInFixture : IDisposable
    {
        readonly Process Server;
        public readonly string ConStr;

        public StandInFixture()
        {
            // The walk goes up from the test output folder; past the filesystem root,
            // GetDirectoryName gives null and Path.Combine throws.
            string dir = AppDomain.CurrentDomain.BaseDirectory, root = dir;
            while (!File.Exists(Path.Combine(root, "Program.slnx"))) root = Path.GetDirectoryName(root);
            // The output folder's parent is taken as the build configuration, so the server build
            // of the same configuration is started.
            string config = new DirectoryInfo(dir).Parent.Name;
            // Port 0 lets the system choose an unused port, whose number is read back and then
            // released for the server.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string dbFile = Path.Combine(Path.GetTempPath(), "standin-" + port + ".db");
            File.Delete(dbFile);
            string standIn = Path.Combine(root, "stubs", "SqlServerStandIn", "bin", config, "net10.0", "SqlServerStandIn.dll");
            Server = Process.Start(new ProcessStartInfo("dotnet", "\"" + standIn + "\" " + port + " \"" + dbFile + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true });
            // The server prints one line once it is listening, so this read blocks until
            // connections can succeed.
            Server.StandardOutput.ReadLine();
            // The server lets any login in, so the user and password can be anything.
            ConStr = "Data Source=127.0.0.1," + port + ";User ID=sa;Password=sa";
        }

        // A fresh Kinds table holding the given rows, e.g. "(1, 'a', 2.5, 'Red', '2024-05-01T00:00:00', 1)"
        public void NewKinds(params string[] rows)
        {
            // RECNUM fills itself, and the Name and Price defaults are what the dialog tests
            // expect to see.
            Exec("drop table if exists Kinds; create table Kinds (RECNUM integer primary key autoincrement, Code int, "
                + "Name nvarchar(50) default ('new'), Price float default ((0)), Color nvarchar(20), Since datetime, MainCode smallint)");
            foreach (string row in rows) Exec("insert into Kinds (Code, Name, Price, Color, Since, MainCode) values " + row);
        }

        public void Exec(string sql)
        {
            using (SqlConnection cn = new SqlConnection(ConStr))
            {
                cn.Open();
                new SqlCommand(sql, cn).ExecuteNonQuery();
            }
        }

        public DataTable Query(string sql)
        {
            DataTable DT = new DataTable();
            new SqlDataAdapter(sql, ConStr).Fill(DT);
            return DT;
        }

        public void Dispose()
        {
            Server.Kill();
        }
    }
}

// Stand-in for FieldGateway, the OPC UA gateway program that the settings console starts (a
// server that commands PLCs; not in this repository). It serves no OPC UA: it listens on the Port
// of the gateway setting with Id 1, deletes the watchdog file in the request folder while it runs,
// and exits when the stop-request file appears there. It finds the settings database and the
// request folder by the console's own settings, which it inherits from the console's environment
// (ConnectionStrings__DefaultConnection, AppConfiguration__RequestDirectory; absolute values).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace FieldGateway
{
    public class Program
    {
        public static int Main()
        {
            var connectionString = Environment.GetEnvironmentVariable("ConnectionStrings__DefaultConnection");
            var requestDirectory = Environment.GetEnvironmentVariable("AppConfiguration__RequestDirectory");
            if (string.IsNullOrEmpty(connectionString) || string.IsNullOrEmpty(requestDirectory))
            {
                Console.Error.WriteLine("ConnectionStrings__DefaultConnection and AppConfiguration__RequestDirectory must be set.");
                return 1;
            }

            int port;
            using (var connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "SELECT Port FROM GatewaySettings WHERE Id = $id";
                command.Parameters.AddWithValue("$id", 1);
                port = Convert.ToInt32(command.ExecuteScalar());
            }

            var listener = new TcpListener(IPAddress.Any, port);
            listener.Start();
            Console.WriteLine("FieldGateway stand-in listening on port " + port);

            var stopRequest = Path.Combine(requestDirectory, "gateway.stop.req");
            var watchdog = Path.Combine(requestDirectory, "gateway.watchdog");
            while (!File.Exists(stopRequest))
            {
                // Deleting the watchdog file tells the console that the gateway is alive.
                File.Delete(watchdog);
                while (listener.Pending())
                {
                    listener.AcceptTcpClient().Close();
                }
                Thread.Sleep(200);
            }
            listener.Stop();
            Console.WriteLine("FieldGateway stand-in stopped by the stop request.");
            return 0;
        }
    }
}

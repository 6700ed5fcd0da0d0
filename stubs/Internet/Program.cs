/*
 * Stand-in for the internet hosts the game asks: its connectivity probe and the NIST time service.
 * Machines here have no internet, so the game starts offline; a run that sets HTTP_PROXY to this
 * program (e.g. `dotnet run --project stubs/Internet -- 8089` and HTTP_PROXY=http://127.0.0.1:8089)
 * sees them answer. Every plain-http request is answered: `actualtime.cgi` with this machine's time
 * as NIST's service gives it (`time="<microseconds since 1970>"`), anything else with an empty JSON
 * object. Tunnels (https) are refused, so https hosts stay unreachable.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("Answering on http://127.0.0.1:" + port);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Answer(client));
        }
    }

    private static void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            string status = "200 OK";
            string body = "{}";
            if (request.Length < 2 || request[0] != "GET")
            {
                status = "405 Method Not Allowed";
                body = string.Empty;
            }
            else if (request[1].Contains("actualtime.cgi"))
            {
                long microseconds = (DateTime.UtcNow - new DateTime(1970, 1, 1)).Ticks / 10;
                body = "<timestamp time=\"" + microseconds + "\" delay=\"0\"/>";
            }
            Console.WriteLine(request[0] + " " + (request.Length > 1 ? request[1] : string.Empty) + " -> " + status);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}

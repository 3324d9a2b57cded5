// Stand-in for the ergometers' websocket server: sends every line typed on its standard input to its websocket clients.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class ErgServer
{
    private HttpListener listener = new HttpListener();
    private ConcurrentBag<WebSocket> clients = new ConcurrentBag<WebSocket>();

    public ErgServer(int port)
    {
        listener.Prefixes.Add("http://localhost:" + port + "/");
        listener.Start();
        Task.Run(Accept);
    }

    private async Task Accept()
    {
        while (true)
        {
            HttpListenerContext context = await listener.GetContextAsync();
            HttpListenerWebSocketContext client = await context.AcceptWebSocketAsync(null);
            clients.Add(client.WebSocket);
        }
    }

    public void Send(string line)
    {
        foreach (WebSocket client in clients.Where(c => c.State == WebSocketState.Open))
        {
            client.SendAsync(Encoding.UTF8.GetBytes(line), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
        }
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        ErgServer server = new ErgServer(port);
        Console.WriteLine("Ergometers' server on port " + port + ": type the boats' distances, separated by ';'");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            server.Send(line);
        }
    }
}

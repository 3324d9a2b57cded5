/*
 * Connects to url on the component's first frame and keeps receiving text messages. Each
 * semicolon-separated number is written into rowerResults by position, so "250.5;310" sets boats 1
 * and 2 and leaves the other entries unchanged. Values beyond ten are ignored, and binary messages
 * are skipped. A closed socket or any exception ends the loop with a log line, and frames keep
 * running during each await.
 */
using System;
using System.Globalization;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using UnityEngine;

public class WS_Client : MonoBehaviour
{
    public string url = "ws://localhost:8080";
    //The ergometers' distances, one a boat
    public float[] rowerResults = new float[10];

    private async void Start()
    {
        try
        {
            ClientWebSocket socket = new ClientWebSocket();
            await socket.ConnectAsync(new Uri(url), CancellationToken.None);
            byte[] buffer = new byte[1024];
            while (socket.State == WebSocketState.Open)
            {
                WebSocketReceiveResult received = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (received.MessageType == WebSocketMessageType.Text)
                {
                    string[] distances = Encoding.UTF8.GetString(buffer, 0, received.Count).Split(';');
                    for (int i = 0; i < distances.Length && i < rowerResults.Length; i++)
                    {
                        // InvariantCulture reads "250.5" with a dot on any machine; a non-number
                        // throws FormatException, which ends the receiving.
                        rowerResults[i] = float.Parse(distances[i], CultureInfo.InvariantCulture);
                    }
                }
            }
            Debug.Log("Connection to the ergometers closed");
        }
        catch (Exception e)
        {
            Debug.Log("Connection to the ergometers failed: " + e.Message);
        }
    }
}

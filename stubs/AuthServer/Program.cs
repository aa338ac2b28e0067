// Stand-in for the maker's registration server (auth.asp), which can't be had. It always refuses:
// "n" (no such account) for the demonstration user, otherwise a text with no '#' (not registered).
// Usage: mono AuthServer.exe <port>; the program reaches it through http_proxy.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

class Program
{
	static void Main(string[] args)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
		listener.Start();
		while (true)
			using (TcpClient client = listener.AcceptTcpClient())
			using (NetworkStream stream = client.GetStream())
			{
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				// "GET http://auth.charts.example/auth.asp?p=..&u=.. HTTP/1.1", then headers to a blank line.
				string[] request = (reader.ReadLine() ?? "").Split(' ');
				while (!string.IsNullOrEmpty(reader.ReadLine()))
				{
				}
				string query = request.Length > 1 ? request[1].Substring(request[1].IndexOf('?') + 1) : "";
				string body = Array.Exists(query.Split('&'), pair => pair == "u=DEMO_USER") ? "n" : "not registered";
				byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
				stream.Write(answer, 0, answer.Length);
			}
	}
}

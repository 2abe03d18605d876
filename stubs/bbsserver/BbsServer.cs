// Stands in for the 2ch board server (hayabusa3.2ch.sc): serves a folder of thread pages <id>.html
// as /test/read.cgi/news/<id>/ and the board page /news/ built from them, in the form that
// bbsconv2ch.get2chNewsThread parses. The app reaches it as its http proxy (http_proxy), so a
// request names the absolute URL.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

public static class BbsServer
{
	// bbsserver <port> <folder>
	public static int Main(string[] args)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
		listener.Start();
		Console.WriteLine("bbsserver: http://127.0.0.1:" + args[0] + "/ serving " + args[1]);
		Serve(listener, args[1]);
		return 0;
	}

	// answers one request at a time, for as long as the listener runs
	public static void Serve(TcpListener listener, string folder)
	{
		while (true) {
			using (TcpClient client = listener.AcceptTcpClient()) {
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string line = reader.ReadLine();
				if (line == null) continue; // closed without a request
				string[] request = line.Split(' ');
				while (!string.IsNullOrEmpty(reader.ReadLine())) {
				}
				string path = request[1].StartsWith("http://") ? new Uri(request[1]).AbsolutePath : request[1];
				Match thread = Regex.Match(path, "^/test/read.cgi/news/([^/]+)/");
				string file = Path.Combine(folder, thread.Groups[1].Value + ".html");
				byte[] body = null;
				if (path == "/news/") {
					body = Encoding.UTF8.GetBytes(Board(folder));
				} else if (thread.Success && File.Exists(file)) {
					body = File.ReadAllBytes(file);
				}
				string status = body == null ? "404 Not Found" : "200 OK";
				body = body ?? Encoding.ASCII.GetBytes(status);
				byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/html; charset=UTF-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(header, 0, header.Length);
				stream.Write(body, 0, body.Length);
			}
		}
	}

	// the board page: the thread list is the fourth table, a link per thread with its title and number of posts
	private static string Board(string folder)
	{
		StringBuilder list = new StringBuilder();
		string[] files = Directory.GetFiles(folder, "*.html");
		Array.Sort(files, StringComparer.Ordinal);
		for (int i = 0; i < files.Length; i++) {
			string html = File.ReadAllText(files[i]);
			string title = Regex.Match(html, "<title>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups[1].Value;
			int posts = Regex.Matches(html, "<dd>", RegexOptions.IgnoreCase).Count;
			list.AppendFormat("<a href=\"../test/read.cgi/news/{0}/l50\" target=\"body\">{1}: {2} ({3})</a>\n", Path.GetFileNameWithoutExtension(files[i]), i + 1, title, posts);
		}
		return "<html><head><title>news</title></head><body>\n<table></table>\n<table></table>\n<table></table>\n<table><tr><td>\n"
			+ list + "</td></tr></table>\n<table></table>\n</body></html>\n";
	}
}

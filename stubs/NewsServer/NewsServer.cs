// Stands in for the studio's news server (online_data/news.php) that AirFoxUIMenu.CheckForNews asks.
// Its host name can't be reached here, so the game reaches this server through the standard
// http_proxy setting: it listens on 127.0.0.1 and answers any GET, plain or proxy-style (absolute
// URL in the request line), whose path ends in news.php. (HttpListener is not used: it refuses a
// request whose URL names a host other than its prefix's, which is what every proxy-style request
// does.)
//   news.php?job=any&news=STAMP  ->  "yes<latest>LATEST</latest>" when the server holds news newer
//                                    than STAMP, else "no"
//   any .png                     ->  a blank 1x1 image (the studio's game banners; their art is not here)
// LATEST is the stamp of the newest news it holds (a setting; empty means no news). Stamps are
// compared as text, which orders the game's "yyyy-MM-dd HH:mm:ss" stamps by time.
// Run: dotnet run --project stubs/NewsServer -- PORT [STAMP]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class NewsServer : IDisposable
{
	TcpListener listener;
	List<string> requests = new List<string>();
	
	/// <summary>
	/// The stamp of the newest news held; null or empty for none. May be changed while running.
	/// </summary>
	public string Latest;
	
	public int Port { get; private set; }
	
	/// <summary>
	/// When set, each request and its answer is written to the console (the command line sets it).
	/// </summary>
	public bool Log;
	
	/// <summary>
	/// A server on 127.0.0.1 and this port (0 picks a free one when started, see Port) holding news
	/// stamped latest. Start makes it listen.
	/// </summary>
	public NewsServer(int port, string latest)
	{
		Port = port;
		Latest = latest;
	}
	
	/// <summary>
	/// The URLs asked so far, in order.
	/// </summary>
	public List<string> Requests {
		get { lock(requests) { return new List<string>(requests); } }
	}
	
	public void Start()
	{
		listener = new TcpListener(IPAddress.Loopback, Port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		Thread thread = new Thread(serve);
		thread.IsBackground = true;
		thread.Start(listener);
	}
	
	public void Stop()
	{
		if(listener != null) {
			listener.Stop();
			listener = null;
		}
	}
	
	public void Dispose()
	{
		Stop();
	}
	
	// A blank 1x1 PNG file.
	static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");
	
	/// <summary>
	/// What the server answers for this URL: status code and body.
	/// </summary>
	public string Answer(Uri url, out int status)
	{
		status = 200;
		if(!url.AbsolutePath.EndsWith("news.php")) {
			status = 404;
			return "not found";
		}
		
		System.Collections.Specialized.NameValueCollection query = System.Web.HttpUtility.ParseQueryString(url.Query);
		string job = query["job"];
		string latest = Latest;
		
		if(job == "any") {
			string stamp = query["news"] != null ? query["news"] : string.Empty;
			if(!string.IsNullOrEmpty(latest) && string.CompareOrdinal(latest, stamp) > 0)
				return "yes<latest>" + latest + "</latest>";
			return "no";
		}
		
		status = 400;
		return "unknown job";
	}
	
	void serve(object state)
	{
		TcpListener l = (TcpListener)state;
		while(true) {
			TcpClient client;
			try {
				client = l.AcceptTcpClient();
			}
			catch(Exception) {
				return;
			}
			ThreadPool.QueueUserWorkItem(delegate(object c) { handle((TcpClient)c); }, client);
		}
	}
	
	// One request a connection: read the request line and headers, answer, close.
	void handle(TcpClient client)
	{
		using(client) {
			try {
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string line = reader.ReadLine();
				string host = "127.0.0.1:" + Port;
				string header;
				while((header = reader.ReadLine()) != null && header != "") {
					if(header.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
						host = header.Substring(5).Trim();
				}
				if(line == null)
					return;
				
				string[] parts = line.Split(' ');
				int status;
				string body;
				Uri url = null;
				bool image = false;
				if(parts.Length != 3 || parts[0] != "GET") {
					status = 405;
					body = "only GET";
				} else {
					// Proxy-style requests carry the absolute URL; plain ones only the path.
					if(!Uri.TryCreate(parts[1], UriKind.Absolute, out url) || (url.Scheme != "http" && url.Scheme != "https"))
						url = new Uri("http://" + host + parts[1]);
					lock(requests) { requests.Add(url.ToString()); }
					image = url.AbsolutePath.EndsWith(".png");
					status = 200;
					body = image ? "(blank image)" : Answer(url, out status);
				}
				
				byte[] bytes = image ? BlankPng : Encoding.UTF8.GetBytes(body);
				string head = "HTTP/1.1 " + status + " " + reason(status) + "\r\n"
					+ "Content-Type: " + (image ? "image/png" : "text/plain; charset=utf-8") + "\r\n"
					+ "Content-Length: " + bytes.Length + "\r\n"
					+ "Connection: close\r\n\r\n";
				byte[] headBytes = Encoding.ASCII.GetBytes(head);
				stream.Write(headBytes, 0, headBytes.Length);
				stream.Write(bytes, 0, bytes.Length);
				stream.Flush();
				if(Log)
					Console.WriteLine(status + " " + (url != null ? url.ToString() : line) + " -> " + body);
			}
			catch(Exception x) {
				Console.WriteLine("News server: " + x.Message);
			}
		}
	}
	
	static string reason(int status)
	{
		switch(status) {
			case 200: return "OK";
			case 400: return "Bad Request";
			case 404: return "Not Found";
			default: return "Method Not Allowed";
		}
	}
	
	public static int Main(string[] args)
	{
		int port;
		if(args.Length < 1 || !int.TryParse(args[0], out port)) {
			Console.WriteLine("usage: NewsServer PORT [STAMP]   (STAMP: the newest news held, e.g. \"2012-05-01 10:00:00\")");
			return 1;
		}
		
		NewsServer server = new NewsServer(port, args.Length > 1 ? args[1] : string.Empty);
		server.Log = true;
		server.Start();
		Console.WriteLine("News server on http://127.0.0.1:" + server.Port + "/ (latest news: " + (string.IsNullOrEmpty(server.Latest) ? "none" : server.Latest) + ")");
		
		ManualResetEvent stop = new ManualResetEvent(false);
		Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e) {
			e.Cancel = true;
			stop.Set();
		};
		stop.WaitOne();
		server.Stop();
		return 0;
	}
}

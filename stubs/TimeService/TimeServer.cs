// Replacement of the time server at http://timeservice.example/ that Menu_StartScreen asks: plain HTTP on 127.0.0.1,
// `/mill?as=doy` answers the day of the year of its clock, `/idio?t=<±H.0>` the app-of-the-day flag (true only when
// started with the promotion on). Settings: SMASHBALL_TIMESERVICE_PORT (8080), SMASHBALL_TIMESERVICE_PROMOTION (1/true).
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public sealed class TimeServer : IDisposable {
	readonly TcpListener mListener;
	readonly bool mPromotion;
	readonly Func<DateTime> mClock;
	public int Port { get; }

	TimeServer(int aPort, bool aPromotion, Func<DateTime> aClock) {
		mPromotion = aPromotion;
		mClock = aClock ?? (() => DateTime.Now);
		mListener = new TcpListener(IPAddress.Loopback, aPort);
		mListener.Start();
		Port = ((IPEndPoint)mListener.LocalEndpoint).Port;
		Task.Run(Serve);
	}

	// Port 0 takes a free port (see Port); aClock is the server's clock (default: the machine's).
	public static TimeServer Start(int aPort, bool aPromotion, Func<DateTime> aClock = null) {
		return new TimeServer(aPort, aPromotion, aClock);
	}

	public void Dispose() {
		mListener.Stop();
	}

	async Task Serve() {
		while (true) {
			TcpClient c;
			try { c = await mListener.AcceptTcpClientAsync(); } catch (Exception) { return; }
			_ = Task.Run(() => Answer(c));
		}
	}

	void Answer(TcpClient aClient) {
		using (aClient) try {
			var stream = aClient.GetStream();
			var reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			int status = 200;
			string body = request.Length < 2 ? null : Reply(request[0], request[1]);
			if (body == null) { status = 404; body = "not found"; }
			byte[] data = Encoding.UTF8.GetBytes(body);
			string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: text/plain\r\nContent-Length: "
				+ data.Length + "\r\nConnection: close\r\n\r\n";
			stream.Write(Encoding.ASCII.GetBytes(head));
			stream.Write(data);
		} catch (Exception) { }
	}

	// The answer to one GET, or null (404).
	public string Reply(string aMethod, string aTarget) {
		if (aMethod != "GET") return null;
		int q = aTarget.IndexOf('?');
		string path = q < 0 ? aTarget : aTarget.Substring(0, q);
		string query = q < 0 ? "" : WebUtility.UrlDecode(aTarget.Substring(q + 1));
		if (path == "/mill" && query == "as=doy") return mClock().DayOfYear.ToString(CultureInfo.InvariantCulture);
		if (path == "/idio" && query.StartsWith("t=") && double.TryParse(query.Substring(2), NumberStyles.Float, CultureInfo.InvariantCulture, out _))
			return mPromotion ? "true" : "false";
		return null;
	}

	public static int Main(string[] aArgs) {
		string port = Environment.GetEnvironmentVariable("SMASHBALL_TIMESERVICE_PORT");
		string promo = Environment.GetEnvironmentVariable("SMASHBALL_TIMESERVICE_PROMOTION") ?? "";
		using (TimeServer s = Start(string.IsNullOrEmpty(port) ? 8080 : int.Parse(port), promo == "1" || promo.ToLowerInvariant() == "true")) {
			Console.WriteLine("time service on http://127.0.0.1:" + s.Port + "/ (promotion " + (s.mPromotion ? "on" : "off") + ")");
			Thread.Sleep(Timeout.Infinite);
		}
		return 0;
	}
}

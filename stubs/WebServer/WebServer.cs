// Small local web server that stands in for the servers the game calls (rating switch, more-games folder,
// icanhazip.com, ip-api.com, www.microsoft.com). The game reaches it through http_proxy=http://127.0.0.1:PORT,
// so requests arrive in proxy form ("GET http://host/path") and are routed by host and path. Every answer is
// computed per request from the files in data/ (read anew each time) and from the caller's address.
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Web;

/// <summary>
/// Start listens for any host name on the given port and runs Loop on a background thread, which
/// takes one request at a time and hands it to Handle. An exception in Handle becomes a 500 answer
/// carrying its message, a failure while sending aborts the connection, and Stop ends the loop by
/// closing the listener. Routes answer through SendText or Send, and Find supplies the first
/// matching data row or null.
/// </summary>
public class WebServer
{
    readonly HttpListener listener = new HttpListener();
    readonly string dataDir;
    bool log;

    WebServer(string dataDir)
    {
        this.dataDir = Path.GetFullPath(dataDir);
    }

    public static WebServer Start(int port, string dataDir)
    {
        WebServer server = new WebServer(dataDir);
        server.listener.Prefixes.Add("http://*:" + port + "/");
        server.listener.Start();
        new Thread(server.Loop) { IsBackground = true, Name = "WebServer" }.Start();
        return server;
    }

    public void Stop()
    {
        listener.Close();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
        string dir = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
        Start(port, dir).log = true;
        Console.WriteLine("WebServer listening on http_proxy=http://127.0.0.1:" + port + "/, data " + dir);
        Thread.Sleep(Timeout.Infinite);
    }

    void Loop()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            HttpListenerResponse response = context.Response;
            try
            {
                try
                {
                    Handle(context.Request, response);
                }
                catch (Exception e)
                {
                    SendText(response, 500, "text/plain", e.Message + "\n");
                }
                if (log)
                {
                    Console.WriteLine(context.Request.RawUrl + " -> " + response.StatusCode);
                }
                response.Close();
            }
            catch (Exception)
            {
                response.Abort();
            }
        }
    }

    void Handle(HttpListenerRequest request, HttpListenerResponse response)
    {
        // A proxy-form request line carries the real host; a direct request only has the Host header.
        string raw = request.RawUrl;
        Uri url = raw.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ? new Uri(raw) : request.Url;
        string host = url.Host.ToLowerInvariant();
        string path = Uri.UnescapeDataString(url.AbsolutePath);
        IPAddress caller = request.RemoteEndPoint.Address;
        if (caller.IsIPv4MappedToIPv6)
        {
            caller = caller.MapToIPv4();
        }

        if (host == "switch.example" && path == "/getgameinfo.php")
        {
            string id = HttpUtility.ParseQueryString(url.Query)["gameid"] ?? "";
            string[] row = Find("switch.txt", id.Trim()) ?? new[] { id, "0", "0" };
            SendText(response, 200, "application/json", "{\"state\":" + row[1] + ",\"comment\":" + row[2] + "}");
        }
        else if (host == "203.0.113.10" && path.StartsWith("/Android_google_1/"))
        {
            string name = path.Substring(18);
            string file = Path.Combine(dataDir, "Android_google_1", name);
            if (name.Contains('/') || name.Contains('\\') || name.StartsWith('.') || !File.Exists(file))
            {
                SendText(response, 404, "text/plain", "404 Not Found\n");
                return;
            }
            bool png = name.EndsWith(".png", StringComparison.OrdinalIgnoreCase);
            Send(response, 200, png ? "image/png" : "text/plain", File.ReadAllBytes(file));
        }
        else if (host == "icanhazip.com" && path == "/")
        {
            SendText(response, 200, "text/plain", caller + "\n");
        }
        else if (host == "ip-api.com" && path.StartsWith("/xml/"))
        {
            // The game appends icanhazip's answer with its newline; trim whatever whitespace arrives.
            string ip = path.Substring(5).Trim();
            if (ip.Length == 0)
            {
                ip = caller.ToString();
            }
            string[] row = Find("countries.txt", ip);
            string body;
            // A success answer here holds only status, country, countryCode and query, while the
            // public service also returns fields such as region, city, timezone and isp.
            if (row != null)
            {
                string country = string.Join(" ", row, 1, row.Length - 2);
                body = "  <status>success</status>\n  <country>" + SecurityElement.Escape(country) + "</country>\n"
                    + "  <countryCode>" + SecurityElement.Escape(row[row.Length - 1]) + "</countryCode>\n";
            }
            else
            {
                body = "  <status>fail</status>\n  <message>" + FailMessage(ip) + "</message>\n";
            }
            body += "  <query>" + SecurityElement.Escape(ip) + "</query>\n";
            SendText(response, 200, "application/xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<query>\n" + body + "</query>\n");
        }
        else if (host == "www.microsoft.com" || host == "microsoft.com")
        {
            response.Headers["Date"] = DateTime.UtcNow.ToString("r");
            SendText(response, 200, "text/html", "<!DOCTYPE html><html><head><title>Microsoft</title></head></html>\n");
        }
        else
        {
            SendText(response, 404, "text/plain", "404 no stand-in for " + host + path + "\n");
        }
    }

    // ip-api.com's messages for addresses it cannot place.
    static string FailMessage(string ip)
    {
        if (!IPAddress.TryParse(ip, out IPAddress address))
        {
            return "invalid query";
        }
        byte[] b = address.GetAddressBytes();
        bool isPrivate = b[0] == 10 || (b[0] == 172 && (b[1] & 0xF0) == 16) || (b[0] == 192 && b[1] == 168);
        return b.Length == 4 && isPrivate ? "private range" : "reserved range";
    }

    // First row of a whitespace-separated data file whose first field is key ('#' lines are comments).
    string[] Find(string fileName, string key)
    {
        foreach (string line in File.ReadAllLines(Path.Combine(dataDir, fileName)))
        {
            string[] row = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (row.Length >= 3 && !row[0].StartsWith('#') && row[0] == key)
            {
                return row;
            }
        }
        return null;
    }

    static void SendText(HttpListenerResponse response, int status, string type, string text)
    {
        Send(response, status, type + "; charset=utf-8", Encoding.UTF8.GetBytes(text));
    }

    static void Send(HttpListenerResponse response, int status, string type, byte[] body)
    {
        response.StatusCode = status;
        response.ContentType = type;
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
    }
}

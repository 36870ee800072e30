// Stand-in for the activation (licence) service that Activate posts codes to: a small HTTP server on
// 127.0.0.1 that answers POST .../digital-gift/activate and always refuses. A code of a shape Activate
// accepts (5-4-4 letters, or DG and a GUID) gets 200 with {"item":{"activated":false}}; anything else
// gets 400 with a service error of type INVALID. It never activates anything.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

public class LicenceServer : IDisposable
{
    static readonly Regex letters = new Regex(@"^[A-Z]{5}\s?-?\s?[A-Z]{4}\s?-?\s?[A-Z]{4}$", RegexOptions.IgnoreCase);
    static readonly Regex gift = new Regex(@"^DG[a-fA-F\d]{8}-[a-fA-F\d]{4}-[a-fA-F\d]{4}-[a-fA-F\d]{4}-[a-fA-F\d]{12}$");

    readonly HttpListener listener = new HttpListener();
    /// <summary>Told each code posted and the status it got, when set.</summary>
    public Action<string> log;
    public int Port { get; private set; }
    /// <summary>The root to map the service roots to (UNITY_URL_MAP).</summary>
    public string Url { get { return "http://127.0.0.1:" + Port; } }

    /// <summary>Starts listening on 127.0.0.1 at the port, or at a free one when it is 0.</summary>
    public LicenceServer(int port = 0)
    {
        Port = port != 0 ? port : FreePort();
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true, Name = "LicenceServer" }.Start();
    }

    /// <summary>A port on 127.0.0.1 that nothing listens on now.</summary>
    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            try { Answer(context); }
            catch (Exception) { context.Response.Abort(); }
        }
    }

    void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        int status = 404;
        string body = "Not found";
        if (request.HttpMethod == "POST" && request.Url.AbsolutePath.EndsWith("/digital-gift/activate"))
        {
            string form;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) form = reader.ReadToEnd();
            string code = "";
            foreach (string pair in form.Split('&'))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                if (parts.Length == 2 && parts[0] == "code") code = Uri.UnescapeDataString(parts[1].Replace('+', ' '));
            }
            if (letters.IsMatch(code) || gift.IsMatch(code))
            {
                status = 200;
                body = "{\"item\":{\"activated\":false}}";
            }
            else
            {
                status = 400;
                body = "{\"error_id\":\"" + Guid.NewGuid().ToString("N") + "\",\"error\":{\"type\":\"INVALID\"}}";
            }
            log?.Invoke("code \"" + code + "\": " + status + " " + body);
        }
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        context.Response.StatusCode = status;
        context.Response.ContentType = status == 404 ? "text/plain" : "application/json";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    public void Dispose()
    {
        if (listener.IsListening) listener.Stop();
        listener.Close();
    }
}

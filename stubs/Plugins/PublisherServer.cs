// Stand-in for the publisher's server: answers the ad-settings request (signed, then XOR-encoded
// with the MD5 of the game name, as HttpManager reads it), the cross-promotion list and its
// images (a blank PNG) on 127.0.0.1. What it sends comes from the request and these settings.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public class PublisherServer : IDisposable
{
    public class App { public string number, id, url; }

    static readonly byte[] blankPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

    readonly HttpListener listener = new HttpListener();
    public string Url { get; }
    public string Secret;
    public int AdRate = 3, Priority, PopTimes = 1;
    public List<App> Apps = new List<App>
    {
        new App { number = "101", id = "com.example.racer", url = "market://details?id=com.example.racer" },
        new App { number = "102", id = "com.example.puzzle", url = "market://details?id=com.example.puzzle" },
    };
    /// <summary>The requests served, as "r=... field=value ...".</summary>
    public readonly List<string> requests = new List<string>();

    public PublisherServer(string secret)
    {
        Secret = secret;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); } catch (Exception) { return; }
            try { Answer(ctx); } catch (Exception) { ctx.Response.StatusCode = 500; }
            ctx.Response.Close();
        }
    }

    public static string Md5(string s)
    {
        var sb = new StringBuilder();
        foreach (var b in MD5.HashData(Encoding.ASCII.GetBytes(s))) sb.Append(b.ToString("x2"));
        return sb.ToString();
    }

    void Answer(HttpListenerContext ctx)
    {
        var form = new Dictionary<string, string>();
        string body = new System.IO.StreamReader(ctx.Request.InputStream).ReadToEnd();
        foreach (var pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            var kv = pair.Split('=');
            form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
        }
        string route = ctx.Request.QueryString["r"] ?? ctx.Request.Url.AbsolutePath;
        lock (requests) requests.Add(route + " " + body);
        form.TryGetValue("game", out var game);
        form.TryGetValue("channel", out var channel);
        byte[] reply;
        if (route == "api/setting2")
        {
            string data = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["ad_rate"] = AdRate, ["priority"] = Priority,
                ["vungle_id"] = "vungle-" + game, ["unity_id"] = "unity-" + game,
                ["banner_id"] = "banner-" + game + "-" + channel, ["interstitial_id"] = "interstitial-" + game + "-" + channel,
            });
            string json = JsonSerializer.Serialize(new Dictionary<string, string> { ["data"] = data, ["sign"] = Md5(Secret + data) });
            reply = Encoding.ASCII.GetBytes(json);
            var key = Encoding.ASCII.GetBytes(Md5(game ?? ""));
            for (int i = 0; i < reply.Length; i++) reply[i] ^= key[i % key.Length];
        }
        else if (route == "api/ads")
        {
            var list = Apps.ConvertAll(a => new Dictionary<string, string>
                { ["app_number"] = a.number, ["app_id"] = a.id, ["image"] = Url + "img/" + a.number + ".png", ["url"] = a.url });
            reply = JsonSerializer.SerializeToUtf8Bytes(new Dictionary<string, object> { ["pop_times"] = PopTimes, ["data"] = list });
        }
        else if (route.StartsWith("/img/")) reply = blankPng;
        else { ctx.Response.StatusCode = 404; return; }
        ctx.Response.OutputStream.Write(reply, 0, reply.Length);
    }

    public void Dispose() { listener.Stop(); listener.Close(); }
}

// Stand-in of the publisher's web services: the shop calls AgeSelectorScript makes (getUser, getBooksBought) and the book zips of the download URLs.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

/// <summary>
/// Listens on http://127.0.0.1:port/ (point UNITY_HOSTS at it: books.example=127.0.0.1:port,s3-eu-west-1.amazonaws.com=127.0.0.1:port).
/// POST (form) function=getUser (user, passwd = md5(salt+password), token = md5(salt+user+passwd)):
///   known user and password -> [{"id_customer":"1"}]; unknown user or wrong password -> []; bad token -> 403.
/// POST function=getBooksBought (id_customer, token = md5(salt+id_customer)):
///   [{"id_product":"1","isbn":"","book":"name","quantity":"1"},...] or [] (none bought unless SetPurchases).
/// GET /any/path/name.zip -> the file name.zip of the zip folder, or 404.
/// </summary>
public sealed class ShopServer : IDisposable
{
    /// <summary>The salt AgeSelectorScript hashes with, as written there.</summary>
    public const string Salt = "SALT_PLACEHOLDER";

    readonly HttpListener listener = new HttpListener();
    readonly object gate = new object();
    readonly Dictionary<string, string[]> accounts = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase); // user -> {password, id}
    readonly Dictionary<string, string[]> purchases = new Dictionary<string, string[]>(); // id -> books
    readonly List<string> requests = new List<string>();
    Thread loop;

    public int Port { get; private set; }
    public string ZipFolder { get; private set; }

    public ShopServer(int port, string zipFolder)
    {
        Port = port;
        ZipFolder = zipFolder;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    /// <summary>A port free on 127.0.0.1 now, for a test's server.</summary>
    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public static string Md5(string text)
    {
        return Convert.ToHexString(MD5.HashData(Encoding.ASCII.GetBytes(text))).ToLowerInvariant();
    }

    /// <summary>Adds an account; answers its id_customer (given, or the next number).</summary>
    public string AddAccount(string user, string password, string idCustomer = null)
    {
        lock (gate)
        {
            idCustomer = idCustomer ?? (accounts.Count + 1).ToString();
            accounts[user] = new[] { password, idCustomer };
            return idCustomer;
        }
    }

    /// <summary>The books getBooksBought answers for the user's account (replacing earlier ones).</summary>
    public void SetPurchases(string user, params string[] books)
    {
        lock (gate) purchases[accounts[user][1]] = books;
    }

    /// <summary>What was asked, one line each: "POST /garbenor/ getUser", "GET /downloads-example/andantino/x.zip 200".</summary>
    public IList<string> Requests { get { lock (gate) return requests.ToList(); } }

    public void Start()
    {
        listener.Start();
        loop = new Thread(Serve) { IsBackground = true, Name = "ShopServer" };
        loop.Start();
    }

    public void Dispose()
    {
        if (listener.IsListening) listener.Stop();
        listener.Close();
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            try { Answer(context); }
            catch (Exception e) { try { Reply(context.Response, 500, e.Message, "text/plain"); } catch (Exception) { } }
        }
    }

    void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath;
        if (request.HttpMethod == "POST")
        {
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            NameValueCollection form = HttpUtility.ParseQueryString(body);
            string function = form["function"] ?? "";
            lock (gate) requests.Add("POST " + path + " " + function);
            if (function == "getUser") GetUser(context.Response, form["user"] ?? "", form["passwd"] ?? "", form["token"] ?? "");
            else if (function == "getBooksBought") GetBooksBought(context.Response, form["id_customer"] ?? "", form["token"] ?? "");
            else Reply(context.Response, 400, "unknown function", "text/plain");
            return;
        }
        string file = Path.Combine(ZipFolder, Path.GetFileName(Uri.UnescapeDataString(path)));
        bool found = Path.GetFileName(file) != "" && File.Exists(file);
        lock (gate) requests.Add("GET " + path + (found ? " 200" : " 404"));
        if (!found) { Reply(context.Response, 404, "not found", "text/plain"); return; }
        Reply(context.Response, 200, File.ReadAllBytes(file), "application/zip");
    }

    void GetUser(HttpListenerResponse response, string user, string passwd, string token)
    {
        if (token != Md5(Salt + user + passwd)) { Reply(response, 403, "bad token", "text/plain"); return; }
        string[] account;
        lock (gate) accounts.TryGetValue(user, out account);
        if (account == null || passwd != Md5(Salt + account[0])) { Reply(response, 200, "[]", "application/json"); return; }
        Reply(response, 200, Json(new[] { new Dictionary<string, string> { { "id_customer", account[1] } } }), "application/json");
    }

    void GetBooksBought(HttpListenerResponse response, string id, string token)
    {
        if (token != Md5(Salt + id)) { Reply(response, 403, "bad token", "text/plain"); return; }
        string[] books;
        lock (gate) purchases.TryGetValue(id, out books);
        var items = (books ?? new string[0]).Select((b, i) => new Dictionary<string, string>
        {
            { "id_product", (i + 1).ToString() }, { "isbn", "" }, { "book", b }, { "quantity", "1" },
        });
        Reply(response, 200, Json(items.ToArray()), "application/json");
    }

    static string Json(object value) { return JsonSerializer.Serialize(value); }

    static void Reply(HttpListenerResponse response, int status, string text, string type) { Reply(response, status, Encoding.UTF8.GetBytes(text), type); }

    static void Reply(HttpListenerResponse response, int status, byte[] data, string type)
    {
        response.StatusCode = status;
        response.ContentType = type;
        response.ContentLength64 = data.Length;
        response.OutputStream.Write(data, 0, data.Length);
        response.Close();
    }
}

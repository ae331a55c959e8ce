using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game from the start, through the host's scenes, with its own save folder, its own
/// output and the version host pointed at a server on this machine.
/// </summary>
public sealed class GameRun : IDisposable
{
    public readonly List<string> Lines = new List<string>();
    public readonly UpdateServer Updates = new UpdateServer();
    readonly string saveDir = Directory.CreateTempSubdirectory("game-save").FullName;

    public GameRun(bool boot = true)
    {
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saveDir);
        Environment.SetEnvironmentVariable("http_proxy", Updates.Url);
        Updates.Files["http://updates.example/Ver.txt"] = Application.version;
        Engine.Output = Lines.Add;
        if (boot) Boot();
    }

    /// <summary>From the start to the main panel; the first start's bonus window is closed.</summary>
    public void Boot()
    {
        Host.Boot();
        Do("wait 8");
        if (Shown("StartGameBonus")) Do("click CloseBonus");
    }

    public void Do(params string[] commands)
    {
        foreach (string c in commands) Host.Run(c);
    }

    public static GameInfo Info => GameInfo.Instance;
    /// <summary>A seed whose first Random.value lies in (low, high].</summary>
    public static int SeedFor(double low, double high) => Enumerable.Range(0, 999).First(s => new System.Random(s).NextDouble() is double v && v > low && v <= high);
    public static T Get<T>(string spec) => Host.Find(spec).GetComponent<T>();
    public static string Text(string spec) => Host.Find(spec).GetComponentInChildren<Text>().text;
    public static bool Shown(string spec) => Host.Scene().Any(x => x.go.name == spec);
    public bool Printed(string part) => Lines.Any(l => l.Contains(part));

    /// <summary>The texts of the active objects of that name, in scene order.</summary>
    public static string[] Popups(string name) => Host.Scene().Where(x => x.go.name == name).Select(x => x.go.GetComponentInChildren<Text>().text).ToArray();

    /// <summary>Buys the named actions as the shop does, then keeps the save.</summary>
    public static void Own(params string[] names)
    {
        foreach (string n in names) Info.BuyItemItself(Info.AllActions.Find(a => a.NameEN == n));
    }

    /// <summary>Into the game scene, connected and in a room, with the named players listed.</summary>
    public void Play(params string[] players)
    {
        Do("click Play", "wait 1");
        foreach (string p in players) Do("join " + p + " 2 100");
    }

    public void Dispose()
    {
        Engine.Output = Console.WriteLine;
        Environment.SetEnvironmentVariable("http_proxy", null);
        Updates.Dispose();
        Directory.Delete(saveDir, true);
    }
}

/// <summary>
/// The version host on this machine, as a proxy: a plain GET and a CONNECT tunnel (TLS with a
/// certificate for updates.example that the user's root store trusts while it runs) are answered
/// with the file of that URL, else 404.
/// </summary>
public sealed class UpdateServer : IDisposable
{
    static readonly X509Certificate2 Certificate = MakeCertificate();
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    readonly X509Store roots = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
    public readonly Dictionary<string, string> Files = new Dictionary<string, string>();
    public string Url => "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;

    public UpdateServer()
    {
        roots.Open(OpenFlags.ReadWrite);
        roots.Add(X509CertificateLoader.LoadCertificate(Certificate.RawData));
        listener.Start();
        Task.Run(Serve);
    }

    static X509Certificate2 MakeCertificate()
    {
        var request = new CertificateRequest("CN=updates.example", ECDsa.Create(), HashAlgorithmName.SHA256);
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName("updates.example");
        request.CertificateExtensions.Add(names.Build());
        return request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
    }

    /// <summary>Reads a request's head and gives its target.</summary>
    static string Target(Stream stream)
    {
        var head = new StringBuilder();
        for (int b; !head.ToString().EndsWith("\r\n\r\n") && (b = stream.ReadByte()) >= 0;) head.Append((char)b);
        return head.ToString().Split(' ')[1];
    }

    async Task Serve()
    {
        while (true)
        {
            using TcpClient client = await listener.AcceptTcpClientAsync();
            Stream stream = client.GetStream();
            string url = Target(stream);
            if (!url.Contains("://"))
            {
                await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                var tls = new SslStream(stream);
                await tls.AuthenticateAsServerAsync(Certificate);
                stream = tls;
                url = "https://" + url.Split(':')[0] + Target(stream);
            }
            bool found = Files.TryGetValue(url, out string body);
            byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
            string head = (found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
            await stream.WriteAsync(Encoding.ASCII.GetBytes(head).Concat(bytes).ToArray());
        }
    }

    public void Dispose()
    {
        listener.Stop();
        if (!roots.IsOpen) return;
        roots.Remove(Certificate);
        roots.Close();
    }
}

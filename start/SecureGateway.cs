// The secure gateway the services environment names. The game-services manager always asks for a secure (wss)
// gateway, and the game-services stand-in speaks plain HTTP, so the start stands a TLS front at the gateway port of
// the settings that forwards each connection to the stand-in. Its certificate is made for this run for the loopback
// address, and this process trusts that certificate alone: before anything opens a secure connection the start points
// the process's trust store (SSL_CERT_FILE) at it, as a developer machine trusts its local development server.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace Start
{
    public sealed class SecureGateway : IDisposable
    {
        private readonly TcpListener _listener;

        public int Port { get; }
        private readonly X509Certificate2 _certificate;
        private readonly string _trustFile;
        private readonly string _backendAddress;
        private readonly int _backendPort;

        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        private SecureGateway(string address, int port, string backendAddress, int backendPort)
        {
            _backendAddress = backendAddress;
            _backendPort = backendPort;
            using var key = RSA.Create(2048);
            var request = new CertificateRequest("CN=" + address, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddIpAddress(IPAddress.Parse(address));
            request.CertificateExtensions.Add(names.Build());
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            using X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
            _certificate = X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
            _trustFile = Path.Combine(Path.GetTempPath(), $"client-start-gateway-{Environment.ProcessId}.pem");
            File.WriteAllText(_trustFile, made.ExportCertificatePem());
            setenv("SSL_CERT_FILE", _trustFile, 1);
            _listener = new TcpListener(IPAddress.Parse(address), port);
            try
            {
                _listener.Start();
            }
            catch (SocketException) // another start's gateway has the port: this one takes a free port
            {
                _listener = new TcpListener(IPAddress.Parse(address), 0);
                _listener.Start();
            }
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _ = Task.Run(AcceptLoop);
        }

        public static SecureGateway Start(string address, int port, string backendAddress, int backendPort)
        {
            var gateway = new SecureGateway(address, port, backendAddress, backendPort);
            Console.WriteLine($"[Start] secure gateway at {address}:{gateway.Port} for the game services at {backendAddress}:{backendPort}");
            return gateway;
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { return; }
                _ = Task.Run(() => Forward(client));
            }
        }

        /// <summary>Forwards one connection: the request head goes on with the stand-in's own host, then bytes both ways.</summary>
        private async Task Forward(TcpClient client)
        {
            using (client)
            using (var backend = new TcpClient())
            {
                try
                {
                    var secure = new SslStream(client.GetStream());
                    await secure.AuthenticateAsServerAsync(_certificate);
                    await backend.ConnectAsync(_backendAddress, _backendPort);
                    NetworkStream plain = backend.GetStream();
                    var head = new StringBuilder();
                    var one = new byte[1];
                    while (!head.ToString().EndsWith("\r\n\r\n") && await secure.ReadAsync(one, 0, 1) == 1) head.Append((char)one[0]);
                    string[] lines = head.ToString().Split("\r\n");
                    for (int i = 0; i < lines.Length; i++)
                        if (lines[i].StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) lines[i] = $"Host: {_backendAddress}:{_backendPort}";
                    byte[] rewritten = Encoding.ASCII.GetBytes(string.Join("\r\n", lines));
                    await plain.WriteAsync(rewritten, 0, rewritten.Length);
                    await Task.WhenAny(secure.CopyToAsync(plain), plain.CopyToAsync(secure));
                }
                catch (Exception e) when (e is IOException || e is SocketException || e is System.Security.Authentication.AuthenticationException || e is ObjectDisposedException)
                {
                }
            }
        }

        public void Dispose()
        {
            _listener.Stop();
            _certificate.Dispose();
            File.Delete(_trustFile);
        }
    }
}

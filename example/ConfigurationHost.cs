// The host's part of the configuration server: an HttpListener on 127.0.0.1 (a free port) that
// hands each POST body to SilverConfigurationServer.ProcessRequest and writes the reply. A
// failure is answered as Errors/Error, which the client reads.
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using Silver.Configuration;

public sealed class ConfigurationHost : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    private readonly string applicationDirectory;

    public ConfigurationHost(string applicationDirectory)
    {
        this.applicationDirectory = applicationDirectory;
        // Port 0 lets the operating system pick a free loopback port; the probe is stopped right
        // after reading it so the HttpListener can bind that port itself.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // HttpListener prefixes must end in a slash, and this same string is the address callers
        // send requests to.
        Address = $"http://127.0.0.1:{port}/cfg/";
        listener.Prefixes.Add(Address);
        listener.Start();
        // The serve loop runs in the background and the constructor returns at once; its task is
        // not awaited.
        _ = Task.Run(Serve);
    }

    public string Address { get; }

    public int Requests { get; private set; }

    private async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            // Dispose closes the listener, which makes the pending wait fail and so ends the loop.
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            Requests++;
            string reply;
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                reply = new SilverConfigurationServer().ProcessRequest(body, applicationDirectory).OuterXml;
            }
            catch (Exception exception)
            {
                // Escape turns characters such as < and & into entities, so any message still
                // yields well-formed XML.
                reply = "<SilverConfigurationServerMessage><Errors><Error>" + SecurityElement.Escape(exception.Message) + "</Error></Errors></SilverConfigurationServerMessage>";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "text/xml";
            // The length counts bytes, not characters: a reply containing é is one byte longer
            // than its string length.
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes);
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}

// Stand-in for the product's website server (SybeNix.WebMvcApplication.exe), a server that can't be
// had here. Like it, it takes "--port N", listens on http://localhost:N/ and serves until it is ended;
// each GET gets a small HTML page naming the culture that the query asks for.
using System.Net;
using System.Text;
using System.Web;

namespace SybeNix.WebMvcApplication;

internal static class Program
{
    private static int Main(string[] args)
    {
        int index = Array.IndexOf(args, "--port");
        if (index < 0 || index + 1 >= args.Length || !int.TryParse(args[index + 1], out int port))
        {
            Console.Error.WriteLine("usage: SybeNix.WebMvcApplication --port N");
            return 2;
        }

        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://localhost:{port}/");
        listener.Start();
        Console.WriteLine($"Listening on http://localhost:{port}/");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string culture = context.Request.QueryString["culture"] ?? "(none)";
            string uiCulture = context.Request.QueryString["ui-culture"] ?? "(none)";
            string html = $"<!DOCTYPE html><html><head><title>SybeNix Management Web</title></head>"
                + $"<body><p>culture: {HttpUtility.HtmlEncode(culture)}, ui-culture: {HttpUtility.HtmlEncode(uiCulture)}</p></body></html>";
            byte[] body = Encoding.UTF8.GetBytes(html);
            context.Response.StatusCode = context.Request.HttpMethod == "GET" ? 200 : 405;
            context.Response.ContentType = "text/html; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}

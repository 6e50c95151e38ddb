// Stand-in for the e-mail archive server, which can't be had here.
// Start: dotnet run --project stubs/ArchiveServer -- --urls http://127.0.0.1:5080 --archive <folder> [--runas <account>]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using SoapCore;

namespace ArchiveServer
{
    public class ServerOptions
    {
        public string RunAs;
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            string archivePath = builder.Configuration["Archive"];
            if (string.IsNullOrEmpty(archivePath) || !Directory.Exists(archivePath))
            {
                Console.Error.WriteLine("Give the archive folder with --archive <folder> (not found: '{0}').", archivePath);
                return 2;
            }

            var archive = new Archive(archivePath);
            builder.Services.AddSingleton(archive);
            builder.Services.AddSingleton(new Sessions());
            builder.Services.AddSingleton(new ServerOptions { RunAs = builder.Configuration["RunAs"] });
            builder.Services.AddHttpContextAccessor();
            builder.Services.AddSoapCore();
            builder.Services.AddScoped<SearchService>();
            builder.Services.AddScoped<StoreService>();

            WebApplication app = builder.Build();
            var sessions = app.Services.GetRequiredService<Sessions>();
            app.Use((context, next) => Guard(context, next, sessions));
            ((IApplicationBuilder)app).UseSoapEndpoint<SearchService>("/Search.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
            ((IApplicationBuilder)app).UseSoapEndpoint<StoreService>("/Store.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
            app.MapGet("/mailview.aspx", context => ShowItem(context, archive, context.Request.Query["connectionId"], context.Request.Query["id"]));
            app.MapGet("/calendarview.aspx", context => ShowItem(context, archive, context.Request.Query["connectionId"], context.Request.Query["ID"]));
            Console.WriteLine("Archive folder: {0}", archive.Root);
            app.Run();
            return 0;
        }

        /// <summary>
        /// Lets Logon through (answering 401 when it refused) and the WSDL pages; every other
        /// operation and page needs a session, else 401.
        /// </summary>
        private static async Task Guard(HttpContext context, Func<Task> next, Sessions sessions)
        {
            string path = context.Request.Path.Value ?? string.Empty;
            bool service = path.Equals("/Search.asmx", StringComparison.OrdinalIgnoreCase) || path.Equals("/Store.asmx", StringComparison.OrdinalIgnoreCase);
            bool page = path.Equals("/mailview.aspx", StringComparison.OrdinalIgnoreCase) || path.Equals("/calendarview.aspx", StringComparison.OrdinalIgnoreCase);
            bool post = HttpMethods.IsPost(context.Request.Method);
            string action = context.Request.Headers["SOAPAction"].ToString().Trim('"');

            if (service && post && action == Ns.Search + "Logon")
            {
                Stream body = context.Response.Body;
                using (var buffer = new MemoryStream())
                {
                    context.Response.Body = buffer;
                    try
                    {
                        await next();
                    }
                    finally
                    {
                        context.Response.Body = body;
                    }

                    if (context.Items.ContainsKey(Sessions.RefusedKey))
                    {
                        context.Response.Clear();
                        context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                        return;
                    }

                    buffer.Position = 0;
                    await buffer.CopyToAsync(body);
                }

                return;
            }

            if ((service && post) || page)
            {
                if (sessions.Find(context) == null)
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }
            }

            await next();
        }

        private static async Task ShowItem(HttpContext context, Archive archive, string store, string messageId)
        {
            ArchivedItem item = archive.FindItem(store, messageId);
            if (item == null)
            {
                context.Response.StatusCode = StatusCodes.Status404NotFound;
                return;
            }

            Func<string, string> e = WebUtility.HtmlEncode;
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>").Append(e(item.Subject)).Append("</title></head>\n<body>\n");
            html.Append("<h1>").Append(e(item.Subject)).Append("</h1>\n<table>\n");
            html.Append("<tr><th>From</th><td>").Append(e(Archive.AddressText(item.Senders))).Append("</td></tr>\n");
            html.Append("<tr><th>To</th><td>").Append(e(Archive.AddressText(item.Recipients))).Append("</td></tr>\n");
            html.Append("<tr><th>Date</th><td>").Append(e(item.SentDate.ToLocalTime().ToString("yyyy-MM-dd HH:mm"))).Append("</td></tr>\n");
            html.Append("</table>\n<pre>").Append(e(item.BodyText)).Append("</pre>\n</body></html>\n");
            context.Response.ContentType = "text/html; charset=utf-8";
            await context.Response.WriteAsync(html.ToString());
        }
    }
}

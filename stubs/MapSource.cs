// Stand-in for the template server ws.mapsource.example, which can't be had here. Run from the project's
// root as `dotnet run stubs/MapSource.cs -- PORT` and reached as the clients' HTTP proxy, it answers each
// request with the file at the request's path under stubs/ws.mapsource.example/, or 404 where there is none.
using System.IO;
using System.Net;

var listener = new HttpListener();
listener.Prefixes.Add($"http://+:{args[0]}/");
listener.Start();
while (true)
{
    var context = listener.GetContext();
    var path = "stubs/ws.mapsource.example" + context.Request.Url!.AbsolutePath;
    if (File.Exists(path))
    {
        context.Response.OutputStream.Write(File.ReadAllBytes(path));
    }
    else
    {
        context.Response.StatusCode = 404;
    }
    context.Response.Close();
}

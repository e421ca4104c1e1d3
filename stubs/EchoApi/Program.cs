// Stand-in for the REST back end: answers every request with 200 and a JSON echo of the method, path,
// query string, request headers and body text that arrived.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using System.IO;
using System.Linq;

var app = WebApplication.Create(args);
app.Run(async context =>
{
    var request = context.Request;
    var body = await new StreamReader(request.Body).ReadToEndAsync();
    await context.Response.WriteAsJsonAsync(new
    {
        method = request.Method,
        path = request.Path.Value,
        query = request.QueryString.Value,
        headers = request.Headers.ToDictionary(header => header.Key, header => header.Value.ToString()),
        body,
    });
});
app.Run();

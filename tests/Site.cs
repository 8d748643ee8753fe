/*
 * Runs the site for the tests. It finds the project root by walking up to BackEnd.csproj, builds
 * it, copies src into a temporary directory without App_Data contents other than schema.sql, and
 * launches start.sh with the ports and directory in environment variables. It then polls until an
 * anonymous request gets 401. Get and Post sign in by Basic authentication and require 200, and
 * Post rebuilds a page's form from its HTML. Sql runs the sqlite3 command line on the copy's
 * database. Dispose stops the process tree and deletes the copy.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Starts the site with start.sh, as the README does, on free loopback ports, serving a copy of src/
/// with a fresh database; the tests drive its pages over HTTP as a browser does.
/// </summary>
public sealed class Site : IDisposable
{
    readonly Process process;
    readonly string root, dir;
    /// <summary>
    /// Picked once, when the fixture is constructed. Url uses it for every request.
    /// </summary>
    readonly int port = FreePort();

    public Site()
    {
        root = AppContext.BaseDirectory;
        // If no parent holds BackEnd.csproj, root eventually becomes null and Path.Combine throws.
        while (!File.Exists(Path.Combine(root, "BackEnd.csproj")))
            root = Path.GetDirectoryName(root);
        // Run fails the fixture with the build output when the build exits nonzero.
        Run("dotnet", "build", "BackEnd.csproj", "-nologo", "-v", "q");
        dir = Directory.CreateTempSubdirectory("backend-site").FullName;
        foreach (string file in Directory.GetFiles(Path.Combine(root, "src"), "*", SearchOption.AllDirectories))
        {
            string name = Path.GetRelativePath(Path.Combine(root, "src"), file);
            if (name.StartsWith("App_Data") && !name.EndsWith("schema.sql"))
                continue;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, name)));
            File.Copy(file, Path.Combine(dir, name));
        }
        var start = new ProcessStartInfo("bash", "start.sh") { WorkingDirectory = root };
        start.Environment["PORT"] = port.ToString();
        // FastCGI needs a second free port of its own.
        start.Environment["FCGI_PORT"] = FreePort().ToString();
        start.Environment["SITE"] = dir;
        process = Process.Start(start);
        using var client = new HttpClient();
        // Polls every 500 ms, about 60 seconds at most. A 401 to the anonymous client means the
        // site is up, and refused connections surface as AggregateException from .Result.
        for (int i = 0; ; i++)
        {
            try
            {
                if (client.GetAsync(Url("Default.aspx")).Result.StatusCode == HttpStatusCode.Unauthorized)
                    break;
            }
            catch (AggregateException) { }
            Assert.True(i < 120, "the site did not start");
            Thread.Sleep(500);
        }
    }

    static int FreePort()
    {
        // Port 0 lets the OS choose a free loopback port, which is read back before the listener
        // is released.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    string Run(string file, params string[] args)
    {
        // Standard output is read to the end before WaitForExit, so a full pipe cannot stall the
        // child.
        var p = Process.Start(new ProcessStartInfo(file, args) { WorkingDirectory = root, RedirectStandardOutput = true });
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        Assert.True(p.ExitCode == 0, output);
        return output.Trim();
    }

    public string Url(string page) => $"http://127.0.0.1:{port}/manage/WeiXin/{page}";

    /// <summary>Runs SQL on the site's database and returns what sqlite3 prints.</summary>
    public string Sql(string sql) => Run("sqlite3", dir + "/App_Data/backend.db", sql);

    /// <summary>
    /// Every request from this client carries the given name and password as a Basic Authorization
    /// header.
    /// </summary>
    public HttpClient Client(string name = "admin", string password = "admin888")
    {
        var client = new HttpClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(name + ":" + password)));
        return client;
    }

    public string Get(string page, HttpClient client = null)
    {
        var response = (client ?? Client()).GetAsync(Url(page)).Result;
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return response.Content.ReadAsStringAsync().Result;
    }

    /// <summary>
    /// Posts the form of html back to page as a browser does: its hidden and text fields, checked
    /// boxes, text areas and selected options, then the given fields over them.
    /// </summary>
    public string Post(string page, string html, params (string Name, string Value)[] fields) => Post(Client(), page, html, fields);

    /// <summary>
    /// Fields from the page come first. Any name in fields then drops all its page values before
    /// the given pairs are appended, so one name such as Btchk can be sent several times.
    /// </summary>
    public string Post(HttpClient client, string page, string html, params (string Name, string Value)[] fields)
    {
        var form = new List<KeyValuePair<string, string>>();
        foreach (Match input in Regex.Matches(html, "<input [^>]*>"))
        {
            string type = Attr(input.Value, "type"), name = Attr(input.Value, "name");
            // Unchecked boxes, passwords and buttons are left out. Buttons are sent only when
            // given in fields, as a clicked button would be.
            if (name != null && (type == "hidden" || type == "text" || Regex.IsMatch(input.Value, "\\schecked")))
                form.Add(new(name, Attr(input.Value, "value") ?? ""));
        }
        // One leading newline inside a textarea is dropped, as browsers do.
        foreach (Match area in Regex.Matches(html, "<textarea [^>]*name=\"([^\"]+)\"[^>]*>\\r?\\n?(.*?)</textarea>", RegexOptions.Singleline))
            form.Add(new(area.Groups[1].Value, WebUtility.HtmlDecode(area.Groups[2].Value)));
        foreach (Match select in Regex.Matches(html, "<select [^>]*name=\"([^\"]+)\".*?</select>", RegexOptions.Singleline))
        {
            var options = Regex.Matches(select.Value, "<option [^>]*>");
            // A select sends its selected option or else its first one.
            var chosen = options.FirstOrDefault(o => o.Value.Contains("selected")) ?? options.FirstOrDefault();
            if (chosen != null)
                form.Add(new(select.Groups[1].Value, Attr(chosen.Value, "value")));
        }
        form.RemoveAll(f => fields.Any(x => x.Name == f.Key));
        form.AddRange(fields.Select(x => new KeyValuePair<string, string>(x.Name, x.Value)));
        var response = client.PostAsync(Url(page), new FormUrlEncodedContent(form)).Result;
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return response.Content.ReadAsStringAsync().Result;
    }

    static string Attr(string tag, string name)
    {
        // Accepts double- or single-quoted values and HTML-decodes them. A missing attribute gives
        // null.
        var m = Regex.Match(tag, "\\s" + name + "=(\"([^\"]*)\"|'([^']*)')");
        return m.Success ? WebUtility.HtmlDecode(m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value) : null;
    }

    public void Dispose()
    {
        // The whole tree is killed, since start.sh starts child processes.
        process.Kill(true);
        process.WaitForExit();
        Directory.Delete(dir, true);
    }
}

/// <summary>
/// Gives every class marked [Collection("site")] one shared Site instance, disposed after the last
/// of them runs.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

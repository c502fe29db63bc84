using System.Net;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EDeal.Tests;

// A browser for the site that run.sh started: it keeps its cookies and follows redirects.
public class Site
{
    /// <summary>
    /// PORT picks the site's port, 8080 when unset.
    /// </summary>
    private static readonly string Root = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("PORT") ?? "8080");
    /// <summary>
    /// The cookie container keeps the login session across requests, and the handler follows
    /// redirects by default.
    /// </summary>
    private readonly HttpClient client = new(new HttpClientHandler { CookieContainer = new CookieContainer() });

    // The path of the page that the last request ended on, after redirects.
    public string Path { get; private set; } = "";

    // The e-mail that this browser last signed up with.
    public string Email { get; private set; } = "";

    /// <summary>
    /// A fresh address each call keeps repeated runs against the same database from reusing a user.
    /// </summary>
    public static string NewEmail() => Guid.NewGuid().ToString("N") + "@example.com";

    public string SignUp(string name, string email)
    {
        Email = email;
        return Post("/SuperUser/AddUser", ("Name", name), ("Email", email), ("Password", "secret"));
    }

    /// <summary>
    /// Uses the e-mail from the last SignUp and the fixed password it set.
    /// </summary>
    public string LogIn() => Post("/SuperUser/ValidateUser", ("Email", Email), ("Password", "secret"));

    // A browser logged in as the administrator that run.sh adds to the test database.
    public static Site Admin()
    {
        var admin = new Site();
        admin.Post("/Admin/Validate", ("Email", "admin@edeal.example"), ("Password", "admin"));
        return admin;
    }

    // Posts a multipart form as a browser does, with an empty file field uf when there is no picture.
    public string Upload(string path, string file, byte[]? picture, params (string Name, string Value)[] fields)
    {
        var form = new MultipartFormDataContent();
        foreach (var field in fields)
            form.Add(new StringContent(field.Value), field.Name);
        // An empty file name goes in as a quoted pair, so the header carries filename="" as a
        // browser sends it; Add rejects a bare empty string.
        form.Add(new ByteArrayContent(picture ?? []), "uf", picture == null ? "\"\"" : file);
        return Read(client.PostAsync(Root + path, form));
    }

    // Posts an ad in the logged-in user's name, and returns its id.
    public int PostAd(string title, string category, byte[]? picture = null)
    {
        Upload("/Seller/PostAd", "picture.png", picture, ("Name", Email), ("Title", title), ("Description", "A test ad"), ("CellNo", "0300"),
            ("Price", "100"), ("Category", category), ("Company", "Acme"), ("City", "Lahore"));
        Assert.Equal("/Seller/Success", Path);
        // The title goes unescaped into the URL and the pattern, so it must hold only letters and
        // digits, as "ad" plus hex does.
        return int.Parse(Find(Get("/Buyer/SearchResult?St=" + title), "/Buyer/ViewAd/(\\d+)\">" + title + "<"));
    }

    /// <summary>
    /// Returns the first group, or an empty string when nothing matches.
    /// </summary>
    public static string Find(string page, string pattern) => Regex.Match(page, pattern).Groups[1].Value;

    // Clicks the button of the form on a page that posts to action, as a browser does, with the form's anti-forgery token.
    public string Submit(string page, string action) =>
        Post(action, ("__RequestVerificationToken", Find(Get(page), "action=\"" + action + "\" method=\"post\"><input name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"")));

    public string Get(string path) => Read(client.GetAsync(Root + path));

    public string Post(string path, params (string Name, string Value)[] fields) =>
        Read(client.PostAsync(Root + path, new FormUrlEncodedContent(fields.Select(f => KeyValuePair.Create(f.Name, f.Value)))));

    private string Read(Task<HttpResponseMessage> request)
    {
        var response = request.Result;
        // RequestMessage is the last request sent, so after redirects this is the page the browser
        // ended on.
        Path = response.RequestMessage!.RequestUri!.PathAndQuery;
        // A Failure page still answers with success, so tests tell outcomes apart by Path, not
        // status.
        Assert.True(response.IsSuccessStatusCode, Path + " answered " + response.StatusCode);
        return response.Content.ReadAsStringAsync().Result;
    }
}

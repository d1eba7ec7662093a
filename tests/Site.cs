using System.Net;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace TestCategory.Tests;

/// <summary>
/// A browser's view of the site on 127.0.0.1: it keeps the session cookie, and each postback sends
/// the last page's own hidden fields (__VIEWSTATE, __EVENTVALIDATION) with the given ones.
/// </summary>
public class Site
{
    public const string PagePath = "MasterForms/frmTestCategory.aspx";

    private readonly HttpClient client = new(new HttpClientHandler { CookieContainer = new CookieContainer() })
    {
        BaseAddress = new Uri("http://127.0.0.1:8080/"),
    };

    public string Html { get; private set; } = "";

    public Uri Address { get; private set; } = null!;

    public string[] Names => Regex.Matches(Html, "lnkbtnTestCategoryName_\\d+\" [^>]*>([^<]*)<").Select(m => m.Groups[1].Value).ToArray();

    public Site Get(string path) => Read(client.GetAsync(path).Result);

    public Site Post(params (string Name, string Value)[] fields)
    {
        var form = Regex.Matches(Html, "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        foreach (var (name, value) in fields)
        {
            form[name] = value;
        }
        return Read(client.PostAsync(Address, new FormUrlEncodedContent(form)).Result);
    }

    public Site SignIn(int userId) =>
        Get("frmLogin.aspx").Post(("txtUserId", userId.ToString()), ("btnSignIn", "Sign in"));

    public Site Add(string name, string quantity = "rdbtnSingle", string description = "") =>
        Post(("txtTestCatNm", name), ("txtTestCatDesc", description), ("Quantity", quantity), ("btnSaveTestCategory", "Save"));

    /// <summary>The grid's own postback: a name link, Sort$Column or Page$N.</summary>
    public Site Event(string target, string argument = "") => Post(("__EVENTTARGET", target), ("__EVENTARGUMENT", argument));

    public Site ClickName(string name) =>
        Event(Regex.Match(Html, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\">" + name + "<").Groups[1].Value);

    public string RowBox(string name) =>
        Regex.Match(Html, "name=\"([^\"]*\\$Chk)\"[^>]*/></td><td>\\s*<a[^>]*>" + name + "<").Groups[1].Value;

    private Site Read(HttpResponseMessage response)
    {
        Address = response.RequestMessage!.RequestUri!;
        Html = response.Content.ReadAsStringAsync().Result;
        return this;
    }
}

/// <summary>The site's database, for what the page does not show: audit rows and tests that use a category.</summary>
public static class Db
{
    private const string Connection = "Server=127.0.0.1;Port=3307;Database=testcategory;User ID=testcategory;Password=testcategory";

    public static List<string[]> Rows(string sql, object? value = null)
    {
        using var connection = new MySqlConnection(Connection);
        connection.Open();
        using var command = new MySqlCommand(sql, connection);
        command.Parameters.AddWithValue("@value", value);
        using var reader = command.ExecuteReader();
        var rows = new List<string[]>();
        while (reader.Read())
        {
            rows.Add(Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i))!).ToArray());
        }
        return rows;
    }

    /// <summary>The site's open connections to the database, and this helper's own.</summary>
    public static int Connections() => int.Parse(Rows("SELECT COUNT(*) FROM information_schema.PROCESSLIST WHERE USER = 'testcategory'")[0][0]);

    public static string Id(string name) => Rows("SELECT TestCatId FROM tbTestCategory WHERE TestCatNm = @value", name)[0][0];
}

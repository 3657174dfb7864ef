/*
 * Drives a running copy of the site over HTTP and checks the HTML it returns with regular
 * expressions instead of parsing it. Get insists on a 200 and returns the body, while Post hands
 * back the raw response so that redirects can be examined. Row and Ticked read a customer's list
 * cells and the ticked boxes of its edit form. Customers created here stay on the site, so later
 * lookups go by names no other test uses.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

// Runs against the site that "./site.sh test" starts; SITE_URL gives its address.
// No cookies: with no shared session, requests run side by side as they would for separate users.
public class SiteTests
{
    /// <summary>
    /// Redirects are not followed, so a test sees the 302 and its Location header itself instead of
    /// the page it points to.
    /// </summary>
    private static readonly HttpClient Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false })
    {
        // Falls back to a local address when SITE_URL is unset.
        BaseAddress = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080")
    };

    private static async Task<string> Get(string path)
    {
        var response = await Client.GetAsync(path);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return await response.Content.ReadAsStringAsync();
    }

    /// <summary>
    /// Fields are tuples rather than a dictionary so that one name can repeat, as
    /// PostedCustomerTypes does for several ticked boxes. The status is not checked here.
    /// </summary>
    private static Task<HttpResponseMessage> Post(string path, params (string Name, string Value)[] fields)
    {
        return Client.PostAsync(path, new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Name, f.Value))));
    }

    // The cells of the list's row for a customer, without its edit form: id, names, types, default type.
    private static string Row(string page, string firstName, string lastName)
    {
        // The names go into the pattern as they are, so callers pass plain letters. For Jane Smith
        // the captured groups give "2 | Urgent | Regular".
        var match = Regex.Match(page, @"<td>(\d+)</td>\s*<td>" + firstName + @"</td>\s*<td>" + lastName + @"</td>\s*<td>([^<]*)</td>\s*<td>([^<]*)</td>");
        Assert.True(match.Success, $"no row for {firstName} {lastName}");
        return $"{match.Groups[1].Value} | {match.Groups[2].Value} | {match.Groups[3].Value}";
    }

    // The values of the ticked checkboxes named name in the edit form of the customer with that id.
    private static string Ticked(string page, int customerId, string name)
    {
        // Finds the edit form by its hidden CustomerID input and takes everything lazily up to the
        // first closing form tag. Singleline lets the dot span lines. With no match the group is
        // empty, so the result is "".
        var form = Regex.Match(page, $"name=\"CustomerID\" value=\"{customerId}\" />(.*?)</form>", RegexOptions.Singleline).Groups[1].Value;
        // Relies on value coming before checked in each input and joins the values in page order,
        // for example "1,2".
        return string.Join(",", Regex.Matches(form, $"name=\"{name}\" value=\"(\\d+)\" checked=").Select(m => m.Groups[1].Value));
    }

    [Theory]
    [InlineData("/", "Welcome to ASP.NET MVC!")]
    [InlineData("/Home/About", "Your app description page.")]
    [InlineData("/Home/Contact", "Your contact page.")]
    public async Task HomePagesShowTheirMessage(string path, string message)
    {
        Assert.Contains($"<h2>{message}</h2>", await Get(path));
    }

    [Fact]
    public async Task ListShowsEachCustomerWithItsTypes()
    {
        var page = await Get("/Customer");
        Assert.Equal("1 | Over5Years, Regular | Over5Years", Row(page, "John", "Doe"));
        Assert.Equal("2 | Urgent | Regular", Row(page, "Jane", "Smith"));
    }

    [Fact]
    public async Task CreateFromThePagedListAddsTheCustomerAndKeepsThePage()
    {
        var page = await Get("/Customer?Customers-page=3");
        // The action is HTML-decoded so that an entity such as &amp; in the attribute compares and
        // posts as the plain character.
        var action = WebUtility.HtmlDecode(Regex.Match(page, "<form method=\"post\" action=\"([^\"]*Create[^\"]*)\"").Groups[1].Value);
        Assert.Equal("/Customer/Create?Customers-page=3", action);

        var response = await Post(action, ("FirstName", "Carla"), ("LastName", "Created"),
            ("PostedCustomerTypes", "2"), ("PostedCustomerTypes", "3"), ("PostedDefaultTypes", "2"));

        Assert.Equal(HttpStatusCode.Found, response.StatusCode);
        // OriginalString keeps the relative Location exactly as sent.
        Assert.Equal("/Customer?Customers-page=3", response.Headers.Location!.OriginalString);
        Assert.Equal("0 | VIP, Over5Years | Regular", Row(await Get("/Customer"), "Carla", "Created"));
    }

    [Fact]
    public async Task CreatesWhileOthersOpenTheListBreakNoPage()
    {
        var posts = new List<Task<HttpResponseMessage>>();
        var gets = new List<Task<HttpResponseMessage>>();
        // Every request is started before any is awaited, so 50 creates and 50 list reads overlap
        // on the server.
        for (var i = 0; i < 50; i++)
        {
            posts.Add(Post("/Customer/Create", ("FirstName", "P" + i), ("LastName", "Parallel"), ("PostedCustomerTypes", "1"), ("PostedDefaultTypes", "1")));
            gets.Add(Client.GetAsync("/Customer"));
        }

        Assert.All(await Task.WhenAll(posts), r => Assert.Equal(HttpStatusCode.Found, r.StatusCode));
        Assert.All(await Task.WhenAll(gets), r => Assert.Equal(HttpStatusCode.OK, r.StatusCode));
    }

    [Fact]
    public async Task UpdateReplacesTheCustomerWithTheSameId()
    {
        await Post("/Customer/Create", ("CustomerID", "71"), ("FirstName", "Edda"), ("LastName", "Before"),
            ("PostedCustomerTypes", "1"), ("PostedDefaultTypes", "1"));

        // "page" alone is one of the grid state keys, so the expected redirect carries it on.
        var response = await Post("/Customer/Update?page=2", ("CustomerID", "71"), ("FirstName", "Edda"), ("LastName", "After"),
            ("PostedCustomerTypes", "2"), ("PostedCustomerTypes", "4"), ("PostedDefaultTypes", "4"));

        Assert.Equal(HttpStatusCode.Found, response.StatusCode);
        Assert.Equal("/Customer?page=2", response.Headers.Location!.OriginalString);
        var page = await Get("/Customer");
        Assert.Equal("71 | VIP, Regular | Over5Years", Row(page, "Edda", "After"));
        Assert.DoesNotContain("<td>Before</td>", page);
    }

    [Fact]
    public async Task InvalidPostsShowTheMessagesAndChangeNothing()
    {
        // No types are posted, so all three messages should appear together.
        var response = await Post("/Customer/Create", ("FirstName", ""), ("LastName", "Invalid"));
        var page = await response.Content.ReadAsStringAsync();
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Contains("<li>First Name is required.</li>", page);
        Assert.Contains("<li>Select at least one customer type.</li>", page);
        Assert.Contains("<li>Select at least one default type.</li>", page);
        Assert.DoesNotContain("<td>Invalid</td>", await Get("/Customer"));

        // After a failed update, customer 1's form shows the posted ticks 1,2 and customer 2 keeps
        // 1, yet the stored list still shows 3,4.
        response = await Post("/Customer/Update", ("CustomerID", "1"), ("FirstName", "John"), ("LastName", ""),
            ("PostedCustomerTypes", "1"), ("PostedCustomerTypes", "2"), ("PostedDefaultTypes", "3"));
        page = await response.Content.ReadAsStringAsync();
        Assert.Contains("<li>Last Name is required.</li>", page);
        Assert.Equal("1,2", Ticked(page, 1, "PostedCustomerTypes"));
        Assert.Equal("1", Ticked(page, 2, "PostedCustomerTypes"));
        Assert.Equal("3,4", Ticked(await Get("/Customer"), 1, "PostedCustomerTypes"));
    }
}

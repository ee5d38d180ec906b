/*
 * Runs end-to-end checks over HTTP against a running copy of the store, whose address comes from
 * the SITE variable or a local default. xUnit builds a new instance for each test, so every test
 * starts with its own client, and that client's cookie container carries the session between
 * requests. Helpers such as Register and Login must therefore run before pages that need a
 * signed-in user. Post follows redirects and reports the final path, which is how most tests tell
 * success from failure. Names and emails built from GUIDs keep reruns against the same database
 * from colliding.
 */
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// The cookie container keeps the session for this instance only, so a new StoreTests starts
    /// signed out.
    /// </summary>
    private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
    {
        BaseAddress = new Uri(Environment.GetEnvironmentVariable("SITE") ?? "http://127.0.0.1:8080/")
    };

    private string Get(string path) => client.GetStringAsync(path).Result;

    // Posts a form; gives the path that the redirects end on and the page.
    private (string Path, string Page) Post(string path, string form)
    {
        // The form text is sent exactly as given, so callers must URL-encode their values
        // themselves, as in More+horror. An error status throws here and fails the test.
        var response = client.PostAsync(path, new StringContent(form, null, "application/x-www-form-urlencoded")).Result.EnsureSuccessStatusCode();
        return (response.RequestMessage.RequestUri.AbsolutePath, response.Content.ReadAsStringAsync().Result);
    }

    /// <summary>
    /// For example, Email("r") gives r followed by 32 hex digits at example.com, different on every
    /// call.
    /// </summary>
    private static string Email(string name) => name + Guid.NewGuid().ToString("N") + "@example.com";

    private string Register(string name, string email) => Post("User/addCustomer", $"Fname={name}&Email={email}&Password=pw").Path;

    private (string Path, string Page) Login(string email, string password = "pw") => Post("User/LoginAuthority", $"Email={email}&Password={password}");

    /// <summary>
    /// Reads the count from text such as "7 copies left", which gives 7; if the phrase is missing,
    /// the empty group makes int.Parse throw.
    /// </summary>
    private int CopiesLeft(int id) => int.Parse(Regex.Match(Get("Product/Details?id=" + id), @"(\d+) copies left").Groups[1].Value);

    /// <summary>
    /// Uploads three fixed bytes under the given file name and returns the first src attribute in
    /// the reply, which is the saved file's path.
    /// </summary>
    private string Upload(string file) => Regex.Match(client.PostAsync("User/UploadImg", new MultipartFormDataContent("b") { { new ByteArrayContent(new byte[] { 1, 2, 3 }), "file", file } })
        .Result.Content.ReadAsStringAsync().Result, "src=\"([^\"]*)\"").Groups[1].Value;

    [Fact]
    public void PagesWithoutDataShowThroughTheLayout()
    {
        Assert.Contains("Contact us", Get("Home/contact"));
        Assert.Contains("href=\"/Product/Products\"", Get("User/ForgetPassword"));
        Assert.Contains("action=\"/Home/Add\"", Get("Home/Complaints_Suggestions"));
        Assert.Contains("Welcome", Post("Home/Add", "Email=a@example.com&Comments=More+horror").Page);
    }

    [Fact]
    public void HomeAndMovieListsShowTheMovies()
    {
        Assert.Contains("Cast Away", Get("Home/Index"));
        Assert.Contains("Kuch Kuch Hota Hai", Get("Product/Products"));
        Assert.Contains("action=\"/User/addInBasket\"", Get("Product/Details?id=13"));
    }

    [Fact]
    public void CategoryPagesListOnlyTheirMovies()
    {
        var bollywood = Get("Category/Bollywood");
        Assert.Contains("Dilwale Dulhania", bollywood);
        Assert.DoesNotContain("Cast Away", bollywood);
        Assert.Contains("Cast Away", Get("Category/hollywood"));
    }

    [Fact]
    public void SearchFindsByActorAndCategory()
    {
        var json = Get("Home/Search?search=tom hanks");
        Assert.Contains("\"Name\":\"Cast Away\"", json);
        Assert.DoesNotContain("Dilwale", json);
        var results = Get("Home/SearchResults?search=romantic");
        Assert.Contains("Kuch Kuch Hota Hai", results);
        Assert.DoesNotContain("<html", results);
    }

    [Fact]
    public void AdminLogsInToSeeTheProductPages()
    {
        // Before the admin login this session has no admin rights, so the edit page must not list
        // any products.
        Assert.DoesNotContain("Dilwale", Get("Admin/EditProduct"));
        Assert.Contains("Invalid User Name and Password.", Post("Admin/Validate", "Email=admin@store.example&Password=x").Page);
        // The session cookie from this successful login is what lets the three admin pages below
        // show their forms.
        Assert.Contains("Logged", Post("Admin/Validate", "Email=admin@store.example&Password=ADMIN_PASSWORD_PLACEHOLDER").Page);
        Assert.Contains("name=\"Price\"", Get("Admin/AddProduct"));
        Assert.Contains("value=\"Dilwale Dulhania\"", Get("Admin/EditProduct"));
        Assert.Contains("Dilwale Dulhania", Get("Admin/DeleteProduct"));
    }

    [Fact]
    public void RegisterStoresTheUserWithAHashedPassword()
    {
        var name = "U" + Guid.NewGuid().ToString("N");
        var email = Email("r");
        // CheckUserName answers false or true as plain text, so its answers before and after
        // registering show the row was stored.
        Assert.Equal("false", Get("User/CheckUserName?Fname=" + name));
        Assert.Equal("/User/Login", Register(name, email));
        Assert.Equal("true", Get("User/CheckUserName?Fname=" + name));
        // Reads the stored password straight from the Users table with psql, which needs a local
        // server and the passion role; any value other than pw shows the password was not kept as
        // typed.
        var psql = Process.Start(new ProcessStartInfo("psql", $"-h 127.0.0.1 -U passion -tAc \"SELECT \\\"Password\\\" FROM \\\"Users\\\" WHERE \\\"Email\\\" = '{email}'\"") { RedirectStandardOutput = true });
        Assert.NotEqual("pw", psql.StandardOutput.ReadToEnd().Trim());
        Assert.Equal("/Home/Index", Login(email).Path);
        // An empty first name fails the Required rule, so the post ends back on the registration
        // page.
        Assert.Equal("/User/Register", Post("User/addCustomer", "Fname=&Email=" + Email("e") + "&Password=pw").Path);
    }

    [Fact]
    public void UploadKeepsEachPictureAndNoOtherFile()
    {
        var path = Upload("t.jpg");
        Assert.Equal(new byte[] { 1, 2, 3 }, client.GetByteArrayAsync(path).Result);
        // A second upload under the same name must land on a new path, and an .aspx name yields
        // only the folder, meaning no file was kept.
        Assert.NotEqual(path, Upload("t.jpg"));
        Assert.Equal("/Files/", Upload("t.aspx"));
    }

    [Fact]
    public void LoginChecksPasswordAndSendsAdminToAdminPage()
    {
        var email = Email("a");
        // A user registered with the first name Admin is expected to land on the admin index after
        // a correct login.
        Register("Admin", email);
        Assert.Contains("Invalid! Email or Password", Login(email, "wrong").Page);
        Assert.Equal("/Admin/Index", Login(email).Path);
    }

    [Fact]
    public void BasketTakesCopiesOfTheLineThatJoinsTheCartAtLogin()
    {
        var email = Email("b");
        Register("Buyer", email);
        var before = CopiesLeft(14);
        Get("User/addInBasket?id=14&Q=1");
        Assert.Contains("action=\"/User/LoginAuthority\"", Get("User/addInBasket?id=14&Q=2"));
        Login(email);
        // Worked case: with before at 10, the anonymous add of 1 and the add of 2 that is answered
        // with the login form leave 8 after login, so only the pending line of 2 is taken from
        // stock.
        Assert.Equal(before - 2, CopiesLeft(14));
        Get("User/addInBasket?id=15&Q=1");
        // The negative quantity must be ignored, so product 15 stays at 1 copy in the basket.
        Get("User/addInBasket?id=15&Q=-5");
        var basket = Get("User/ShoppingBasket");
        Assert.Contains("Cast Away: 2 copies", basket);
        Assert.Contains("Kuch Kuch Hota Hai: 1 copies", basket);
        Assert.DoesNotContain("-5 copies", basket);
    }

    [Fact]
    public void DetailsNeedLoginAndUpdateSavesOnlyTheLoggedInUser()
    {
        var email = Email("d");
        Register("Dora", email);
        Assert.Contains("action=\"/User/LoginAuthority\"", Get("User/YourDetails"));
        var (path, page) = Login(email);
        Assert.Equal("/User/YourDetails", path);
        Assert.Contains(email, page);
        var id = Regex.Match(Get("User/EditDetails"), "name=\"Id\" value=\"(\\d+)\"").Groups[1].Value;
        var name = "N" + Guid.NewGuid().ToString("N");
        var form = $"Id={id}&Fname={name}&Email={email}&Password=pw";
        // A fresh StoreTests has no session, so this update must change nothing, as the false
        // answer below confirms.
        new StoreTests().Post("User/Update", form);
        Assert.Equal("false", Get("User/CheckUserName?Fname=" + name));
        Assert.Equal("/Home/Index", Post("User/Update", form).Path);
        Assert.Equal("true", Get("User/CheckUserName?Fname=" + name));
        // A separate client logs in to show that the unchanged email and password still work after
        // the update.
        Assert.Equal("/Home/Index", new StoreTests().Login(email).Path);
    }
}

using System.Net;
using System.Text.RegularExpressions;
using Xunit;

public class StoreTests
{
    private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
    {
        BaseAddress = new Uri(Environment.GetEnvironmentVariable("SITE") ?? "http://127.0.0.1:8080/")
    };

    private string Get(string path) => client.GetStringAsync(path).Result;

    // Posts a form; gives the path that the redirects end on and the page.
    private (string Path, string Page) Post(string path, string form)
    {
        var response = client.PostAsync(path, new StringContent(form, null, "application/x-www-form-urlencoded")).Result.EnsureSuccessStatusCode();
        return (response.RequestMessage.RequestUri.AbsolutePath, response.Content.ReadAsStringAsync().Result);
    }

    private static string Email(string name) => name + Guid.NewGuid().ToString("N") + "@example.com";

    private string Register(string name, string email) => Post("User/addCustomer", $"Fname={name}&Email={email}&Password=pw").Path;

    private (string Path, string Page) Login(string email, string password = "pw") => Post("User/LoginAuthority", $"Email={email}&Password={password}");

    private int CopiesLeft(int id) => int.Parse(Regex.Match(Get("Product/Details?id=" + id), @"(\d+) copies left").Groups[1].Value);

    [Fact]
    public void PagesWithoutDataShowThroughTheLayout()
    {
        Assert.Contains("Contact us", Get("Home/contact"));
        Assert.Contains("href=\"/Product/Products\"", Get("User/ForgetPassword"));
    }

    [Fact]
    public void HomeAndMovieListsShowTheMovies()
    {
        Assert.Contains("Cast Away", Get("Home/Index"));
        Assert.Contains("Kuch Kuch Hota Hai", Get("Product/Products"));
        var details = Get("Product/Details?id=13");
        Assert.Contains("Dilwale Dulhania", details);
        Assert.Contains("action=\"/User/addInBasket\"", details);
    }

    [Fact]
    public void CategoryPagesListOnlyTheirMovies()
    {
        var bollywood = Get("Category/Bollywood");
        Assert.Contains("Dilwale Dulhania", bollywood);
        Assert.DoesNotContain("Cast Away", bollywood);
        Assert.Contains("Cast Away", Get("Category/hollywood"));
        Assert.Contains("Kuch Kuch Hota Hai", Get("Category/romantic"));
        Assert.DoesNotContain("Kuch Kuch Hota Hai", Get("Category/love_stories"));
    }

    [Fact]
    public void SearchFindsByActorAndCategory()
    {
        var json = Get("Home/Search?search=tom hanks");
        Assert.Contains("\"Name\":\"Cast Away\"", json);
        Assert.DoesNotContain("Dilwale", json);
        var byActor = Get("Home/SearchResults?search=Shahrukh Khan");
        Assert.Contains("Dilwale Dulhania", byActor);
        Assert.Contains("Kuch Kuch Hota Hai", byActor);
        Assert.DoesNotContain("<html", byActor);
        Assert.Contains("Kuch Kuch Hota Hai", Get("Home/SearchResults?search=romantic"));
        Assert.DoesNotContain("<tr>", Get("Home/SearchResults?search=zzzzz"));
    }

    [Fact]
    public void AdminProductPagesShowMovie13()
    {
        Assert.Contains("name=\"Price\"", Get("Admin/AddProduct"));
        Assert.Contains("value=\"Dilwale Dulhania\"", Get("Admin/EditProduct"));
        Assert.Contains("Dilwale Dulhania", Get("Admin/DeleteProduct"));
    }

    [Fact]
    public void ComplaintsFormLandsOnHome()
    {
        Assert.Contains("action=\"/Home/Add\"", Get("Home/Complaints_Suggestions"));
        Assert.Contains("Welcome", Post("Home/Add", "Email=a@example.com&Comments=More+horror").Page);
    }

    [Fact]
    public void RegisterStoresTheUser()
    {
        var name = "U" + Guid.NewGuid().ToString("N");
        var email = Email("r");
        Assert.Equal("false", Get("User/CheckUserName?Fname=" + name));
        Assert.Equal("/User/Login", Register(name, email));
        Assert.Equal("true", Get("User/CheckUserName?Fname=" + name));
        Assert.Equal("/Home/Index", Login(email).Path);
        Assert.Equal("/User/Register", Post("User/addCustomer", "Fname=&Email=" + Email("e") + "&Password=pw").Path);
    }

    [Fact]
    public void UploadedPictureIsServed()
    {
        var form = new MultipartFormDataContent("b") { { new ByteArrayContent(new byte[] { 1, 2, 3 }), "file", "t.jpg" } };
        Assert.Contains("src=\"/Files/t.jpg\"", client.PostAsync("User/UploadImg", form).Result.Content.ReadAsStringAsync().Result);
        Assert.Equal(new byte[] { 1, 2, 3 }, client.GetByteArrayAsync("Files/t.jpg").Result);
    }

    [Fact]
    public void LoginChecksPasswordAndSendsAdminToAdminPage()
    {
        var email = Email("a");
        Register("Admin", email);
        Assert.Contains("Invalid! Email or Password", Login(email, "wrong").Page);
        Assert.Equal("/Admin/Index", Login(email).Path);
    }

    [Fact]
    public void BasketTakesCopiesAndWaitsForLogin()
    {
        var email = Email("b");
        Register("Buyer", email);
        var before = CopiesLeft(14);
        Assert.Contains("action=\"/User/LoginAuthority\"", Get("User/addInBasket?id=14&Q=2"));
        Assert.Equal(before - 2, CopiesLeft(14));
        Login(email);
        Get("User/addInBasket?id=15&Q=1");
        var basket = Get("User/ShoppingBasket");
        Assert.Contains("Cast Away: 2 copies", basket);
        Assert.Contains("Kuch Kuch Hota Hai: 1 copies", basket);
        Assert.Contains("basket is empty", new StoreTests().Get("User/ShoppingBasket"));
    }

    [Fact]
    public void DetailsNeedLoginAndUpdateSavesTheUser()
    {
        var email = Email("d");
        Register("Dora", email);
        Assert.Contains("action=\"/User/LoginAuthority\"", Get("User/YourDetails"));
        var (path, page) = Login(email);
        Assert.Equal("/User/YourDetails", path);
        Assert.Contains(email, page);
        var id = Regex.Match(Get("User/EditDetails"), "name=\"Id\" value=\"(\\d+)\"").Groups[1].Value;
        var name = "N" + Guid.NewGuid().ToString("N");
        Assert.Equal("/Home/Index", Post("User/Update", $"Id={id}&Fname={name}&Email={email}&Password=pw").Path);
        Assert.Equal("true", Get("User/CheckUserName?Fname=" + name));
    }

    [Fact]
    public void AdminLoginAnswersBothMessages()
    {
        Assert.Contains("Logged", Post("Admin/Validate", "Email=admin@store.example&Password=ADMIN_PASSWORD_PLACEHOLDER").Page);
        Assert.Contains("Invalid User Name and Password.", Post("Admin/Validate", "Email=admin@store.example&Password=x").Page);
    }
}

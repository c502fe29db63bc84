/*
 * Drives the admin side with a browser logged in as the admin that run.sh seeds: the login check,
 * the Online, Offline and Total counts on the index, the redirect of admin pages for ordinary
 * users, blocking and unblocking, the user lists and searches, and deleting an ad. Forms that need
 * an anti-forgery token go through Submit, which reads the token from the page first. Users are
 * made fresh for each test, and their ids are read back from the admin's search results.
 */
using Xunit;

namespace EDeal.Tests;

public class AdminTests
{
    private readonly Site admin = Site.Admin();

    /// <summary>
    /// Reads a count such as "Online: 7" off the index and gives 7; a missing label makes Find
    /// return "" and int.Parse throw.
    /// </summary>
    private int Count(string label) => int.Parse(Site.Find(admin.Get("/Admin/Index"), label + ": (\\d+)"));

    private static Site NewUser(string name)
    {
        var user = new Site();
        user.SignUp(name, Site.NewEmail());
        return user;
    }

    /// <summary>
    /// Searches the results by the user's full e-mail and takes the digits from the first Block
    /// link, e.g. "/Block/42\"" gives "42".
    /// </summary>
    private string UserId(Site user) => Site.Find(admin.Get("/UserRecords/Results?st=" + user.Email), "/Block/(\\d+)\"");

    [Fact]
    public void AWrongPasswordGoesBackToLoginAndTheRightOneShowsTheCounts()
    {
        var stranger = new Site();
        stranger.Post("/Admin/Validate", ("Email", "admin@edeal.example"), ("Password", "wrong"));
        Assert.Equal("/Admin/Login", stranger.Path);

        // A snapshot taken before the new user exists; tests run one at a time, so only this
        // test's user should move the counts.
        var (online, offline, total) = (Count("Online"), Count("Offline"), Count("Total"));
        var user = NewUser("Lena");
        // A user who has just signed up counts as offline; logging in moves them from offline to
        // online while the total stays one higher.
        Assert.Equal((online, offline + 1, total + 1), (Count("Online"), Count("Offline"), Count("Total")));
        user.LogIn();
        Assert.Equal((online + 1, offline, total + 1), (Count("Online"), Count("Offline"), Count("Total")));
        admin.Get("/Admin/Logout");
        admin.Get("/Admin/Index");
        Assert.Equal("/Admin/Login", admin.Path);
    }

    [Fact]
    public void AdminPagesWithoutAnAdminSessionRedirectToLogin()
    {
        var user = NewUser("Mira");
        user.LogIn();
        // Ordinary users must be sent to the admin login even for pages that take an id.
        foreach (var page in new[] { "/Admin/Index", "/UserAds/BuyCars", "/UserAds/DeleteAd/1", "/UserRecords/GetAllUsers", "/UserRecords/TrackUser" })
        {
            user.Get(page);
            Assert.Equal("/Admin/Login", user.Path);
        }
    }

    [Fact]
    public void BlockingAUserShowsBlockedAtLogInAndUnblockingLetsThemIn()
    {
        var user = NewUser("Nora");
        var id = UserId(user);
        // A bare Post has no anti-forgery token, so it must fail; Read's status assertion throws,
        // and the user's successful log-in just after shows the block was not applied.
        Assert.ThrowsAny<Exception>(() => admin.Post("/UserRecords/Block/" + id));
        user.LogIn();
        Assert.Equal("/", user.Path);
        admin.Submit("/UserRecords/Results?st=" + user.Email, "/UserRecords/Block/" + id);
        user.LogIn();
        Assert.Equal("/SuperUser/Blocked", user.Path);
        admin.Submit("/UserRecords/Results?st=" + user.Email, "/UserRecords/UnBlock/" + id);
        user.LogIn();
        Assert.Equal("/", user.Path);
    }

    [Fact]
    public void TheUserListsAndResultsShowTheRightUsers()
    {
        var offline = NewUser("Olga");
        var online = NewUser("Pavel");
        online.LogIn();
        var blocked = NewUser("Quinn");
        admin.Submit("/UserRecords/Results?st=" + blocked.Email, "/UserRecords/Block/" + UserId(blocked));
        var lists = new Dictionary<string, Site[]>
        {
            ["GetAllUsers"] = [offline, online, blocked],
            ["GetOnline"] = [online],
            ["GetOffline"] = [offline],
            ["GetBlocked"] = [blocked],
            ["Results?st=" + offline.Email[..12]] = [offline],
        };
        foreach (var (page, users) in lists)
        {
            var list = admin.Get("/UserRecords/" + page);
            foreach (var user in new[] { offline, online, blocked })
                Assert.True(list.Contains(user.Email) == users.Contains(user), page + " " + user.Email);
        }
    }

    [Fact]
    public void TheAdminDeletesAnAdThroughUserAds()
    {
        var seller = NewUser("Rosa");
        seller.LogIn();
        var title = "ad" + Guid.NewGuid().ToString("N")[..10];
        var id = seller.PostAd(title, "Laptops");
        Assert.Contains("/UserAds/ViewAd/" + id, admin.Get("/UserAds/BuyLaptops"));
        admin.Submit("/UserAds/DeleteAd/" + id, "/UserAds/ConfirmDelete/" + id);
        Assert.Equal("/UserAds/Success", admin.Path);
        Assert.DoesNotContain(title, admin.Get("/UserAds/BuyLaptops"));
    }
}

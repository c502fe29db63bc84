using Xunit;

namespace EDeal.Tests;

public class AccountTests
{
    [Fact]
    public void CheckUserAnswersTrueOnceTheEmailHasSignedUp()
    {
        var site = new Site();
        var email = Site.NewEmail();
        Assert.Equal("false", site.Get("/SuperUser/CheckUser?email=" + email));
        site.SignUp("Carla", email);
        Assert.Equal("true", site.Get("/SuperUser/CheckUser?email=" + email));
    }

    [Fact]
    public void SigningUpThenLoggingInReachesTheHomePageWithTheUsersName()
    {
        var site = new Site();
        Assert.Contains("Signed up", site.SignUp("Dora", Site.NewEmail()));
        Assert.Contains("Welcome to EDeal", site.LogIn());
        Assert.Equal("/", site.Path);
        Assert.Contains("Dora", site.Get("/"));
    }

    [Fact]
    public void ASecondSignUpWithTheSameEmailFails()
    {
        var site = new Site();
        var email = Site.NewEmail();
        site.SignUp("Emil", email);
        Assert.Contains("Sign-up failed", site.SignUp("Emil", email));
    }

    [Fact]
    public void AWrongPasswordIsInvalid()
    {
        var site = new Site();
        var email = Site.NewEmail();
        site.SignUp("Fred", email);
        site.Post("/SuperUser/ValidateUser", ("Email", email), ("Password", "wrong"));
        Assert.Equal("/SuperUser/Invalid", site.Path);
    }

    [Fact]
    public void LoggingOutSetsTheUserOffline()
    {
        var site = new Site();
        var email = Site.NewEmail();
        site.SignUp("Gina", email);
        site.LogIn();
        var admin = Site.Admin();
        Assert.Contains(email, admin.Get("/UserRecords/GetOnline"));
        site.Get("/SuperUser/Logout");
        Assert.Contains("Log in", site.Get("/"));
        Assert.DoesNotContain(email, admin.Get("/UserRecords/GetOnline"));
        Assert.Contains(email, admin.Get("/UserRecords/GetOffline"));
    }
}

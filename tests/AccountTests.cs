/*
 * Exercises the account pages of the running site through Site browsers: sign-up, the CheckUser
 * lookup, log-in, a wrong password, and log-out as the admin's online and offline lists show it.
 * Each test makes its own browser and a fresh GUID e-mail, so tests don't share users. One test
 * reads the stored password straight from PostgreSQL with psql to check that it is not the plain
 * text that was sent.
 */
using System.Diagnostics;
using Xunit;

namespace EDeal.Tests;

public class AccountTests
{
    // The password that the database holds for an e-mail, read with psql as run.sh reads it.
    private static string StoredPassword(string email)
    {
        // The e-mail is pasted into the SQL between quotes; NewEmail gives hex digits plus
        // @example.com, so no quote can appear. -tAc prints bare rows without headers or
        // alignment.
        var psql = new ProcessStartInfo("psql", ["-h", "127.0.0.1", "-U", "edeal", "-d", "edeal", "-tAc",
            "SELECT \"Password\" FROM \"SuperUsers\" WHERE \"Email\" = '" + email + "'"]) { RedirectStandardOutput = true };
        psql.Environment["PGPASSWORD"] = "edeal";
        // Trim drops psql's trailing newline; no matching row gives an empty string, which the
        // NotEmpty check below catches.
        return Process.Start(psql)!.StandardOutput.ReadToEnd().Trim();
    }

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
        var stored = StoredPassword(site.Email);
        Assert.NotEmpty(stored);
        // SignUp always sends the password "secret", so finding it in the column would mean it was
        // stored as plain text.
        Assert.DoesNotContain("secret", stored);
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
        // The admin is a separate browser with its own cookies, so its session doesn't disturb the
        // user's.
        Assert.Contains(email, admin.Get("/UserRecords/GetOnline"));
        site.Get("/SuperUser/Logout");
        Assert.Contains("Log in", site.Get("/"));
        Assert.DoesNotContain(email, admin.Get("/UserRecords/GetOnline"));
        Assert.Contains(email, admin.Get("/UserRecords/GetOffline"));
        // A second logout with no session must still land on the home page rather than fail.
        site.Get("/SuperUser/Logout");
        Assert.Equal("/", site.Path);
    }
}

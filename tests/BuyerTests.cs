/*
 * Tests the buyer pages as a logged-in user: category pages, title search in HTML and as JSON,
 * comments on an ad and the user's own ads. xUnit builds a new instance for each test, so each
 * test gets a fresh user and a fresh random word that ties its ads apart from everyone else's.
 */
using System.Text.Json;
using Xunit;

namespace EDeal.Tests;

public class BuyerTests
{
    private readonly Site site = new();
    /// <summary>
    /// Ten hex digits of a GUID, put in every title this test posts so that matches come only from
    /// it.
    /// </summary>
    private readonly string word = Guid.NewGuid().ToString("N")[..10];

    public BuyerTests()
    {
        site.SignUp("Hana", Site.NewEmail());
        site.LogIn();
    }

    [Fact]
    public void ACategoryPageListsItsAdsAndNotAnotherCategorys()
    {
        site.PostAd("car" + word, "Cars");
        site.PostAd("laptop" + word, "Laptops");
        var cars = site.Get("/Buyer/BuyCars");
        Assert.Contains("car" + word, cars);
        Assert.DoesNotContain("laptop" + word, cars);
    }

    [Fact]
    public void SearchResultFindsAnAdByPartOfItsTitle()
    {
        site.PostAd("Nokia " + word + " phone", "Mobiles");
        // word[2..8] is six digits from the middle of the word, so the search must match part of a
        // title, not a whole word.
        Assert.Contains("Nokia " + word + " phone", site.Get("/Buyer/SearchResult?St=" + word[2..8]));
    }

    [Fact]
    public void SearchAtReturnsOnlyTheChosenCategorysMatches()
    {
        var mobile = site.PostAd("mobile" + word, "Mobiles");
        site.PostAd("computer" + word, "Computers");
        // SearchAt answers with a JSON array; the Computers ad also holds the word, so a single
        // result proves the category filter.
        var ads = JsonDocument.Parse(site.Get("/Buyer/SearchAt?cat=Mobiles&items=" + word)).RootElement;
        Assert.Equal(mobile, Assert.Single(ads.EnumerateArray()).GetProperty("Id").GetInt32());
    }

    [Fact]
    public void ViewAdShowsANewCommentUnderTheCommentersName()
    {
        var id = site.PostAd("tv" + word, "Electronics");
        var commenter = new Site();
        commenter.SignUp("Ivan", Site.NewEmail());
        commenter.LogIn();
        commenter.Post("/Buyer/ViewAd/" + id, ("comment", "Still for sale?"));
        // The comment is posted by another browser, and the ad page must show it under that
        // commenter's name.
        Assert.Contains("<b>Ivan</b>: Still for sale?", site.Get("/Buyer/ViewAd/" + id));
    }

    [Fact]
    public void YourAdsListsOnlyTheLoggedInUsersAds()
    {
        site.PostAd("mine" + word, "Cars");
        var other = new Site();
        other.SignUp("Jana", Site.NewEmail());
        other.LogIn();
        other.PostAd("hers" + word, "Cars");
        var mine = site.Get("/Buyer/YourAds");
        Assert.Contains("mine" + word, mine);
        Assert.DoesNotContain("hers" + word, mine);
    }
}

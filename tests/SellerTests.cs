/*
 * Tests the seller pages for a logged-in user: posting an ad with or without a picture, editing
 * and deleting. Each test instance signs up its own user and random title; Stranger and a fresh
 * unlogged browser check that only the owner can edit or delete, and the Failure page is the
 * expected answer for them. Pictures go through Site.Upload as the multipart field uf.
 */
using Xunit;

namespace EDeal.Tests;

public class SellerTests
{
    private readonly Site site = new();
    private readonly string title = "ad" + Guid.NewGuid().ToString("N")[..10];

    public SellerTests()
    {
        site.SignUp("Karl", Site.NewEmail());
        site.LogIn();
    }

    // Another logged-in user, who owns none of this test's ads.
    private static Site Stranger()
    {
        var stranger = new Site();
        stranger.SignUp("Lars", Site.NewEmail());
        stranger.LogIn();
        return stranger;
    }

    [Fact]
    public void PostingWithAPictureStoresItAndTheAdShowsIt()
    {
        // The picture bytes are the UTF-8 text "a picture", so fetching the stored file back can
        // be compared as a string.
        var id = site.PostAd(title, "Cars", "a picture"u8.ToArray());
        var path = Site.Find(site.Get("/Buyer/ViewAd/" + id), "<img src=\"(/FilesUpload/user_file_id_\\d+\\.png)\"");
        Assert.NotEmpty(path);
        Assert.Equal("a picture", site.Get(path));

        // The same bytes under an .aspx name must be refused and end on the Failure page.
        site.Upload("/Seller/PostAd", "picture.aspx", "a picture"u8.ToArray(), ("Name", site.Email), ("Title", title), ("Category", "Cars"));
        Assert.Equal("/Seller/Failure", site.Path);
    }

    [Fact]
    public void PostingWithoutAPictureShowsNoimg()
    {
        var id = site.PostAd(title, "Cars");
        Assert.Contains("<img src=\"/FilesUpload/noimg.png\"", site.Get("/Buyer/ViewAd/" + id));
    }

    [Fact]
    public void EditingWithoutANewPictureChangesTheTextAndKeepsThePicture()
    {
        // Any non-empty bytes serve as the picture; the edit page then shows where it was stored.
        var id = site.PostAd(title, "Cars", [9, 9]);
        var picture = Site.Find(site.Get("/Seller/EditAd/" + id), "<img src=\"([^\"]+)\"");
        (string, string)[] edit = [("Id", id.ToString()), ("iname", "/FilesUpload/noimg.png"), ("Title", title + " edited"),
            ("Price", "90"), ("Category", "Cars"), ("Company", "Acme"), ("City", "Multan")];
        // A browser with no session and a logged-in non-owner must both be refused, and the check
        // below shows the ad kept its old title.
        foreach (var other in new[] { new Site(), Stranger() })
        {
            // No picture, so uf goes as an empty file while iname names noimg.png; the test
            // expects the old picture to stay regardless.
            other.Upload("/Seller/ConfirmEdit", "", null, edit);
            Assert.Equal("/Seller/Failure", other.Path);
        }
        Assert.DoesNotContain(title + " edited", site.Get("/Buyer/ViewAd/" + id));
        site.Upload("/Seller/ConfirmEdit", "", null, edit);
        var ad = site.Get("/Buyer/ViewAd/" + id);
        Assert.Contains(title + " edited", ad);
        Assert.Contains("City: Multan", ad);
        Assert.Contains("<img src=\"" + picture + "\"", ad);
    }

    [Fact]
    public void DeletingRemovesTheAdFromItsCategoryPage()
    {
        var id = site.PostAd(title, "Computers");
        // Deleting must still work when the ad has a comment on it.
        site.Post("/Buyer/ViewAd/" + id, ("comment", "A comment does not stop the delete"));
        foreach (var other in new[] { new Site(), Stranger() })
        {
            other.Submit("/Seller/DeleteAd/" + id, "/Seller/ConfirmDelete/" + id);
            Assert.Equal("/Seller/Failure", other.Path);
        }
        Assert.Contains(title, site.Get("/Buyer/BuyComputers"));
        site.Submit("/Seller/DeleteAd/" + id, "/Seller/ConfirmDelete/" + id);
        Assert.Equal("/Seller/Success", site.Path);
        Assert.DoesNotContain(title, site.Get("/Buyer/BuyComputers"));
    }
}

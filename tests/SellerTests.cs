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

    [Fact]
    public void PostingWithAPictureStoresItAndTheAdShowsIt()
    {
        var id = site.PostAd(title, "Cars", "a picture"u8.ToArray());
        var path = Site.Find(site.Get("/Buyer/ViewAd/" + id), "<img src=\"(/FilesUpload/user_file_id_\\d+\\.png)\"");
        Assert.NotEmpty(path);
        Assert.Equal("a picture", site.Get(path));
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
        var id = site.PostAd(title, "Cars", [9, 9]);
        var picture = Site.Find(site.Get("/Seller/EditAd/" + id), "name=\"iname\" value=\"([^\"]+)\"");
        site.Upload("/Seller/ConfirmEdit", null, ("Id", id.ToString()), ("iname", picture), ("Title", title + " edited"),
            ("Price", "90"), ("Category", "Cars"), ("Company", "Acme"), ("City", "Multan"));
        var ad = site.Get("/Buyer/ViewAd/" + id);
        Assert.Contains(title + " edited", ad);
        Assert.Contains("City: Multan", ad);
        Assert.Contains("<img src=\"" + picture + "\"", ad);
    }

    [Fact]
    public void DeletingRemovesTheAdFromItsCategoryPage()
    {
        var id = site.PostAd(title, "Computers");
        site.Post("/Buyer/ViewAd/" + id, ("comment", "A comment does not stop the delete"));
        Assert.Contains("ConfirmDelete/" + id, site.Get("/Seller/DeleteAd/" + id));
        site.Get("/Seller/ConfirmDelete/" + id);
        Assert.Equal("/Seller/Success", site.Path);
        Assert.DoesNotContain(title, site.Get("/Buyer/BuyComputers"));
    }
}

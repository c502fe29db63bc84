/*
 * Checks that the running site serves its home and about pages.
 */
using Xunit;

namespace EDeal.Tests;

public class SiteTests
{
    [Fact]
    public void HomeAndAboutPagesAreServed()
    {
        var site = new Site();
        Assert.Contains("Welcome to EDeal", site.Get("/"));
        Assert.Contains("About EDeal", site.Get("/About/About"));
    }
}

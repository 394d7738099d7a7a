using System.Globalization;
using DependencyUpdater.Models;
using Microsoft.UI.Xaml;
using rallaLio.Converters;
using rallaLio.Enums;
using rallaLio.Models;
using rallaLio.Services;
using rallaLio.Utils;
using Xunit;

namespace Program.Tests.Pages;

public class UtilityTests
{
    [Fact]
    public void NumbersTimesAndDatesAreFormatted()
    {
        // Invariant culture fixes "." as the decimal separator in the expected strings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        // 1500 gives "1.5K+" and 2000 gives "2K+" with no ".0". 5_000_000_000 needs ulong and
        // gives "5B+".
        Assert.Equal(new[] { "999", "1.5K+", "2K+", "3.4M+", "5B+" },
            new ulong[] { 999, 1500, 2000, 3_400_000, 5_000_000_000 }.Select(FormatNumberUtil.FormatNumber));
        // Under an hour the format is mm:ss. From an hour up it is hh:mm:ss.
        Assert.Equal("01:05", TimeSpanFormatter.FormatTimeSpan(TimeSpan.FromSeconds(65)));
        Assert.Equal("01:02:03", TimeSpanFormatter.FormatTimeSpan(new TimeSpan(1, 2, 3)));
        // Day, month and year, separated by dashes.
        Assert.Equal("10-12-2026", DateTimeUtil.DateConvertDateTime(new DateTime(2026, 12, 10)));
        Assert.Equal("Views 5", new FormatNumberConverter().Convert(5, typeof(string), "Views", "en-US"));
        // A null value gives an empty string, without the "Views" prefix.
        Assert.Equal("", new FormatNumberConverter().Convert(null, typeof(string), "Views", "en-US"));
        Assert.Equal(Visibility.Collapsed, new BooleanToVisibilityConverter().Convert(false, typeof(Visibility), null, "en-US"));
        Assert.Equal(true, new BooleanToVisibilityConverter().ConvertBack(Visibility.Visible, typeof(bool), null, "en-US"));
    }

    [Fact]
    public void DescendingIsSaidInTheLanguageOfTheUser()
    {
        // The UI culture is restored in finally so later tests on this thread do not run in
        // Russian or French.
        var previous = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
            Assert.Equal("По убыванию", new LocalizeStringConverter().Convert(null, typeof(string), null, null));
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            // French has no entry of its own here and gives the English text.
            Assert.Equal("Descending", new LocalizeStringConverter().Convert(null, typeof(string), null, null));
        }
        finally
        {
            CultureInfo.CurrentUICulture = previous;
        }
    }

    [Fact]
    public void HtmlTagsAndBreaks()
    {
        var util = new ReplaceHTMLTagUtil();

        // Both "<br>" and "\r\n" are removed with no space put in their place.
        Assert.Equal("abc", util.ReplaceBreaks("a<br>b\r\nc"));
        Assert.True(util.ContainsHTMLTag("<b>bold</b>"));
        Assert.False(util.ContainsHTMLTag("plain text"));
        Assert.True(util.ContainsBreakLine("one <br> two"));
        Assert.False(util.ContainsBreakLine("one two"));
        Assert.True(util.ContainsBreakLine("line one\r\nline two"));
    }

    [Theory]
    [InlineData("https://www.youtube.com/watch?v=abc", ServicesEnum.YOUTUBE)]
    [InlineData("https://youtu.be/abc", ServicesEnum.YOUTUBE)]
    [InlineData("https://www.youtube.com/live/abc", ServicesEnum.YOUTUBE_LIVE)]
    [InlineData("https://clips.twitch.tv/clip", ServicesEnum.TWITCH_CLIP)]
    [InlineData("https://www.twitch.tv/somebody", ServicesEnum.TWITCH)]
    [InlineData("https://m.dailymotion.com/video/x1", ServicesEnum.DAILYMOTION)]
    [InlineData("https://x.com/someone/status/1", ServicesEnum.X)]
    [InlineData("https://example.org/page", ServicesEnum.URL)]
    [InlineData("ftp://example.org/file", ServicesEnum.None)]
    [InlineData("not an address", ServicesEnum.None)]
    public void ServiceOfAnAddress(string url, ServicesEnum service)
    {
        // Both helpers must agree on each address. A non-web scheme or a non-address gives None,
        // and any other web page gives URL.
        Assert.Equal(service, IdentifyUtil.CheckServiceType(url));
        Assert.Equal(service, ServiceUtil.Type(url));
    }

    [Fact]
    public void IconsLoginPagesAndResolution()
    {
        Assert.Equal("/Assets/YoutubeMenu.png", ServiceUtil.FavoriteIcon(ServicesEnum.YOUTUBE_LIVE));
        // RADIO has no favourite icon: an empty string, not null.
        Assert.Equal("", ServiceUtil.FavoriteIcon(ServicesEnum.RADIO));
        Assert.Equal("https://twitter.com/login", ServiceUtil.LoginPageByUrl("https://twitter.com/"));
        Assert.Null(ServiceUtil.LoginPageByUrl("https://example.org/"));
        Assert.Equal("https://twitter.com/login", ServiceUtil.LoginPageByServiceType(ServicesEnum.X));

        ApplicationService.AppSettingModel = new AppSettingModel { Resolution = "HD" };
        Assert.Equal(720, ServiceUtil.GetResolution());
        ApplicationService.AppSettingModel.Resolution = "8K";
        // An unknown resolution name such as "8K" gives 250.
        Assert.Equal(250, ServiceUtil.GetResolution());
    }

    [Fact]
    public async Task RadioStreamIsReadOnlyFromItsOwnHosts()
    {
        // An address outside the radio hosts gives null.
        Assert.Null(await FileUtil.GetRadioStream("https://tube.com/live"));
    }

    [Fact]
    public async Task TitlesWithoutAnEmbedEndpointFallBack()
    {
        var util = new MediaDataHandlingUtil();

        Assert.Equal("Given", await util.GetTitleAsync(ServicesEnum.DAILYMOTION, "https://www.dailymotion.com/video/x1", "Given"));
        // With no given title, the last path segment is used, with dashes and underscores turned
        // to spaces: "my-great_video" gives "my great video".
        Assert.Equal("my great video", await util.GetTitleAsync(ServicesEnum.COCOT, "https://cocot.example/v/my-great_video", null));
        Assert.Equal("Given", await util.GetTitleAsync(ServicesEnum.None, "https://example.org", "Given"));
    }

    [Fact]
    public void StoreVersionIsComparedWithThisBuild()
    {
        NewVersionModel Version(string version) => new() { External = new ExternalVersionModel { playstore = new StoreVersionModel { Version = version } } };

        // The store version equal to this build's release text gives true. Other versions and a
        // missing store entry give false.
        Assert.True(CheckVersionUtil.CheckVersion(Version(uPlay_r.ReleaseInfo.ReleaseText)));
        Assert.False(CheckVersionUtil.CheckVersion(Version("9.9.9")));
        Assert.False(CheckVersionUtil.CheckVersion(Version("1.0.1")));
        Assert.False(CheckVersionUtil.CheckVersion(new NewVersionModel()));
    }
}

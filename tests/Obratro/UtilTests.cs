using Authenticate.Enums;
using Authenticate.Utils;
using Enties.Services;
using Xunit;

namespace Program.Tests.Obratro;

public class UtilTests
{
    public class Config
    {
        public string Channel { get; set; } = "none";
        public int Volume { get; set; }
    }

    [Fact]
    public async Task ConfigurationIsSavedAndLoaded()
    {
        // The "config" folder is never created here, so the first load reads from a folder that
        // does not exist and must return a new Config with its defaults.
        string folder = Path.Combine(Directory.CreateTempSubdirectory().FullName, "config");
        var service = new ConfigurationManagerService();

        var missing = await service.LoadConfigurationAsync<Config>(folder);
        await service.SaveAsync(folder, new Config { Channel = "c1", Volume = 70 });
        var loaded = await service.LoadConfigurationAsync<Config>(folder);
        // Overwrites the file the service saved to with text that is not JSON; loading must fall
        // back to defaults instead of throwing.
        File.WriteAllText(Path.Combine(folder, "TwitchConfig.json"), "{ not json");
        var broken = await service.LoadConfigurationAsync<Config>(folder);

        Assert.Equal("none", missing.Channel);
        Assert.Equal(("c1", 70), (loaded.Channel, loaded.Volume));
        Assert.Equal("none", broken.Channel);
    }

    [Fact]
    public void DatesReadAsHowLongAgo()
    {
        Assert.Equal("刚刚", DateToExtensiveUtil.DateConvertDateTime(DateTime.Now.AddSeconds(-10)));
        Assert.Equal("5分钟前", DateToExtensiveUtil.DateConvertDateTime(DateTime.Now.AddMinutes(-5)));
        Assert.Equal("3小时前", DateToExtensiveUtil.DateConvertDateTime(DateTime.Now.AddHours(-3)));
        // Thirty hours back reads as yesterday, not as a count of hours.
        Assert.Equal("昨天", DateToExtensiveUtil.DateConvertDateTime(DateTime.Now.AddHours(-30)));
        var old = new DateTime(2020, 1, 2, 3, 4, 5);
        Assert.Equal(old.ToString(), DateToExtensiveUtil.DateConvertDateTime(old));
        Assert.Equal("03月15日", DateToExtensiveUtil.MonthConvert("2024-03-15", DomainType.SearchItem));
        Assert.Null(DateToExtensiveUtil.MonthConvert("2024-03-15", DomainType.YouTube));
    }

    [Fact]
    public void UrlSafeBase64RoundTrips()
    {
        // Seven bytes are not a multiple of three, so plain Base64 would end in '=' padding; the
        // URL-safe form must drop it and still decode.
        string text = "a?b>c~d";
        string encoded = SecurityUtil.Base64UrlEncode(text);

        Assert.DoesNotContain('+', encoded);
        Assert.DoesNotContain('/', encoded);
        Assert.DoesNotContain('=', encoded);
        Assert.Equal(text, SecurityUtil.Base64UrlDencode(encoded));
    }

    /// <summary>
    /// Bytes below 0x10 must keep their leading zero in lowercase hex, or the string falls short of
    /// 32 digits.
    /// </summary>
    [Fact]
    public void Md5IsThirtyTwoHexDigits()
    {
        // the digest of "" holds the bytes 00, 04 and 09
        Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", SecurityUtil.md5UrlEncode(""));
    }
}

using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace Program.Tests.Pages;

public class CustomAESTests
{
    /// <summary>
    /// The CryptoStream must be disposed before ToArray, so that its final block is written to the
    /// MemoryStream.
    /// </summary>
    static byte[] Transform(ICryptoTransform transform, byte[] data)
    {
        var output = new MemoryStream();
        using (var crypto = new CryptoStream(output, transform, CryptoStreamMode.Write))
            crypto.Write(data);
        return output.ToArray();
    }

    [Fact]
    public void XorsWithTheKeyBytesTheIVPicksAndRoundTrips()
    {
        byte[] key = RandomNumberGenerator.GetBytes(16);
        byte[] iv = Enumerable.Range(0, 16).Select(i => (byte)i).ToArray();
        byte[] plain = Encoding.UTF8.GetBytes("a stream address of some fifty characters or so");

        byte[] cipher = Transform(new CustomAES().CreateEncryptor(key, iv), plain);
        byte[] back = Transform(new CustomAES().CreateDecryptor(key, iv), cipher);

        // With the IV 0 to 15, byte i is XORed with key[i % 16]; byte 17 uses key[1].
        Assert.Equal(plain.Select((b, i) => (byte)(b ^ key[i % 16])), cipher);
        Assert.Equal(plain, back);
    }
}

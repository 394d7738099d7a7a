using System.IO.Compression;
using System.Text;
using Xunit;

namespace Program.Tests.Pages;

public class InflaterTests
{
    static byte[] Text(string kind)
    {
        // Twenty copies of one phrase compress as a fixed-code block (type 1). The long text gets
        // dynamic codes (type 2), or a stored block (type 0) without compression.
        if (kind == "short")
            return Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("la la land, ", 20)));
        string[] words = ["video", "radio", "stream", "channel", "play", "pause", "list", "m3u8", "https://", "720p"];
        // The fixed seed makes the same text on every run, so the block type checked stays the
        // same.
        var random = new Random(9);
        var text = new StringBuilder();
        while (text.Length < 100_000)
            text.Append(words[random.Next(words.Length)]).Append(random.Next(1000)).Append(' ');
        return Encoding.ASCII.GetBytes(text.ToString());
    }

    static byte[] Deflate(byte[] data, CompressionLevel level)
    {
        var compressed = new MemoryStream();
        using (var deflate = new DeflateStream(compressed, level))
            deflate.Write(data);
        return compressed.ToArray();
    }

    static byte[] Inflate(byte[] compressed)
    {
        var output = new MemoryStream();
        Inflater.Decompress(new MemoryStream(compressed), output);
        return output.ToArray();
    }

    [Theory]
    [InlineData("short", CompressionLevel.Optimal, 1)]
    [InlineData("long", CompressionLevel.Optimal, 2)]
    [InlineData("long", CompressionLevel.NoCompression, 0)]
    public void DecodesWhatDeflateStreamWrote(string kind, CompressionLevel level, int firstBlockType)
    {
        byte[] data = Text(kind);
        byte[] compressed = Deflate(data, level);

        // Deflate packs bits from the lowest bit up: bit 0 is the final-block flag, and bits 1 and
        // 2 give the block type.
        Assert.Equal(firstBlockType, (compressed[0] >> 1) & 3);
        Assert.Equal(data, Inflate(compressed));
    }

    [Fact]
    public void DecodesAnEmptyStream()
    {
        // DeflateStream writes no byte for an empty input; the smallest whole stream is a final fixed block with only its end code.
        Assert.Empty(Inflate([0x03, 0x00]));
    }

    [Fact]
    public void CutDataFailsAtItsEnd()
    {
        byte[] compressed = Deflate(Text("long"), CompressionLevel.Optimal);

        // Input cut off halfway, or empty, must throw OverflowException instead of returning
        // partial output.
        Assert.Throws<OverflowException>(() => Inflate(compressed[..(compressed.Length / 2)]));
        Assert.Throws<OverflowException>(() => Inflate([]));
    }
}

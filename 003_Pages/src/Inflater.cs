using System;
using System.IO;

/// <summary>
/// Decoder for deflate-style compressed streams.
/// </summary>
internal sealed class Inflater
{
	/// <summary>
	/// Decompresses the whole input stream into the output stream.
	/// </summary>
	/// <param name="input">The compressed data</param>
	/// <param name="output">Receives the decompressed data</param>
	public static void Decompress(Stream input, Stream output)
	{
		// Any positive chunk size works, because Read returns 0 only once the data has ended.
		byte[] buffer = new byte[81920];
		InflaterReader reader = new InflaterReader(input);
		while (true) {
			int read = reader.Read(buffer, 0, buffer.Length);
			if (read <= 0) {
				break;
			}
			output.Write(buffer, 0, read);
		}
	}

	/// <summary>
	/// Reads decompressed data block by block from a compressed stream.
	/// </summary>
	public sealed class InflaterReader
	{
		#region Instance Fields

		BitReader input;
		HuffmanTables tables;
		bool isFinalBlock;
		int storedRemaining;
		long blockStartBits;
		long blockEndBits;
		bool endOfStream;
		int copyRemaining;
		bool blockFinished;
		/// <summary>
		/// Keeps the last 32769 output bytes, which covers the largest deflate match distance of
		/// 32768.
		/// </summary>
		OutputWindow window = new OutputWindow(32769);
		/// <summary>
		/// -1 means no block header is current, so Read must read one before decoding.
		/// </summary>
		int blockType = -1;
		int copyDistance = -1;

		#endregion

		/// <summary>
		/// Creates a reader on top of the compressed stream.
		/// </summary>
		/// <param name="stream">The compressed data</param>
		public InflaterReader(Stream stream)
		{
			input = new BitReader(stream);
		}

		/// <summary>
		/// Reads decompressed bytes.
		/// </summary>
		/// <param name="buffer">The buffer to fill</param>
		/// <param name="offset">The first position to write to</param>
		/// <param name="count">The maximum number of bytes to write</param>
		/// <returns>The number of bytes written, 0 at the end of the data</returns>
		public int Read(byte[] buffer, int offset, int count)
		{
			// A count of 0 also returns 0, which Decompress treats as the end of the data.
			if (count == 0 || endOfStream) {
				return 0;
			}

			int total = 0;
			while (total < count) {
				// Stops either with a current block or once the final block has already been
				// passed.
				while (blockType < 0 && !endOfStream) {
					endOfStream = !ReadBlockHeader();
				}
				if (endOfStream) {
					break;
				}

				int read = ReadBlock(buffer, offset + total, count - total);
				if (read > 0) {
					total += read;
				}
				else {
					// A block that gave no bytes is finished; clearing blockType makes the next
					// pass read the following header.
					blockType = -1;
				}
			}
			return total;
		}

		/// <summary>
		/// Reads the header of the next block.
		/// </summary>
		/// <returns>False if the final block has already been read</returns>
		private bool ReadBlockHeader()
		{
			// Once the final block has been read there are no more headers, and this means end of
			// data.
			if (isFinalBlock) {
				return false;
			}

			blockStartBits = input.Position;
			// The header is a 1-bit final flag followed by a 2-bit block type, read LSB first.
			isFinalBlock = input.ReadBits(1) > 0;
			blockType = input.ReadBits(2);

			if (blockType == 0) {
				// stored block, the length is followed by its complement
				input.AlignToByte();
				int length = input.ReadBits(16);
				input.ReadBits(16);
				storedRemaining = length;
				tables = null;
				// Stored blocks never use the Huffman branch; storedRemaining alone tracks how
				// much of them is left.
				blockFinished = true;
			}
			else if (blockType == 1) {
				storedRemaining = 0;
				tables = Huffman.FixedTables;
				blockFinished = false;
			}
			else if (blockType == 2) {
				HuffmanCode[] literalCodes, distanceCodes;
				ReadDynamicCodes(input, out literalCodes, out distanceCodes);
				storedRemaining = 0;
				tables = Huffman.BuildTables(literalCodes, distanceCodes);
				blockFinished = false;
			}

			blockEndBits = input.Position;
			return true;
		}

		/// <summary>
		/// Decodes data of the current block.
		/// </summary>
		/// <returns>The number of bytes written</returns>
		private int ReadBlock(byte[] buffer, int offset, int count)
		{
			int start = offset;
			if (blockType == 0) {
				// Stored bytes also go into the window so that matches in later blocks can refer
				// back to them.
				if (storedRemaining > 0) {
					int length = Math.Min(count, storedRemaining);
					input.ReadBytes(buffer, offset, length);
					window.Write(buffer, offset, length);
					storedRemaining -= length;
					count -= length;
					offset += length;
				}
			}
			else if (!blockFinished) {
				// Finishes a match that an earlier call cut short because the caller's buffer was
				// full.
				if (copyRemaining > 0) {
					CopyMatch(buffer, ref offset, ref count);
				}

				while (count > 0) {
					int symbol = DecodeSymbol(input, tables.LiteralTree);
					// Symbol 256 ends the block; a later call sees blockFinished and returns 0.
					blockFinished = symbol == 256;
					if (blockFinished) {
						break;
					}

					if (symbol < 256) {
						buffer[offset++] = (byte)symbol;
						window.WriteByte((byte)symbol);
						count--;
					}
					else if (symbol <= 285) {
						// Symbols 257 to 285 are lengths, each followed by its distance code.
						int length = DecodeLength(input, symbol);
						copyDistance = DecodeDistance(input, tables.DistanceTree);
						copyRemaining = length;
						CopyMatch(buffer, ref offset, ref count);
					}
				}
			}

			blockEndBits = input.Position;
			return offset - start;
		}

		/// <summary>
		/// Copies as much of the pending match as fits into the buffer.
		/// </summary>
		private void CopyMatch(byte[] buffer, ref int offset, ref int count)
		{
			// Only what fits in the buffer is copied now; the rest stays in copyRemaining for the
			// next call.
			int length = Math.Min(copyRemaining, count);
			// The fetched chunk is capped at the distance because a longer match repeats its own
			// output. For example, distance 2 over "ab" with length 5 gives "ababa".
			byte[] chunk = window.GetBytes(copyDistance, Math.Min(length, copyDistance));
			count = count - length;
			copyRemaining -= length;

			while (length > chunk.Length) {
				Array.Copy(chunk, 0, buffer, offset, chunk.Length);
				offset = offset + chunk.Length;
				length -= chunk.Length;
				// Each copied piece is written back to the window, so it stays in step with the
				// output.
				window.Write(chunk, 0, chunk.Length);
			}

			Array.Copy(chunk, 0, buffer, offset, length);
			offset = offset + length;
			window.Write(chunk, 0, length);
		}

		/// <summary>
		/// Skips decompressed bytes.
		/// </summary>
		/// <param name="count">The number of bytes to skip</param>
		/// <returns>True if all bytes could be skipped</returns>
		public bool Skip(int count)
		{
			byte[] buffer = new byte[1024];
			int read;
			// Returns false when the data ends before count bytes have been skipped.
			while (count > 0 && (read = Read(buffer, 0, Math.Min(1024, count))) > 0) {
				count -= read;
			}
			return count <= 0;
		}

		/// <summary>
		/// Reads and discards everything up to the end of the data.
		/// </summary>
		public void SkipToEnd()
		{
			byte[] buffer = new byte[1024];
			// The loop body is empty; Read does all the work until it returns 0.
			do {
			} while (Read(buffer, 0, 1024) > 0);
		}

		private static int DecodeSymbol(BitReader reader, HuffmanNode node)
		{
			// Each bit steps one level down the tree: 1 goes to One, 0 goes to Zero.
			while (node != null && !node.IsLeaf) {
				node = reader.ReadBits(1) > 0 ? node.One : node.Zero;
			}
			return node.Value;
		}

		private static int DecodeLength(BitReader reader, int symbol)
		{
			int baseLength, extraBits;
			Huffman.GetLengthBase(symbol, out baseLength, out extraBits);
			if (extraBits > 0) {
				return baseLength + reader.ReadBits(extraBits);
			}
			return baseLength;
		}

		private static int DecodeDistance(BitReader reader, HuffmanNode tree)
		{
			int code = DecodeSymbol(reader, tree);
			int baseDistance = Huffman.DistanceBase[code];
			int extraBits = Huffman.DistanceExtraBits[code];
			if (extraBits <= 0) {
				return baseDistance;
			}
			return baseDistance + reader.ReadBits(extraBits);
		}

		private void ReadDynamicCodes(BitReader reader, out HuffmanCode[] literalCodes, out HuffmanCode[] distanceCodes)
		{
			// The three counts range over 257 to 288 literal codes, 1 to 32 distance codes and 4
			// to 19 code-length codes.
			int literalCount = reader.ReadBits(5) + 257;
			int distanceCount = reader.ReadBits(5) + 1;
			int codeLengthCount = reader.ReadBits(4) + 4;
			int[] order = Huffman.CodeLengthOrder;
			// Lengths arrive in the order given by Huffman.CodeLengthOrder; entries that are not
			// sent stay 0.
			int[] codeLengthLengths = new int[19];
			for (int i = 0; i < codeLengthCount; i++) {
				codeLengthLengths[order[i]] = reader.ReadBits(3);
			}

			HuffmanNode codeLengthTree = Huffman.BuildTree(Huffman.CreateCodes(codeLengthLengths));
			// Literal and distance lengths form one sequence, and a repeat may run across the
			// boundary; it is split afterwards.
			int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

			literalCodes = new HuffmanCode[literalCount];
			for (int i = 0; i < literalCount; i++) {
				literalCodes[i].Length = lengths[i];
			}
			Huffman.AssignCodes(literalCodes);

			distanceCodes = new HuffmanCode[distanceCount];
			for (int i = 0; i < distanceCount; i++) {
				distanceCodes[i].Length = lengths[i + literalCount];
			}
			Huffman.AssignCodes(distanceCodes);
		}

		private static int[] ReadCodeLengths(BitReader reader, HuffmanNode tree, int count)
		{
			int[] lengths = new int[count];
			for (int i = 0; i < count; i++) {
				int symbol = DecodeSymbol(reader, tree);
				// Symbols 0 to 15 are lengths themselves. 16 repeats the previous length 3 to 6
				// times.
				if (symbol < 16) {
					lengths[i] = symbol;
				}
				else if (symbol == 16) {
					int repeat = reader.ReadBits(2) + 3;
					for (int j = 0; j < repeat; j++) {
						lengths[i + j] = lengths[i - 1];
					}
					// Minus one because the for loop adds one more.
					i += repeat - 1;
				}
				else if (symbol == 17) {
					// 17 and 18 leave 3 to 10 or 11 to 138 entries at their initial 0.
					int repeat = reader.ReadBits(3) + 3;
					i += repeat - 1;
				}
				else if (symbol == 18) {
					int repeat = reader.ReadBits(7) + 11;
					i += repeat - 1;
				}
			}
			return lengths;
		}
	}

	/// <summary>
	/// Reads single bits from a stream, least significant bit first.
	/// </summary>
	private sealed class BitReader
	{
		/// <summary>
		/// Valid bits lie between bitOffset and bitCount; new bytes are appended above bitCount.
		/// </summary>
		uint bitBuffer;
		int bitOffset;
		int bitCount;
		Stream stream;
		internal long Position;

		internal BitReader(Stream stream)
		{
			this.stream = stream;
		}

		internal int ReadBits(int count)
		{
			// Position counts bits consumed by callers, not bytes taken from the stream.
			Position += count;
			for (int needed = count - (bitCount - bitOffset); needed > 0; needed -= 8) {
				// ReadByte returns -1 at the end of the stream, and the checked cast then throws
				// OverflowException.
				bitBuffer |= checked((uint)stream.ReadByte()) << bitCount;
				bitCount += 8;
			}

			// The mask keeps count bits; for example, count 3 gives 0b111.
			int value = (int)(bitBuffer >> bitOffset) & ((1 << count) - 1);
			bitOffset += count;
			if (bitCount == bitOffset) {
				bitCount = bitOffset = 0;
				bitBuffer = 0u;
				return value;
			}
			// Dropping consumed whole bytes keeps bitOffset below 8, so a 16-bit read still fits
			// in 32 bits.
			if (bitOffset >= 8) {
				bitBuffer >>= bitOffset;
				bitCount -= bitOffset;
				bitOffset = 0;
			}
			return value;
		}

		internal void AlignToByte()
		{
			// Bits left in the partial byte are discarded but still counted in Position.
			if (bitCount != bitOffset) {
				Position += bitCount - bitOffset;
			}
			bitCount = bitOffset = 0;
			bitBuffer = 0u;
		}

		internal void ReadBytes(byte[] buffer, int offset, int count)
		{
			// Reads the stream directly, so it is only valid right after AlignToByte has emptied
			// the bit buffer.
			stream.ReadExactly(buffer, offset, count);
			Position += count << 3;
		}
	}

	/// <summary>
	/// Circular buffer holding the most recently produced bytes.
	/// </summary>
	private sealed class OutputWindow
	{
		byte[] buffer;
		int position;
		internal int Size;
		internal long TotalBytes;

		internal OutputWindow(int size)
		{
			Size = size;
			buffer = new byte[size];
		}

		internal void WriteByte(byte value)
		{
			buffer[position++] = value;
			if (position >= Size) {
				position = 0;
			}
			TotalBytes++;
		}

		internal void Write(byte[] data, int offset, int count)
		{
			TotalBytes += count;
			// A write of Size bytes or more keeps only its last Size bytes.
			if (count >= Size) {
				Array.Copy(data, offset + count - Size, buffer, 0, Size);
				position = 0;
				return;
			}

			// For example, with Size 10, position 8 and count 5, two bytes go to 8–9 and three to
			// 0–2, leaving position at 3.
			if (position + count > Size) {
				int first = Size - position;
				int rest = position + count - Size;
				Array.Copy(data, offset, buffer, position, first);
				Array.Copy(data, offset + first, buffer, 0, rest);
				position = rest;
				return;
			}

			Array.Copy(data, offset, buffer, position, count);
			position += count;
			if (position == Size) {
				position = 0;
			}
		}

		internal byte[] GetBytes(int distance, int length)
		{
			byte[] result = new byte[length];
			// Distance counts back from position. Callers keep length at or below distance, so the
			// copy never passes position.
			if (position >= distance) {
				Array.Copy(buffer, position - distance, result, 0, length);
				return result;
			}

			// tail is how many source bytes lie before the wrap. For example, with Size 10,
			// position 2 and distance 5, tail is 3 and the read starts at 7.
			int tail = distance - position;
			if (tail < length) {
				Array.Copy(buffer, Size - tail, result, 0, tail);
				Array.Copy(buffer, 0, result, tail, length - tail);
			}
			else {
				Array.Copy(buffer, Size - tail, result, 0, length);
			}
			return result;
		}
	}
}

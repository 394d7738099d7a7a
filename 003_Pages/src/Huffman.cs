/// <summary>
/// The code tables of deflate (RFC 1951) and the building of decoding trees.
/// </summary>
internal static class Huffman
{
	#region Static Fields

	/// <summary>
	/// The order in which the lengths of the code length codes are stored.
	/// </summary>
	internal static readonly int[] CodeLengthOrder = { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

	/// <summary>
	/// Indexed by distance code 0 to 29. A code covers its base and the next 2^extra - 1 distances,
	/// so code 4 covers 5 and 6.
	/// </summary>
	internal static readonly int[] DistanceBase = {
		1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193,
		257, 385, 513, 769, 1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577
	};

	internal static readonly int[] DistanceExtraBits = {
		0, 0, 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6,
		7, 7, 8, 8, 9, 9, 10, 10, 11, 11, 12, 12, 13, 13
	};

	static readonly int[] LengthBase = {
		3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31,
		35, 43, 51, 59, 67, 83, 99, 115, 131, 163, 195, 227, 258
	};

	static readonly int[] LengthExtraBits = {
		0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2,
		3, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 0
	};

	/// <summary>
	/// The trees of blocks compressed with the fixed codes.
	/// </summary>
	internal static readonly HuffmanTables FixedTables = CreateFixedTables();

	#endregion

	private static HuffmanTables CreateFixedTables()
	{
		// Symbols 0 to 143 take 8 bits, 144 to 255 take 9, 256 to 279 take 7, and 280 to 287 take
		// 8.
		int[] literalLengths = new int[288];
		for (int i = 0; i < literalLengths.Length; i++) {
			if (i < 144) {
				literalLengths[i] = 8;
			}
			else if (i < 256) {
				literalLengths[i] = 9;
			}
			else if (i < 280) {
				literalLengths[i] = 7;
			}
			else {
				literalLengths[i] = 8;
			}
		}

		int[] distanceLengths = new int[32];
		for (int i = 0; i < distanceLengths.Length; i++) {
			distanceLengths[i] = 5;
		}
		return BuildTables(CreateCodes(literalLengths), CreateCodes(distanceLengths));
	}

	/// <summary>
	/// Builds the literal/length and the distance trees of a block.
	/// </summary>
	internal static HuffmanTables BuildTables(HuffmanCode[] literalCodes, HuffmanCode[] distanceCodes)
	{
		HuffmanTables tables = new HuffmanTables();
		tables.LiteralTree = BuildTree(literalCodes);
		tables.DistanceTree = BuildTree(distanceCodes);
		return tables;
	}

	/// <summary>
	/// Gives the base length and the number of extra bits of a length symbol (257 to 285).
	/// </summary>
	internal static void GetLengthBase(int symbol, out int baseLength, out int extraBits)
	{
		// Symbol 265 gives base 11 with 1 extra bit, so lengths 11 and 12. Symbol 285 is 258 with
		// no extra bits. Any symbol outside 257 to 285 makes the index throw.
		baseLength = LengthBase[symbol - 257];
		extraBits = LengthExtraBits[symbol - 257];
	}

	/// <summary>
	/// Creates the canonical codes of the given code lengths.
	/// </summary>
	internal static HuffmanCode[] CreateCodes(int[] lengths)
	{
		HuffmanCode[] codes = new HuffmanCode[lengths.Length];
		for (int i = 0; i < lengths.Length; i++) {
			codes[i].Length = lengths[i];
		}
		AssignCodes(codes);
		return codes;
	}

	/// <summary>
	/// Gives every symbol with a length its canonical code (RFC 1951, 3.2.2).
	/// </summary>
	internal static void AssignCodes(HuffmanCode[] codes)
	{
		int[] lengthCount = new int[16];
		for (int i = 0; i < codes.Length; i++) {
			// A length above 15 falls outside the array and throws.
			lengthCount[codes[i].Length]++;
		}
		// Unused symbols must not count, or every code would shift.
		lengthCount[0] = 0;

		int[] nextCode = new int[16];
		int code = 0;
		for (int bits = 1; bits < 16; bits++) {
			// Lengths 2, 1, 3, 3 for A, B, C, D give B=0, A=10, C=110, D=111.
			code = (code + lengthCount[bits - 1]) << 1;
			nextCode[bits] = code;
		}

		for (int i = 0; i < codes.Length; i++) {
			if (codes[i].Length > 0) {
				codes[i].Code = nextCode[codes[i].Length]++;
			}
		}
	}

	/// <summary>
	/// Builds the decoding tree of the codes, the first bit of a code at the root.
	/// </summary>
	internal static HuffmanNode BuildTree(HuffmanCode[] codes)
	{
		HuffmanNode root = new HuffmanNode();
		for (int i = 0; i < codes.Length; i++) {
			if (codes[i].Length == 0) {
				continue;
			}

			HuffmanNode node = root;
			// Bits are taken from the most significant down, the order in which they are read.
			for (int bit = codes[i].Length - 1; bit >= 0; bit--) {
				bool one = ((codes[i].Code >> bit) & 1) > 0;
				HuffmanNode next = one ? node.One : node.Zero;
				if (next == null) {
					next = new HuffmanNode();
					if (one) {
						node.One = next;
					}
					else {
						node.Zero = next;
					}
				}
				node = next;
			}
			// The leaf holds the symbol's index. Symbols of length 0 get no leaf.
			node.Value = i;
		}
		return root;
	}
}

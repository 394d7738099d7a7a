/// <summary>
/// The length and the canonical code of one symbol.
/// </summary>
internal struct HuffmanCode
{
	/// <summary>
	/// Bit count of Code; only the low Length bits of Code carry the code.
	/// </summary>
	internal int Length;
	internal int Code;
}

/// <summary>
/// A node of a Huffman decoding tree; a leaf holds the decoded symbol.
/// </summary>
internal sealed class HuffmanNode
{
	internal HuffmanNode Zero;
	internal HuffmanNode One;
	internal int Value;

	/// <summary>
	/// A node with no children is a leaf, and its Value is the decoded symbol.
	/// </summary>
	internal bool IsLeaf
	{
		get { return Zero == null && One == null; }
	}
}

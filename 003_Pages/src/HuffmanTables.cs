/// <summary>
/// The decoding trees of one compressed block.
/// </summary>
internal sealed class HuffmanTables
{
	/// <summary>
	/// Decodes literal bytes, end-of-block 256 and length symbols; DistanceTree decodes match
	/// distances.
	/// </summary>
	internal HuffmanNode LiteralTree;
	internal HuffmanNode DistanceTree;
}

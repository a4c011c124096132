/*
 * What an indexer applies to: array object, array, non-generic type with indexer, or None.
 */
using System.Runtime.Serialization.Formatters.Binary;

internal enum IndexerTargetType
{
	ArrayObjectType,
	ArrayType,
	NonGenericTypeWithIndexer,
	None
}

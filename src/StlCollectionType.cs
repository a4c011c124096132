/*
 * C++ standard library collection kinds, such as vector, map, set, stack and queue, or None.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Windows.Forms;

internal enum StlCollectionType
{
	None,
	STLVector,
	STLMap,
	STLUnorderedMap,
	STLLinkedList,
	STLStack,
	STLQueue,
	STLDeque,
	STLSet,
	STLUnorderedSet
}

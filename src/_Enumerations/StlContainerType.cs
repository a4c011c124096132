/// <summary>
/// Names STL container kinds such as vector, map, list, stack and set.
/// </summary>
internal enum StlContainerType
{
	None, STLVector, STLMap, STLUnorderedMap, STLLinkedList, STLStack, STLQueue, STLDeque, STLSet, STLUnorderedSet,
}

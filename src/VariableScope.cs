/// <summary>
/// Places a variable at local, class-level or global scope.
/// </summary>
internal enum VariableScope
{
	Local, ClassLevel, Global,
}

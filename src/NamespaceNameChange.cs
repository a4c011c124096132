/// <summary>
/// Pairs an old and a new namespace name, each set separately by its own method.
/// </summary>
internal class NamespaceNameChange
{
	public string OldName { get; private set; }
	public string NewName { get; private set; }
	public void SetOldName(string val)
	{
		this.OldName = val;
	}
	public void SetNewName(string val)
	{
		this.NewName = val;
	}
}

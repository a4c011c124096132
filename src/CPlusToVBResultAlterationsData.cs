/// <summary>
/// Holds the result of one conversion: two converted texts, a hash, where a class starts and
/// whether that start was found, a conversion flag, the target folder, the class name and a
/// duplicate counter. Every setter is private, so all values are fixed by the constructor.
/// </summary>
internal class CPlusToVBResultAlterationsData
{
	public string WithLocalConversion { get; private set; }
	public string WithCPlusBlockCommentConversion { get; private set; }
	public int Hash { get; private set; }
	public int ClassStartIndex { get; private set; }
	public bool IsClassStartFound { get; private set; }
	public bool CodeConversion { get; private set; }
	public string SaveToVBFolder { get; private set; }
	public string ClassName { get; private set; }
	public int DuplicateNumber { get; private set; }
	public CPlusToVBResultAlterationsData(string withLocalConversion, string withCPlusBlockCommentConversion, int hash, int classStartIndex, bool isClassStartFound, bool codeConversion, string saveToVBFolder, string className, int duplicateNumber)
	{
		this.WithLocalConversion = withLocalConversion;
		this.WithCPlusBlockCommentConversion = withCPlusBlockCommentConversion;
		this.Hash = hash;
		this.ClassStartIndex = classStartIndex;
		this.IsClassStartFound = isClassStartFound;
		this.CodeConversion = codeConversion;
		this.SaveToVBFolder = saveToVBFolder;
		this.ClassName = className;
		this.DuplicateNumber = duplicateNumber;
	}
	/// <summary>
	/// Each read builds a new instance from the current values, so callers get a separate object.
	/// The strings are shared, which does no harm because strings cannot change.
	/// </summary>
	public CPlusToVBResultAlterationsData Copy
	{
		get
		{
			return new CPlusToVBResultAlterationsData(WithLocalConversion, WithCPlusBlockCommentConversion, Hash, ClassStartIndex, IsClassStartFound, CodeConversion, SaveToVBFolder, ClassName, DuplicateNumber);
		}
	}
}

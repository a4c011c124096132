using System.Collections.Generic;
using CPlusPlusToVBConverter.NET;
using ConverterInfo = Converter.ConverterInfo;

/// <summary>
/// The locals and parameters of the method being converted. They live in the member registry, with their block level
/// below the method (parameters and the method's own locals are level 0), so that closing a block drops its locals.
/// </summary>
internal static class LocalVariables
{
	/// <summary>
	/// The number of blocks that were open, the method's own block included, when its locals were registered.
	/// </summary>
	private static int methodBlockDepth;

	/// <summary>
	/// The locals the current line declared, with the converter info and the number of blocks open when it declared them.
	/// </summary>
	private static readonly List<VariableData> lineLocals = new List<VariableData>();
	private static ConverterInfo lineInfo;
	private static int lineBlockCount;

	/// <summary>
	/// Registers a local variable or parameter of the current method (at the current block depth) and returns the name to use
	/// for it: when VB would confuse it with another name (a member, another local, the enclosing function), the renamed name,
	/// with the rename recorded in info.Renames and a note added. The parameters of a prototype (no method block open) are not kept.
	/// </summary>
	public static string Add(string name, string typeName, bool isParameter, ConverterInfo info)
	{
		Block methodBlock = null;
		int depth = info.Blocks.Count;
		// depth starts at the open block count and drops by one for each block enumerated before
		// the first method block. It ends as that count minus the blocks passed: with 4 blocks
		// open and the method block enumerated third, depth is 2.
		foreach (Block block in info.Blocks)
		{
			if (IsMethodBlock(block.Kind))
			{
				methodBlock = block;
				break;
			}
			depth--;
		}
		methodBlockDepth = methodBlock == null ? 0 : depth;
		// Parameters are level 0 whatever is open. A local declared with 4 blocks open, in a
		// method at depth 2, gets level 2.
		int level = isParameter ? 0 : info.Blocks.Count - methodBlockDepth;

		string baseTypeName, templateArguments, arraySuffix;
		DeclarationText.SplitType(typeName, out baseTypeName, out templateArguments, out arraySuffix);
		bool isPointer = typeName.IndexOf('*') > -1 || typeName.IndexOf('^') > -1;
		bool isReference = typeName.IndexOf('&') > -1;
		bool isConstType = TextHelper.IndexOfToken(typeName, "const", 0, true) > -1;
		bool checkEnclosingMethod = methodBlock != null && (methodBlock.Kind == BlockKind.FunctionBlock || methodBlock.Kind == BlockKind.PropertyBlock || methodBlock.Kind == BlockKind.GetBlock);

		MemberRegistry registry = MemberRegistry.Instance;
		VariableData local = registry.AddLocalVariable(name, isParameter, baseTypeName, level, isPointer, isReference, registry.GetTypeCategory(typeName), arraySuffix, isConstType, templateArguments, false, info.MethodName, checkEnclosingMethod, false);
		// A prototype parameter is still registered so that its conflicts are found and it gets
		// its rename, then it is dropped, as no body follows.
		if (isParameter && methodBlock == null)
		{
			registry.ForgetLocal(local);
		}
		else if (!isParameter)
		{
			// Only the first local of a line records the block count, so it is the count before
			// any block the line opens; StartLine sets lineInfo back to null.
			if (lineInfo != info)
			{
				lineInfo = info;
				lineBlockCount = info.Blocks.Count;
			}
			lineLocals.Add(local);
		}
		// An empty NewName means the name was not changed.
		if (local.NewName.Length == 0)
		{
			return name;
		}
		info.Renames.Add(local);
		return local.NewName;
	}

	private static bool IsMethodBlock(BlockKind kind)
	{
		switch (kind)
		{
			case BlockKind.SubBlock:
			case BlockKind.FunctionBlock:
			case BlockKind.PropertyBlock:
			case BlockKind.OperatorBlock:
			case BlockKind.GetBlock:
			case BlockKind.SetBlock:
			case BlockKind.SubLambdaBlock:
			case BlockKind.FunctionLambdaBlock:
				return true;
		}
		return false;
	}

	/// <summary>
	/// The block level below the method of the blocks that open at depth (a count of open blocks as info.Blocks has).
	/// </summary>
	public static int GetLocalLevel(int depth)
	{
		return depth - methodBlockDepth;
	}

	/// <summary>
	/// Forgets the locals at the end of a method.
	/// </summary>
	public static void ClearAll()
	{
		MemberRegistry.Instance.ClearLocals();
		methodBlockDepth = 0;
		lineLocals.Clear();
		lineInfo = null;
	}

	/// <summary>
	/// Forgets the locals when a type starts or ends: no local outlives the type it was declared in.
	/// </summary>
	public static void ClearTypeScope()
	{
		ClearAll();
	}

	/// <summary>
	/// Starts a line. The locals the previous line declared belong to the block it opened, if it opened one
	/// (the variable of a for header, of a catch): they go when that block closes.
	/// </summary>
	public static void StartLine()
	{
		if (lineInfo != null && lineInfo.Blocks.Count > lineBlockCount)
		{
			foreach (VariableData local in lineLocals)
			{
				// Shifts each local by the number of blocks the line opened: declared with 3
				// blocks open and 4 open now, each goes one level deeper.
				local.MoveToLevel(local.Level + lineInfo.Blocks.Count - lineBlockCount);
			}
		}
		lineLocals.Clear();
		lineInfo = null;
	}
}

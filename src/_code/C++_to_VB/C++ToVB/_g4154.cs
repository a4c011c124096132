/*
 * Holds the conversion data for one C++ variable or member (its type info, rename reason and
 * replacement name) and rewrites references to it inside a code string. The Process* entry points
 * pick a VariableScope and scope name from the shared, private and protected flags. ConvertCalls
 * then walks each exact token occurrence of Name, has ReferenceParser confirm it, and passes it to
 * ConvertCall. ConvertCall lets the type info rewrite the reference, records renames in the
 * caller's list and may prefix the class name or Me. A second pass converts call-form occurrences
 * when the type allows them, and positions are shifted after every edit so scans keep their place
 * in the changing string.
 */
using System;
using System.Collections.Generic;

internal class VariableData : VariableDefinition
{
	/// <summary>
	/// Built in the constructor and replaced wholesale by ReplaceType; every rewrite of a reference
	/// goes through it.
	/// </summary>
	public CPlusToVBConverter.VariableTypeInfo Type {get; private set;}

	public RenameReason RenameReason {get; private set;}

	/// <summary>
	/// The constructor sets this through SetRename; ConvertCall reads an empty string as no rename,
	/// which is the value ClearNewName stores.
	/// </summary>
	public string NewName {get; private set;} = null;


	/// <summary>
	/// The base receives name, member, const, shared, private, class and level; the remaining type
	/// flags go into the type info.
	/// </summary>
	public VariableData(string name, bool isMember, string className, string scopeKey, bool isPrivate, bool isProtected, string typeName, bool isShared, bool isPointer, bool isReference, TypeCategory category, RenameReason renameReason, int level, string arraySuffix, bool isConstType, string templateArguments, bool isConst, TemplateContext context, bool resolveGenericArguments, string newName, bool isEnumConstant) : base(name, isMember, isConst, isShared, isPrivate, className, level)
	{
		IsProtected = isProtected;
		ScopeKey = scopeKey;
		
		SetRename(renameReason, newName);
		
		Type = new CPlusToVBConverter.VariableTypeInfo(typeName, templateArguments, arraySuffix, isPointer, isReference, category, isConstType, context, resolveGenericArguments);
	}

	public VariableData Clone
	{
		get
		{
			// The cast succeeds only if the base Clone returns a VariableData instance.
			return (VariableData)base.Clone;
		}
	}

	public void ClearNewName()
	{
		NewName = "";
	}
	public void SetNewName(string newName)
	{
		NewName = newName;
	}

	public override bool _g2633(string text, bool flag, out string first, out string second, out string third)
	{
		return Type._g2633(text, flag, out first, out second, out third);
	}
	public override bool _g2793(string text, out string first, out string second, out string third)
	{
		// Delegates like _g2633 above, passing false for the type info's extra last parameter.
		return Type._g2793(text, out first, out second, out third, false);
	}


	public string OwnerName
	{
		get
		{
			return NewName;
		}
	}
	/// <summary>
	/// Reason and name are set as a pair here, while SetNewName and ClearNewName change only the
	/// name.
	/// </summary>
	public void SetRename(RenameReason renameReason, string newName)
	{
		RenameReason = renameReason;
		NewName = newName;
	}

	public bool ProcessQualifiedReference(ref string code, ref int position, string scopeName, bool isDeclaration, bool smartPointerOnly, List<Copyright_LorriVik_g2356> renamedReferences, bool isStaticContext)
	{
		// Only members with an owning class are handled; for anything else the method returns
		// false.
		if (ClassName.Length > 0)
		{
			// In smart-pointer mode, a type with neither an indirection nor an arrow operator has
			// nothing to convert.
			if (smartPointerOnly && Type.HasIndirectionOperator == false && Type.HasArrowOperator == false)
				return false;

			string qualifier;
			int start, end;
			if (ReferenceParser.FindReference(code, Name, position, VariableScope.Global, IsShared, ScopeKey, Copyright_LorriVik_g2791, _g2792, out qualifier, scopeName, out start, out end, isDeclaration, CodeOrigin.UserCode, false))
			{
				if (IsShared)
				{
					// Shared members may need their qualifier rewritten, which can move start, end
					// and position before the conversion runs.
					Qualifiers.FixSharedMemberQualifier(ref code, ref qualifier, Name, ScopeKey, ref start, ref end, ref position);
				}

				ConvertCall(ref code, scopeName, VariableScope.Global, smartPointerOnly, isDeclaration, qualifier, ref start, ref position, ref end, renamedReferences, isStaticContext);
				
				return true;
			}
			else if (Type.AllowsCallForm && smartPointerOnly == false)
			{
				// When no plain reference is found at this position, a call-form occurrence is
				// tried instead, but never in smart-pointer mode.
				if (ConvertFunctionReference(ref code, VariableScope.Global, scopeName, isDeclaration, ref position))
					return true;
			}
		}

		return false;
	}
	private bool ConvertFunctionReference(ref string code, VariableScope scope, string scopeName, bool isDeclaration, ref int position)
	{
		string qualifier, templateArguments;
		int start, end;
		if (ReferenceParser.FindCall(code, Name, position, scope, false, ScopeKey, Copyright_LorriVik_g2791, _g2792, out qualifier, out templateArguments, scopeName, out start, out end, new CallParseOptions(true, false, false, true, -1, -1, false, false), isDeclaration, CodeOrigin.UserCode, null, false, false))
		{
			int originalStart = start;
			
			Type.ConvertVariable(ref code, qualifier, isDeclaration, ref start, ref end, templateArguments, true, false);
			
			// ConvertVariable may edit text before the name. If start moves from 10 to 14,
			// position also advances by 4 and stays on the same token.
			position += (start - originalStart);
			
			return true;
		}
		
		return false;
	}

	public void ProcessClassLevelReferences(ref string code, string scopeName, bool isDeclaration, bool smartPointerOnly, List<Copyright_LorriVik_g2356> renamedReferences, bool isStaticContext)
	{
		// A cheap existence check skips the full scan when the name does not occur at all.
		if (TextHelper.IndexOfTokenExact(code, Name, 0, false, true) > -1)
		{
			ConvertCalls(ref code, VariableScope.ClassLevel, scopeName, isDeclaration, smartPointerOnly, renamedReferences, isStaticContext);
		}
	}
	public void ProcessOuterReferences(ref string code, string classScopeName, string globalScopeName, bool isDeclaration, bool smartPointerOnly, List<Copyright_LorriVik_g2356> renamedReferences, bool isStaticContext)
	{
		// Shared members are resolved at class level against the class scope name. Private or
		// protected instance members use global scope and the global scope name, and public
		// instance members are left untouched here.
		if (IsShared)
		{
			if (TextHelper.IndexOfTokenExact(code, Name, 0, false, true) > -1)
			{
				ConvertCalls(ref code, VariableScope.ClassLevel, classScopeName, isDeclaration, smartPointerOnly, renamedReferences, isStaticContext);
			}
		}
		else if (IsPrivate == true || IsProtected == true)
		{
			if (TextHelper.IndexOfTokenExact(code, Name, 0, false, true) > -1)
			{
				ConvertCalls(ref code, VariableScope.Global, globalScopeName, isDeclaration, smartPointerOnly, renamedReferences, isStaticContext);
			}
		}
	}
	public void ProcessLocalReferences(ref string code, bool isDeclaration, bool smartPointerOnly, List<Copyright_LorriVik_g2356> renamedReferences)
	{
		// Uses the looser IndexOfToken check, then scans at local scope with an empty scope name
		// and no static context.
		if (TextHelper.IndexOfToken(code, Name, 0, true) > -1)
		{
			ConvertCalls(ref code, VariableScope.Local, "", isDeclaration, smartPointerOnly, renamedReferences, false);
		}
	}
	private void ConvertCalls(ref string code, VariableScope scope, string scopeName, bool isDeclaration, bool smartPointerOnly, List<Copyright_LorriVik_g2356> renamedReferences, bool isStaticContext)
	{
		if (smartPointerOnly && Type.HasIndirectionOperator == false && Type.HasArrowOperator == false)
			return;

		// Starting at -1 makes the first search begin at index 0.
		int position = -1;

		while ((position = TextHelper.IndexOfTokenExact(code, Name, position + 1, false, true)) > -1)
		{
			// Cancelling returns at once, leaving any rewrites already made in code.
			if (App.CancelRequested)
				return;

			string qualifier;
			int start, end;
			if (ReferenceParser.FindReference(code, Name, position, scope, IsShared, ScopeKey, Copyright_LorriVik_g2791, _g2792, out qualifier, scopeName, out start, out end, isDeclaration, CodeOrigin.UserCode, false))
			{
				// ConvertCall moves position past its own edits, so the next search starts after
				// the converted text.
				ConvertCall(ref code, scopeName, scope, smartPointerOnly, isDeclaration, qualifier, ref start, ref position, ref end, renamedReferences, isStaticContext);
			}
		}

		// A second pass over the rewritten code handles call-form occurrences.
		if (Type.AllowsCallForm && smartPointerOnly == false)
		{
			ConvertFunctionReferences(ref code, scope, scopeName, isDeclaration);
		}
	}
	private void ConvertFunctionReferences(ref string code, VariableScope scope, string scopeName, bool isDeclaration)
	{
		int position = -1;
		
		while ((position = TextHelper.IndexOfTokenExact(code, Name, position + 1, false, true)) > -1)
		{
			if (App.CancelRequested)
				return;

			string qualifier, templateArguments;
			int start, end;
			if (ReferenceParser.FindCall(code, Name, position, scope, false, ScopeKey, Copyright_LorriVik_g2791, _g2792, out qualifier, out templateArguments, scopeName, out start, out end, new CallParseOptions(true, false, false, true, -1, -1, false, false), isDeclaration, CodeOrigin.UserCode, null, false, false))
			{
				int originalStart = start;
				
				Type.ConvertVariable(ref code, qualifier, isDeclaration, ref start, ref end, templateArguments, true, false);
				
				position += (start - originalStart);
			}
		}
	}
	private void ConvertCall(ref string code, string scopeName, VariableScope scope, bool smartPointerOnly, bool isDeclaration, string qualifier, ref int start, ref int position, ref int end, List<Copyright_LorriVik_g2356> renamedReferences, bool isStaticContext)
	{
		int originalStart = start;
		
		// Passes no template arguments and false for the call-form flag, unlike the
		// function-reference path.
		Type.ConvertVariable(ref code, qualifier, isDeclaration, ref start, ref end, "", false, smartPointerOnly);
		
		position += (start - originalStart);

		// Smart-pointer mode only rewrites the reference; it never records renames or adds
		// qualifiers.
		if (smartPointerOnly)
			return;

		// Renaming and qualification apply only if the identifier still starts at position after
		// the conversion.
		if ((position < code.Length) && TextHelper.StartsWithToken(code, position, Name, false, true, true))
		{
			string containerName = "";
			if (NewName.Length > 0)
			{
				if (IsMember && qualifier.Length == 0)
				{
					// If the registry reports that the new name or this rename needs a qualifier,
					// shared members get the class name and instance members get Me.
					if (MemberRegistry.Current.NewNameNeedsQualifier(NewName) || MemberRegistry.Current.RenamedMemberNeedsQualifier(Name, NewName))
					{
						if (IsShared)
						{
							containerName = ClassName;
						}
						else
						{
							containerName = VbKeywords.Me;
						}
						
						_g2364._g2365(Name, containerName, renamedReferences);
						renamedReferences.Add(new Copyright_LorriVik_g2356(containerName, Name, NewName, false));
					}
					else
					{
						// The rename record keeps the reference's own qualifier, which may be
						// empty.
						renamedReferences.Add(new Copyright_LorriVik_g2356(qualifier, Name, NewName, false));
					}
				}
				else
				{
					renamedReferences.Add(new Copyright_LorriVik_g2356(qualifier, Name, NewName, false));
				}
			}
			else if (IsMember && qualifier.Length == 0 && MemberRegistry.Current.NeedsQualifier(Name))
			{
				if (IsShared)
				{
					containerName = ClassName;
				}
				else
				{
					containerName = VbKeywords.Me;
				}
			}
			
			if (containerName.Length > 0)
			{
				// If position is 12 and the container is Me, "Me." is inserted and position
				// becomes 15, still at Name; the scan resumes at 16, so this occurrence is not
				// processed twice.
				code = code.Insert(position, containerName + ".");
				position += (containerName + ".").Length;
			}
		}
	}

	public void ReplaceType(List<string> fromTypes, List<string> toTypes)
	{
		// Null or unequal-length lists leave the type unchanged.
		if (fromTypes != null && toTypes != null && fromTypes.Count == toTypes.Count)
		{
			for (int index = 0; index < fromTypes.Count; index++)
			{
				string typeName = fromTypes[index];

				if (Type.TypeName == typeName)
				{
					string newTypeName, newTemplateArguments, newArraySuffix;
					// The target type text is split into base name, template arguments and array
					// suffix.
					Copyright_LorriVik_g3081.SplitType(toTypes[index], out newTypeName, out newTemplateArguments, out newArraySuffix);

					Copyright_LorriVik_g3836.NormalizeTypeParts(ref newTemplateArguments, ref newArraySuffix);
					
					// The rebuilt type clears the pointer, reference and const flags, starts a
					// fresh template context and takes its category from the registry.
					Type = new CPlusToVBConverter.VariableTypeInfo(newTypeName, newTemplateArguments, newArraySuffix, false, false, MemberRegistry.Current.GetTypeCategory(newTypeName), false, new TemplateContext(), false);
					
					// Only the first matching entry is applied.
					return;
				}
			}
		}
	}
}

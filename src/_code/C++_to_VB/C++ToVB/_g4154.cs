using System;
using System.Collections.Generic;

internal class CPlusCodeBlock : CodeBlock
{
	public CPlusToVBConverter.TypeContext TypeContext {get; private set;}

	public ModuleInfo OwnerModule {get; private set;}

	public string MemberOwnerName {get; private set;} = null;


	public CPlusCodeBlock(string sourceCode, bool isHeaderFile, string filePath, string qualifierPrefix, bool isUnsafe, bool treatAsGlobal, string typeName, bool preserveComments, bool isTemplate, bool isAbstract, TypeKind typeKind, ModuleInfo ownerModule, int startLine, string baseTypes, bool isStruct, string typeNamespace, bool isGenerated, ConversionOptions options, bool isNested, string ownerName, bool isPartial) : base(sourceCode, isHeaderFile, isGenerated, preserveComments, isUnsafe, filePath, startLine)
	{
		TreatAsGlobal = treatAsGlobal;
		QualifierPrefix = qualifierPrefix;
		
		SetOwner(ownerModule, ownerName);
		
		TypeContext = new CPlusToVBConverter.TypeContext(typeName, typeNamespace, baseTypes, isTemplate, isAbstract, typeKind, isStruct, options, isNested);
	}

	public CPlusCodeBlock ParentBlock
	{
		get
		{
			return (CPlusCodeBlock)base.ParentBlock;
		}
	}

	public void ClearMemberOwnerName()
	{
		MemberOwnerName = "";
	}
	public void SetMemberOwnerName(string ownerName)
	{
		MemberOwnerName = ownerName;
	}

	public override bool TryGetTypeMapping(string typeName, bool isPointer, out string convertedType, out string prefix, out string suffix)
	{
		return TypeContext.TryGetTypeMapping(typeName, isPointer, out convertedType, out prefix, out suffix);
	}
	public override bool TryGetMemberMapping(string memberName, out string convertedName, out string prefix, out string suffix)
	{
		return TypeContext.TryGetMemberMapping(memberName, out convertedName, out prefix, out suffix, false);
	}


	public string OwnerName
	{
		get
		{
			return MemberOwnerName;
		}
	}
	public void SetOwner(ModuleInfo ownerModule, string ownerName)
	{
		OwnerModule = ownerModule;
		MemberOwnerName = ownerName;
	}

	public bool ConvertGlobalStaticDeclaration(ref string code, ref int position, string qualifier, bool isUnsafe, bool declarationOnly, List<StaticMemberReference> references, bool isShared)
	{
		if (EnclosingClassName.Length > 0)
		{
			if (declarationOnly && TypeContext.AllowsStaticFields == false && TypeContext.AllowsStaticMethods == false)
				return false;

			string declaredType;
			int declarationStart, declarationEnd;
			if (DeclarationParser.TryParseStaticDeclaration(code, StrippedCode, position, DeclarationScope.Global, IsInsideClass, QualifierPrefix, Macros, Typedefs, out declaredType, qualifier, out declarationStart, out declarationEnd, isUnsafe, CodeOrigin.UserCode, false))
			{
				if (IsInsideClass)
				{
					QualifiedNameHelper.AdjustDeclaration(ref code, ref declaredType, StrippedCode, QualifierPrefix, ref declarationStart, ref declarationEnd, ref position);
				}

				ConvertStaticDeclaration(ref code, qualifier, DeclarationScope.Global, declarationOnly, isUnsafe, declaredType, ref declarationStart, ref position, ref declarationEnd, references, isShared);
				
				return true;
			}
			else if (TypeContext.HandlesStaticArrays && declarationOnly == false)
			{
				if (ConvertStaticArrayDeclaration(ref code, DeclarationScope.Global, qualifier, isUnsafe, ref position))
					return true;
			}
		}

		return false;
	}
	private bool ConvertStaticArrayDeclaration(ref string code, DeclarationScope scope, string qualifier, bool isUnsafe, ref int position)
	{
		string declaredType, initializer;
		int declarationStart, declarationEnd;
		if (DeclarationParser.TryParseDeclaration(code, StrippedCode, position, scope, false, QualifierPrefix, Macros, Typedefs, out declaredType, out initializer, qualifier, out declarationStart, out declarationEnd, new DeclarationParseOptions(true, false, false, true, -1, -1, false, false), isUnsafe, CodeOrigin.UserCode, null, false, false))
		{
			int originalStart = declarationStart;
			
			TypeContext.ConvertDeclaration(ref code, declaredType, isUnsafe, ref declarationStart, ref declarationEnd, initializer, true, false);
			
			position += (declarationStart - originalStart);
			
			return true;
		}
		
		return false;
	}

	public void ConvertClassLevelStatics(ref string code, string qualifier, bool isUnsafe, bool declarationOnly, List<StaticMemberReference> references, bool isShared)
	{
		if (KeywordFinder.FindStaticKeyword(code, StrippedCode, 0, false, true) > -1)
		{
			ConvertStatics(ref code, DeclarationScope.ClassLevel, qualifier, isUnsafe, declarationOnly, references, isShared);
		}
	}
	public void ConvertMemberStatics(ref string code, string classQualifier, string globalQualifier, bool isUnsafe, bool declarationOnly, List<StaticMemberReference> references, bool isShared)
	{
		if (IsInsideClass)
		{
			if (KeywordFinder.FindStaticKeyword(code, StrippedCode, 0, false, true) > -1)
			{
				ConvertStatics(ref code, DeclarationScope.ClassLevel, classQualifier, isUnsafe, declarationOnly, references, isShared);
			}
		}
		else if (IsGlobalScope == true || TreatAsGlobal == true)
		{
			if (KeywordFinder.FindStaticKeyword(code, StrippedCode, 0, false, true) > -1)
			{
				ConvertStatics(ref code, DeclarationScope.Global, globalQualifier, isUnsafe, declarationOnly, references, isShared);
			}
		}
	}
	public void ConvertLocalStatics(ref string code, bool isUnsafe, bool declarationOnly, List<StaticMemberReference> references)
	{
		if (KeywordFinder.FindLeadingStaticKeyword(code, StrippedCode, 0, true) > -1)
		{
			ConvertStatics(ref code, DeclarationScope.Local, "", isUnsafe, declarationOnly, references, false);
		}
	}
	private void ConvertStatics(ref string code, DeclarationScope scope, string qualifier, bool isUnsafe, bool declarationOnly, List<StaticMemberReference> references, bool isShared)
	{
		if (declarationOnly && TypeContext.AllowsStaticFields == false && TypeContext.AllowsStaticMethods == false)
			return;

		int position = -1;

		while ((position = KeywordFinder.FindStaticKeyword(code, StrippedCode, position + 1, false, true)) > -1)
		{
			if (App.CancelRequested)
				return;

			string declaredType;
			int declarationStart, declarationEnd;
			if (DeclarationParser.TryParseStaticDeclaration(code, StrippedCode, position, scope, IsInsideClass, QualifierPrefix, Macros, Typedefs, out declaredType, qualifier, out declarationStart, out declarationEnd, isUnsafe, CodeOrigin.UserCode, false))
			{
				ConvertStaticDeclaration(ref code, qualifier, scope, declarationOnly, isUnsafe, declaredType, ref declarationStart, ref position, ref declarationEnd, references, isShared);
			}
		}

		if (TypeContext.HandlesStaticArrays && declarationOnly == false)
		{
			ConvertStaticArrayDeclarations(ref code, scope, qualifier, isUnsafe);
		}
	}
	private void ConvertStaticArrayDeclarations(ref string code, DeclarationScope scope, string qualifier, bool isUnsafe)
	{
		int position = -1;
		
		while ((position = KeywordFinder.FindStaticKeyword(code, StrippedCode, position + 1, false, true)) > -1)
		{
			if (App.CancelRequested)
				return;

			string declaredType, initializer;
			int declarationStart, declarationEnd;
			if (DeclarationParser.TryParseDeclaration(code, StrippedCode, position, scope, false, QualifierPrefix, Macros, Typedefs, out declaredType, out initializer, qualifier, out declarationStart, out declarationEnd, new DeclarationParseOptions(true, false, false, true, -1, -1, false, false), isUnsafe, CodeOrigin.UserCode, null, false, false))
			{
				int originalStart = declarationStart;
				
				TypeContext.ConvertDeclaration(ref code, declaredType, isUnsafe, ref declarationStart, ref declarationEnd, initializer, true, false);
				
				position += (declarationStart - originalStart);
			}
		}
	}
	private void ConvertStaticDeclaration(ref string code, string qualifier, DeclarationScope scope, bool declarationOnly, bool isUnsafe, string declaredType, ref int declarationStart, ref int position, ref int declarationEnd, List<StaticMemberReference> references, bool isShared)
	{
		int originalStart = declarationStart;
		
		TypeContext.ConvertDeclaration(ref code, declaredType, isUnsafe, ref declarationStart, ref declarationEnd, "", false, declarationOnly);
		
		position += (declarationStart - originalStart);

		if (declarationOnly)
			return;

		if ((position < code.Length) && KeywordFinder.IsIdentifierAt(code, position, StrippedCode, false, true, true))
		{
			string containerName = "";
			if (MemberOwnerName.Length > 0)
			{
				if (QualifyStaticReferences && declaredType.Length == 0)
				{
					if (ConverterState.Instance.IsSharedName(MemberOwnerName) || ConverterState.Instance.IsSharedMember(StrippedCode, MemberOwnerName))
					{
						if (IsInsideClass)
						{
							containerName = EnclosingClassName;
						}
						else
						{
							containerName = ModuleNames.DefaultModuleName;
						}
						
						StaticMemberReferences.RemoveExisting(StrippedCode, containerName, references);
						references.Add(new StaticMemberReference(containerName, StrippedCode, MemberOwnerName, false));
					}
					else
					{
						references.Add(new StaticMemberReference(declaredType, StrippedCode, MemberOwnerName, false));
					}
				}
				else
				{
					references.Add(new StaticMemberReference(declaredType, StrippedCode, MemberOwnerName, false));
				}
			}
			else if (QualifyStaticReferences && declaredType.Length == 0 && ConverterState.Instance.IsSharedDeclaration(StrippedCode))
			{
				if (IsInsideClass)
				{
					containerName = EnclosingClassName;
				}
				else
				{
					containerName = ModuleNames.DefaultModuleName;
				}
			}
			
			if (containerName.Length > 0)
			{
				code = code.Insert(position, containerName + ".");
				position += (containerName + ".").Length;
			}
		}
	}

	public void ApplyTypeOverrides(List<string> typeNames, List<string> typeOverrides)
	{
		if (typeNames != null && typeOverrides != null && typeNames.Count == typeOverrides.Count)
		{
			for (int index = 0; index < typeNames.Count; index++)
			{
				string typeName = typeNames[index];

				if (TypeContext.Name == typeName)
				{
					string overrideName, overrideNamespace, overrideBaseTypes;
					DeclarationSplitter.Split(typeOverrides[index], out overrideName, out overrideNamespace, out overrideBaseTypes);

					TypeNameHelper.Normalize(ref overrideNamespace, ref overrideBaseTypes);
					
					TypeContext = new CPlusToVBConverter.TypeContext(overrideName, overrideNamespace, overrideBaseTypes, false, false, ConverterState.Instance.GetTypeKind(overrideName), false, new ConversionOptions(), false);
					
					return;
				}
			}
		}
	}
}

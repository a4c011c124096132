/*
 * Rewrites the variable's references in a line of source text, carrying its type details, rename
 * target and sharing and visibility flags into each edit. The public Process methods pick a scope
 * and screen the line before handing off. ReplaceOccurrences then walks each exact token match of
 * Name, and ApplyReplacement converts it through Type, swaps in NewName and adds a class or Me
 * qualifier. ConvertFunctionReference(s) handle the call form when Type allows it. Every pass
 * edits the line in place and keeps a position index in step with text inserted before it, so
 * later searches resume after what was already rewritten.
 */
using System;
using System.Collections.Generic;

class VariableData : VariableDefinition
{
    /// <summary>
    /// Built by the constructor and swapped out whole by ReplaceType; every conversion and both
    /// overridden parse methods go through it.
    /// </summary>
    public VariableTypeInfo Type { get; private set; }

    public RenameReason RenameReason { get; private set; }

    public string NewName { get; private set; }

    public VariableData(string name, bool isMember, string className, string scopeKey, bool isPrivate,
              bool isProtected, string typeName, bool isShared, bool isPointer, bool isReference,
              TypeCategory category, RenameReason renameReason, int level, string arraySuffix, bool isTupleVariable,
              string templateArguments, bool isConst,
              TemplateContext context, bool resolveGenericArguments, string newName)
              : base(name, isMember, isConst,
                     isShared, isPrivate, isProtected, className, scopeKey, level)
    {
        // The rename is set before Type is built; nothing in the constructor reads it, so the
        // order does not matter here.
        SetRename(renameReason, newName);

        Type = new VariableTypeInfo(typeName,
                            templateArguments, arraySuffix, isPointer, isReference, category, isTupleVariable, context, resolveGenericArguments);
    }

    /// <summary>
    /// Hides the base Clone; the cast only works if the base Clone yields a VariableData.
    /// </summary>
    public new VariableData Clone
    {
        get
        {
            return (VariableData)base.Clone;
        }
    }

    public override bool _g2647(string text, bool flag, out string first, out string second, out string third)
    {
        return Type._g2647(text, flag, out first, out second, out third);
    }

    public override bool _g2800(string text, out string first, out string second, out string third)
    {
        return Type._g2800(text, out first, out second, out third, false);
    }

    public void SetRename(RenameReason renameReason, string newName)
    {
        RenameReason = renameReason;
        NewName = newName;
    }

    /// <summary>
    /// Handles just the one occurrence at position, and only for variables bound to a class (empty
    /// ClassName means false). It returns true when a scoped reference or a call form was
    /// converted, which tells the caller the line and position have changed.
    /// </summary>
    public bool ProcessQualifiedReference(ref string line, ref int position, string callerName, bool isDeclaration, bool smartPointerOnly, bool isStaticContext)
    {
        if (ClassName.Length > 0)
        {
            // In smart-pointer-only mode a type with neither indirection nor arrow operator has
            // nothing to rewrite, so nothing is done.
            if (smartPointerOnly && !Type.HasIndirectionOperator
                   && !Type.HasArrowOperator)
            {
                return false;
            }

            string qualifier;
            int start, end;
            if (ReferenceParser.IsReferenceInScope(line,
                    Name, position, VariableScope.Global,
                    IsShared, ScopeKey, _g2799, _g2797, out qualifier, callerName, out start, out end,
                    isDeclaration, CodeOrigin.UserCode, false))
            {
                // Shared members get their qualifier corrected first, so the span and position
                // handed to ApplyReplacement already allow for that edit.
                if (IsShared)
                {
                    Qualifiers.FixSharedMemberQualifier(ref line, ref qualifier, Name, ScopeKey, ref start, ref end,
                          ref position);
                }

                ApplyReplacement(ref line, callerName, VariableScope.Global, smartPointerOnly, isDeclaration, qualifier, ref start,
                                  ref position, ref end, isStaticContext);
                return true;
            }
            else if (Type.AllowsCallForm && !smartPointerOnly && ConvertFunctionReference(ref line,
                                                VariableScope.Global, callerName, isDeclaration, ref position))
            {
                return true;
            }
        }

        return false;
    }

    bool ConvertFunctionReference(ref string line, VariableScope scope,
         string callerName, bool isDeclaration, ref int position)
    {
        string qualifier, templateArguments;
        int start, end;
        if (ReferenceParser.IsCallInScope(line, Name,
                    position, scope, false, ScopeKey, _g2799, _g2797,
                    out qualifier, out templateArguments, callerName, out start, out end,
                    new CallParseOptions(true, false, false, true, -1, -1, false, false), isDeclaration,
                    CodeOrigin.UserCode, null, false, false))
        {
            int originalStart = start;
            Type.ConvertVariable(ref line, qualifier, isDeclaration, ref start, ref end, templateArguments,
                true, false);

            // Whatever shift ConvertVariable gave start is applied to position as well. If text
            // inserted before the name moves start from 10 to 13, position also moves by 3 and
            // stays on the name.
            position += start - originalStart;
            return true;
        }

        return false;
    }

    public void ProcessClassLevelReferences(ref string line, string callerName, bool isDeclaration, bool smartPointerOnly, bool isStaticContext)
    {
        // A quick exact-token check skips the full scan when the name is not in the line at all.
        if (TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
        {
            ReplaceOccurrences(ref line, VariableScope.ClassLevel, callerName, isDeclaration, smartPointerOnly, isStaticContext);
        }
    }

    public void ProcessOuterReferences(ref string line, string className,
         string callerName, bool isDeclaration, bool smartPointerOnly, bool isStaticContext)
    {
        // Shared members are matched at class level, and className is passed where the other paths
        // pass callerName. Private or protected non-shared members are matched at global scope.
        // Any other member is left as it is.
        if (IsShared)
        {
            if (TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
            {
                ReplaceOccurrences(ref line, VariableScope.ClassLevel, className, isDeclaration, smartPointerOnly, isStaticContext);
            }
        }
        else if (IsPrivate || IsProtected)
        {
            if (TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
            {
                ReplaceOccurrences(ref line, VariableScope.Global, callerName, isDeclaration, smartPointerOnly, isStaticContext);
            }
        }
    }

    public void ProcessLocalReferences(ref string line, bool isDeclaration, bool smartPointerOnly)
    {
        // Local scope uses the plain IndexOfToken check, not the exact variant the other paths
        // use, and it passes no caller name or static context.
        if (TextHelper.IndexOfToken(line, Name, 0, true) > -1)
        {
            ReplaceOccurrences(ref line, VariableScope.Local, "", isDeclaration, smartPointerOnly, false);
        }
    }

    void ReplaceOccurrences(ref string line, VariableScope scope, string callerName,
         bool isDeclaration, bool smartPointerOnly, bool isStaticContext)
    {
        if (smartPointerOnly && !Type.HasIndirectionOperator
               && !Type.HasArrowOperator)
        {
            return;
        }

        // Starting at -1 makes the first search begin at index 0, and each later search starts one
        // past the last match. Since ApplyReplacement leaves position past any inserted prefix,
        // that text is not scanned again.
        int position = -1;
        while ((position = TextHelper.IndexOfTokenExact(line, Name, position + 1, false, true)) > -1)
        {
            // Cancellation returns at once and keeps the edits already made, so the line can be
            // left part-converted.
            if (App.CancelRequested) return;

            string qualifier;
            int start, end;
            if (ReferenceParser.IsReferenceInScope(line,
                        Name, position, scope, IsShared,
                        ScopeKey, _g2799, _g2797, out qualifier, callerName, out start, out end,
                        isDeclaration, CodeOrigin.UserCode, false))
            {
                ApplyReplacement(ref line, callerName, scope, smartPointerOnly, isDeclaration,
                                          qualifier, ref start, ref position, ref end, isStaticContext);
            }
        }

        // Call forms are converted in a second pass over the whole line, after the plain
        // references.
        if (Type.AllowsCallForm && !smartPointerOnly)
        {
            ConvertFunctionReferences(ref line, scope, callerName, isDeclaration);
        }
    }

    void ConvertFunctionReferences(ref string line, VariableScope scope, string callerName, bool isDeclaration)
    {
        int position = -1;
        while ((position = TextHelper.IndexOfTokenExact(line, Name, position + 1, false, true)) > -1)
        {
            if (App.CancelRequested) return;

            string qualifier, templateArguments;
            int start, end;
            if (ReferenceParser.IsCallInScope(line, Name, position,
                        scope, false, ScopeKey, _g2799, _g2797,
                        out qualifier, out templateArguments, callerName, out start, out end,
                        new CallParseOptions(true, false, false, true, -1, -1, false, false), isDeclaration,
                        CodeOrigin.UserCode, null, false, false))
            {
                int originalStart = start;
                Type.ConvertVariable(ref line, qualifier, isDeclaration, ref start, ref end,
                    templateArguments, true, false);

                position += start - originalStart;
            }
        }
    }

    /// <summary>
    /// Converts the span through Type, then renames or qualifies the bare name if it still sits at
    /// position. start, end and position are passed by reference so the caller's loop sees the
    /// shifted indices.
    /// </summary>
    void ApplyReplacement(ref string line, string callerName,
         VariableScope scope, bool smartPointerOnly, bool isDeclaration, string qualifier, ref int start,
         ref int position, ref int end, bool isStaticContext)
    {
        int originalStart = start;
        Type.ConvertVariable(ref line, qualifier, isDeclaration, ref start,
            ref end, "", false, smartPointerOnly);

        // This keeps position on the name after ConvertVariable may have added text ahead of it.
        position += start - originalStart;

        // In smart-pointer-only mode no rename or qualifier is applied.
        if (smartPointerOnly)
        {
            return;
        }
        else if (position < line.Length)
        {
            // The name must still begin at position after conversion; otherwise no rename or
            // qualifier is added.
            if (TextHelper.StartsWithToken(line, position, Name, false, true, true))
            {
                string prefix = "";
                if (NewName.Length > 0)
                {
                    // A qualifier is only added to an unqualified member reference, and only when
                    // the registry says the new or renamed name would be ambiguous without one.
                    if (IsMember && qualifier.Length == 0)
                    {
                        if (MemberRegistry.Instance.NewNameNeedsQualifier(NewName) || MemberRegistry.Instance.RenamedMemberNeedsQualifier(Name, NewName))
                        {
                            if (IsShared)
                            {
                                prefix = ClassName;
                            }
                            else
                            {
                                prefix = VbKeywords.Me;
                            }
                        }
                    }

                    // Replaces exactly Name.Length characters at position; position stays at the
                    // start of NewName.
                    line = StringHelper.Splice(line, position, Name.Length, NewName);
                }
                else if (IsMember && qualifier.Length == 0 && MemberRegistry.Instance.NeedsQualifier(Name))
                {
                    if (IsShared)
                    {
                        prefix = ClassName;
                    }
                    else
                    {
                        prefix = VbKeywords.Me;
                    }
                }

                if (prefix.Length > 0)
                {
                    // Shared members take the class name as prefix, instance members take Me. With
                    // the prefix Me, ".Me" gives 3 characters, so position moves by 3 and still
                    // points at the name.
                    line = line.Insert(position, prefix + ".");
                    position += (prefix + ".").Length;
                }
            }
        }
    }

    public void ReplaceType(List<string> fromTypes, List<string> toTypes)
    {
        // Both lists must be non-null and the same length, as they pair up by index. The first
        // matching entry wins, and later duplicates are ignored.
        if (fromTypes != null && toTypes != null && fromTypes.Count == toTypes.Count)
        {
            for (int index = 0; index < fromTypes.Count; index++)
            {
                if (Type.TypeName == fromTypes[index])
                {
                    string typeName, templateArguments, arraySuffix;
                    DeclarationText.SplitType(toTypes[index], out typeName, out templateArguments, out arraySuffix);

                    DeclarationText.NormalizeTypeParts(ref templateArguments, ref arraySuffix);

                    // The new type is built from the replacement text only: the pointer, reference
                    // and tuple flags are reset, the template context is new, and the category
                    // comes from the registry. Rename data and scope are kept.
                    Type = new VariableTypeInfo(typeName, templateArguments, arraySuffix,
                                    false, false, MemberRegistry.Instance.GetTypeCategory(typeName), false, new TemplateContext(), false);

                    return;
                }
            }
        }
    }
}

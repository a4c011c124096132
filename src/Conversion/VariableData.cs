/*
 * Rewrites each use of one field, local or parameter inside a line of source text. Uses are found
 * by token search and checked against this variable's scope. The fixes its type needs are applied
 * through DefinitionType.ApplyFixes, and then the use is renamed or given a "Me" or class-name
 * qualifier. The public Process methods feed ConvertCalls, which walks every match, or
 * ProcessQualifiedReference, which handles the one use at a caller's position. Line and position
 * travel by ref so each edit keeps the caller's index on the name. Every pass reads the Type and
 * NewName set by the constructor, SetRename or ReplaceType.
 */
using System;
using System.Collections.Generic;

    /// <summary>
    /// A field, local or parameter, which converts the uses of its name: its new name, a qualifier where VB needs one, and the fixes its type needs.
    /// </summary>
    internal sealed class VariableData : VariableDefinition
    {
        /// <summary>
        /// Built in the constructor and replaced only by ReplaceType; read by every conversion
        /// pass.
        /// </summary>
        public DefinitionType Type { get; private set; }
        public RenameReason RenameReason { get; private set; }
        /// <summary>
        /// An empty string means the name is kept; QualifyReference splices in a new name only when
        /// this has length.
        /// </summary>
        public string NewName { get; private set; }

        /// <summary>
        /// Only the naming, scope and modifier arguments go to the base; the type-related ones
        /// build Type.
        /// </summary>
        public VariableData(string name, bool isMember, string className, string scopeKey, bool isPrivate, bool isProtected, string typeName, bool isShared, bool isPointer, bool isReference, TypeCategory category, RenameReason renameReason, int level, string arraySuffix, bool isConstType, string templateArguments, bool isConst, TemplateContext context, bool resolveGenericArguments, string newName)
            : base(name, isMember, isConst, isShared, isPrivate, isProtected, className, scopeKey, level)
        {
            SetRename(renameReason, newName);
            Type = new DefinitionType(typeName, templateArguments, arraySuffix, isPointer, isReference, category, isConstType, context, resolveGenericArguments);
        }

        /// <summary>
        /// Casts the base copy, so an InvalidCastException is thrown if that copy is not a
        /// VariableData at run time.
        /// </summary>
        public new VariableData Clone { get { return (VariableData)base.Clone; } }

        public void SetRename(RenameReason renameReason, string newName)
        {
            RenameReason = renameReason;
            NewName = newName;
        }

        /// <summary>
        /// Handles the single use at the caller's position for a variable that has a class name. It
        /// returns true when that use was converted, or when it was matched as a call form instead.
        /// </summary>
        public bool ProcessQualifiedReference(ref string line, ref int position, string callerName, bool isDeclaration, bool smartPointerOnly, bool isStaticContext)
        {
            if (ClassName.Length > 0)
            {
                // In smart-pointer-only mode, a type without an indirection or arrow operator has
                // nothing to fix.
                if (smartPointerOnly && !Type.HasIndirectionOperator && !Type.HasArrowOperator)
                    return false;

                string qualifier;
                int start, end;
                if (ReferenceParser.FindReference(line, Name, position, out qualifier, out start, out end) && ReferenceParser.IsReferenceInScope(line, Name, position, VariableScope.Global, IsShared, ScopeKey, OwnerTypeName, ClassName, qualifier, callerName, isDeclaration, CodeOrigin.UserCode, false))
                {
                    // For shared members the qualifier is rewritten first, and this may move end
                    // and position before the conversion runs.
                    if (IsShared)
                        Qualifiers.FixSharedMemberQualifier(ref line, ref qualifier, Name, ScopeKey, ref end, ref position);

                    ConvertCall(ref line, callerName, VariableScope.Global, smartPointerOnly, isDeclaration, qualifier, ref start, ref position, ref end, isStaticContext);
                    return true;
                }
                else if (Type.AllowsCallForm && !smartPointerOnly && ConvertFunctionReference(ref line, VariableScope.Global, callerName, isDeclaration, ref position))
                    return true;
            }

            // Also reached when ClassName is empty, so such variables are never handled here.
            return false;
        }

        /// <summary>
        /// Converts one call-form use (name followed by arguments) at the position. Unlike
        /// ConvertFunctionReferences, it neither renames nor qualifies the use.
        /// </summary>
        private bool ConvertFunctionReference(ref string line, VariableScope scope, string callerName, bool isDeclaration, ref int position)
        {
            CallParseOptions options = new CallParseOptions(true, false, false, true);
            string qualifier;
            int start, end;
            string templateArguments;
            if (ReferenceParser.FindCall(line, Name, position, options, out qualifier, out start, out end, out templateArguments) && ReferenceParser.IsCallInScope(line, Name, position, scope, false, ScopeKey, OwnerTypeName, ClassName, qualifier, callerName, options, isDeclaration, CodeOrigin.UserCode, null, false, false, false, false))
            {
                int originalStart = start;
                DefinitionType.ApplyFixes(Type, ref line, isDeclaration, ref start, ref end, true, false);
                // Shifts position by however far the fixes moved the start: if start goes from 10
                // to 14, position grows by 4 and stays on the name.
                position += (start - originalStart);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The exact-token check is a cheap filter, so the full scan runs only on lines that
        /// contain the name at all.
        /// </summary>
        public void ProcessClassLevelReferences(ref string line, string callerName, bool isDeclaration, bool smartPointerOnly, bool isStaticContext)
        {
            // support for lambda behavior within the class:
            if (TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
                ConvertCalls(ref line, VariableScope.ClassLevel, callerName, isDeclaration, smartPointerOnly, isStaticContext);
        }

        /// <summary>
        /// A shared variable is scanned at class level, with className passed as the caller. A
        /// private or protected one is scanned in global scope with callerName. A public non-shared
        /// variable is left untouched.
        /// </summary>
        public void ProcessOuterReferences(ref string line, string className, string callerName, bool isDeclaration, bool smartPointerOnly, bool isStaticContext)
        {
            if (IsShared) // constructor
            {
                // support for lambda behavior within the class:
                if (TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
                    ConvertCalls(ref line, VariableScope.ClassLevel, className, isDeclaration, smartPointerOnly, isStaticContext);
            }
            else if (IsPrivate || IsProtected) // instance initializer
            {
                // support for lambda behavior within the class:
                if (TextHelper.IndexOfTokenExact(line, Name, 0, false, true) > -1)
                    ConvertCalls(ref line, VariableScope.Global, callerName, isDeclaration, smartPointerOnly, isStaticContext);
            }
        }

        /// <summary>
        /// Uses the looser IndexOfToken with no caller and no static context, because locals need
        /// no scope lookup by owner.
        /// </summary>
        public void ProcessLocalReferences(ref string line, bool isDeclaration, bool smartPointerOnly)
        {
            if (TextHelper.IndexOfToken(line, Name, 0, true) > -1)
                ConvertCalls(ref line, VariableScope.Local, "", isDeclaration, smartPointerOnly, false);
        }

        /// <summary>
        /// Rewrites every use on the line in two passes: first plain references, then call forms
        /// when the type allows them.
        /// </summary>
        private void ConvertCalls(ref string line, VariableScope scope, string callerName, bool isDeclaration, bool smartPointerOnly, bool isStaticContext)
        {
            if (smartPointerOnly && !Type.HasIndirectionOperator && !Type.HasArrowOperator)
                return;

            // Starting at -1 makes the first search begin at index 0. Each later search starts one
            // past the last match, which the edits have already moved.
            int position = -1;
            if (scope == VariableScope.Local)
            {
                while ((position = TextHelper.IndexOfToken(line, Name, position + 1, true)) > -1)
                {
                    // Checked on every match so that a cancel stops long lines part-way; edits
                    // already made stay in the line.
                    if (App.CancelRequested)
                        return;

                    // A local use carries no qualifier, so its span is exactly the name.
                    int start = position, end = position + Name.Length;
                    if (ReferenceParser.IsLocalReference(line, Name, position, isDeclaration, false))
                        ConvertCall(ref line, callerName, scope, smartPointerOnly, isDeclaration, "", ref start, ref position, ref end, isStaticContext);
                }
            }
            else
            {
                while ((position = TextHelper.IndexOfTokenExact(line, Name, position + 1, false, true)) > -1)
                {
                    if (App.CancelRequested)
                        return;

                    string qualifier;
                    int start, end;
                    // The extra argument is true when the type does not allow the call form.
                    if (ReferenceParser.FindReference(line, Name, position, out qualifier, out start, out end, !Type.AllowsCallForm) && ReferenceParser.IsReferenceInScope(line, Name, position, scope, IsShared, ScopeKey, OwnerTypeName, ClassName, qualifier, callerName, isDeclaration, CodeOrigin.UserCode, false))
                        ConvertCall(ref line, callerName, scope, smartPointerOnly, isDeclaration, qualifier, ref start, ref position, ref end, isStaticContext);
                }
            }

            // Skipped in smart-pointer-only mode, which handles only indirection and arrow fixes.
            if (Type.AllowsCallForm && !smartPointerOnly)
                ConvertFunctionReferences(ref line, scope, callerName, isDeclaration);
        }

        private void ConvertFunctionReferences(ref string line, VariableScope scope, string callerName, bool isDeclaration)
        {
            int position = -1;
            while ((position = TextHelper.IndexOfTokenExact(line, Name, position + 1, false, true)) > -1)
            {
                if (App.CancelRequested)
                    return;

                // The options object is rebuilt on each match with the same four flags as in
                // ConvertFunctionReference.
                CallParseOptions options = new CallParseOptions(true, false, false, true);
                string qualifier;
                int start, end;
                string templateArguments;
                if (ReferenceParser.FindCall(line, Name, position, options, out qualifier, out start, out end, out templateArguments) && ReferenceParser.IsCallInScope(line, Name, position, scope, false, ScopeKey, OwnerTypeName, ClassName, qualifier, callerName, options, isDeclaration, CodeOrigin.UserCode, null, false, false, false, false))
                {
                    int originalStart = start;
                    DefinitionType.ApplyFixes(Type, ref line, isDeclaration, ref start, ref end, true, false);
                    position += (start - originalStart);
                    // Call forms are renamed and qualified as if never in a static context.
                    QualifyReference(ref line, callerName, scope, qualifier, ref position, false);
                }
            }
        }

        /// <summary>
        /// Applies the type fixes to the use spanning start to end, then renames or qualifies it
        /// unless in smart-pointer-only mode.
        /// </summary>
        private void ConvertCall(ref string line, string callerName, VariableScope scope, bool smartPointerOnly, bool isDeclaration, string qualifier, ref int start, ref int position, ref int end, bool isStaticContext)
        {
            DefinitionType type = Type; // the type with the template arguments of the object the name is used through, where they resolve
            string typeName = Type.TypeName;
            string templateArguments = Type.TemplateArguments, arraySuffix = Type.ArraySuffix;
            // When the qualifier's template arguments resolve this type's parameters, a fresh type
            // is built from the resolved parts. That type has no pointer, reference or const
            // flags. Otherwise the declared Type is used as is.
            if (TemplateResolver.Resolve("", Type.TemplateParameters, qualifier, ref typeName, ref templateArguments, ref arraySuffix, false))
            {
                DeclarationText.NormalizeTypeParts(ref templateArguments, ref arraySuffix);
                TypeCategory category = MemberRegistry.Instance.GetTypeCategory(typeName);
                type = new DefinitionType(typeName, templateArguments, arraySuffix, false, false, category, false, new TemplateContext(), false);
            }

            int originalStart = start;
            DefinitionType.ApplyFixes(type, ref line, isDeclaration, ref start, ref end, false, smartPointerOnly);
            // Moves position by the same shift as start, so the later qualifier check still finds
            // the name.
            position += (start - originalStart);

            if (!smartPointerOnly)
                QualifyReference(ref line, callerName, scope, qualifier, ref position, isStaticContext);
        }

        /// <summary>
        /// Gives the use of the name at the position its new name, and the qualifier that VB needs where the use has none.
        /// </summary>
        private void QualifyReference(ref string line, string callerName, VariableScope scope, string qualifier, ref int position, bool isStaticContext)
        {
            string newQualifier;
            // An unqualified class-level use may get a qualifier inserted here. The returned
            // qualifier then stops the "Me" or class-name prepend below.
            if (qualifier.Length == 0 && scope == VariableScope.ClassLevel && position < line.Length && TextHelper.StartsWithToken(line, position, Name, false, true, true) && Qualifiers.QualifyClassLevelReference(ref line, Name, qualifier, ref position, IsShared, isStaticContext, callerName, out newQualifier))
                qualifier = newQualifier;

            // Runs only if the name still begins at position after the fixes and insertions.
            if (position < line.Length && TextHelper.StartsWithToken(line, position, Name, false, true, true)) // it was called
            {
                string prepend = "";
                if (NewName.Length > 0)
                {
                    if (IsMember && qualifier.Length == 0)
                    {
                        if (MemberRegistry.Instance.NewNameNeedsQualifier(NewName) || MemberRegistry.Instance.RenamedMemberNeedsQualifier(Name, NewName)) // Classname c = [](int x){return foo(x);};
                            prepend = (IsShared ? ClassName : "Me");
                    }
                    // Replaces exactly Name.Length characters, so "foo(x)" with NewName "bar"
                    // becomes "bar(x)". Position is not moved and still points at the renamed use.
                    line = StringHelper.Splice(line, position, Name.Length, NewName);
                }
                else if (IsMember && qualifier.Length == 0 && MemberRegistry.Instance.NeedsQualifier(Name)) // e.g. auto c = [](int x){return foo(x);}
                    prepend = (IsShared ? ClassName : "Me");

                // For prepend "Me", "Me." is inserted and position grows by 3, so it points at the
                // name again.
                if (prepend.Length > 0)
                {
                    line = line.Insert(position, prepend + ".");
                    position += (prepend + ".").Length;
                }
            }
        }

        /// <summary>
        /// Swaps Type for the value paired with its current type name. The two lists are parallel,
        /// so null or unequal lengths change nothing. The first matching name wins, and the new
        /// type has no pointer, reference or const flags.
        /// </summary>
        public void ReplaceType(List<string> prevNames, List<string> prevValues)
        {
            if (prevNames == null || prevValues == null || prevNames.Count != prevValues.Count)
                return;

            for (int i = 0; i < prevNames.Count; i++)
            {
                if (Type.TypeName == prevNames[i])
                {
                    string typeName, templateArguments, arraySuffix;
                    DeclarationText.SplitType(prevValues[i], out typeName, out templateArguments, out arraySuffix);
                    DeclarationText.NormalizeTypeParts(ref templateArguments, ref arraySuffix);
                    Type = new DefinitionType(typeName, templateArguments, arraySuffix, false, false, MemberRegistry.Instance.GetTypeCategory(typeName), false, new TemplateContext(), false);
                    return;
                }
            }
        }
    }

/*
 * Converts C++ source text to VB.NET in two line-oriented passes. MainPass walks the C++ lines,
 * classifies each one and rewrites it through a chain of helper converters. FinalPass then walks
 * MainPass's VB output and applies cleanups that need the whole file, such as relocating method
 * bodies written outside their types, marking duplicated classes Partial and wrapping a default
 * namespace. Both passes treat the text as a mutable List<string>: helpers insert lines ahead of
 * the cursor and mark consumed lines "ignore". A ConverterInfo carries state between lines, and
 * its Blocks stack turns each closing brace into the matching End statement.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CPlusPlusToVBConverter.NET;

internal static class Converter
{
    /// <summary>
    /// Parameter name that stands in for Me in member operators given an explicit object parameter.
    /// ConvertMethodHeader writes the same name literally into the parameter list, and MainPass
    /// replaces Me with it while info.UsesImpliedObject is set.
    /// </summary>
    private const string ImpliedObjectName = "ImpliedObject";

    /// <summary>
    /// Holds the ConverterInfo passed to each active ConvertFragment or MainPass(…, ConverterInfo,
    /// …) call. Every push is paired with a pop in a finally block, so the depth is restored even
    /// when conversion throws. Only fragment conversions read the top entry; a null entry makes
    /// them start from a fresh ConverterInfo.
    /// </summary>
    private static readonly Stack<ConverterInfo> ConverterInfoStack = new Stack<ConverterInfo>();

    /// <summary>
    /// Mutable state carried from line to line: the open-block stack, access and namespace context,
    /// and per-method flags. ConvertPreprocessorLine takes it by ref and the conditional-directive
    /// conversion may swap the instance. Code should therefore always read the current info
    /// variable rather than keep an older reference.
    /// </summary>
    internal sealed class ConverterInfo
    {
        /// <summary>
        /// Parameters from the most recent template&lt;...&gt; line, or null when none is pending.
        /// The next type or method header consumes them and sets this back to null, and a using or
        /// include line discards them.
        /// </summary>
        public List<string> TemplateParameters = null;
        /// <summary>
        /// Name of the class, structure, interface or enum whose closing brace was just handled. It
        /// is passed to the classifier and to field conversion for the very next line, and is
        /// cleared by any line that is not classified as a field declaration.
        /// </summary>
        public string EnclosingTypeName = "";

        /// <summary>
        /// Per-method flags cleared by ResetMethodState when a method or type body closes.
        /// InsideEnum and InsideInterface are the exceptions: they are cleared only when their own
        /// blocks close.
        /// </summary>
        public bool InsideMethod, HasDestructor, SignatureAdjusted, UsesImpliedObject, ReturnsByReference, IsStaticMethod, NeedsStaticLocals, StaticLocalsEmitted, CallsBaseDispose, InsideEnum, InsideInterface;
        /// <summary>
        /// Set while a method body implemented outside its type is being converted, after the owner
        /// type was registered on TypeScope. The method's closing brace calls ExitType and clears
        /// the flag.
        /// </summary>
        public bool InsideOwnerType;
        /// <summary>
        /// Rewrites Return values for the current method. It is built from the return type reported
        /// by ConvertParameters, and stays null when no return type was reported.
        /// </summary>
        public ReturnValueConverter ReturnConverter = null;
        /// <summary>
        /// DefaultAccess is the VB access keyword given to members that lack one. It is Private
        /// after a class header, Public after a struct header, and replaced by each access label.
        /// TemplateDeclaration holds converted template text waiting for the next type header.
        /// </summary>
        public string EnumName = "", DefaultAccess = "", CurrentNamespace = "", TemplateDeclaration = "";
        /// <summary>
        /// Numbers the CaseLabelN labels generated for goto case and goto default.
        /// ConvertMethodHeader resets it at every method header, so numbering restarts at 1 in each
        /// method.
        /// </summary>
        public int CaseLabelCounter = 0;
        public string MethodName = "";
        public RenameTracker Renames = new RenameTracker();
        /// <summary>
        /// Holds one entry per open type. A type header pushes its default access and an access
        /// label replaces the top entry. The type's closing brace pops it and restores
        /// DefaultAccess from the new top, or "" when empty.
        /// </summary>
        public Stack<string> AccessStack = new Stack<string>();
        /// <summary>
        /// Open brace scopes, with the innermost on top. Headers and control statements push them,
        /// and BlockEndConversion.PopBlock pops one for each closing brace.
        /// </summary>
        public Stack<Block> Blocks = new Stack<Block>();
        /// <summary>
        /// Constraint text from a template line. It is appended to the next type or method header
        /// and then cleared.
        /// </summary>
        public string TemplateConstraint = "";
        /// <summary>
        /// Delegate declarations met inside a method body. ConvertBraceLine writes them after the
        /// method's End line once no method is open, then clears the list.
        /// </summary>
        public List<string> DeferredDelegates = new List<string>();

        /// <summary>
        /// Returns a copy whose collections can change independently. MemberwiseClone copies every
        /// field; then TemplateParameters, DeferredDelegates and AccessStack are re-copied and each
        /// Block is cloned through its own Clone. Renames and ReturnConverter are reference fields
        /// that MemberwiseClone leaves shared between the copy and the original.
        /// </summary>
        public ConverterInfo Clone
        {
            get
            {
                ConverterInfo newCopy = (ConverterInfo) this.MemberwiseClone( );

                newCopy.TemplateParameters = CopyHelper.Clone<string>( TemplateParameters, null );
                newCopy.DeferredDelegates = CopyHelper.Clone<string>( DeferredDelegates, null );
                newCopy.AccessStack = CopyHelper.Clone<string>( AccessStack, null );
                newCopy.Blocks = CopyHelper.Clone<Block>( Blocks, c => c.Clone );

                return newCopy;
            }
        }
    }

    /// <summary>
    /// Converts a piece of C++ inside an ongoing conversion. The supplied info goes on
    /// ConverterInfoStack, where the fragment MainPass picks it up to continue the caller's open
    /// blocks and flags. With null, the fragment starts from a new ConverterInfo whose InsideMethod
    /// comes from insideMethod. No directives are gathered for a globals module, and no macro
    /// expander or define tracker is used.
    /// </summary>
    public static string ConvertFragment(string input, bool insideMethod = true, ConverterInfo converterInfo = null, bool isTopLevel = false)
    {
        try
        {
            ConverterInfoStack.Push(converterInfo);
            return MainPass(input, true, isTopLevel, insideMethod, false, "", null, null, null);
        }
        finally
        {
            ConverterInfoStack.Pop();
        }
    }

    /// <summary>
    /// Same as the main overload, but makes converterInfo available on ConverterInfoStack for the
    /// call. The info is used only when isFragment is true; a whole-file pass always starts from a
    /// new ConverterInfo.
    /// </summary>
    public static string MainPass(string input, bool isFragment, bool isTopLevel, ConverterInfo converterInfo, bool insideMethod, bool useGlobalsModule, string filePath, HashSet<string> duplicatedClasses, MacroExpander macroExpander, DefineTracker defineTracker)
    {
        try
        {
            ConverterInfoStack.Push(converterInfo);
            return MainPass(input, isFragment, isTopLevel, insideMethod, useGlobalsModule, filePath, duplicatedClasses, macroExpander, defineTracker);
        }
        finally
        {
            ConverterInfoStack.Pop();
        }
    }

    /// <summary>
    /// First conversion pass. The local function ConvertCodeLine converts each C++ line and, when
    /// it returns true, the line is written to output after cleanup, keyword escaping and renames.
    /// It is preceded by queued directives, notes and attributes, and followed by its comment and
    /// any base-type lines. For a whole file, declarations and methods are collected beforehand,
    /// and imports and header text are assembled around the body at the end. Returns "" as soon as
    /// cancellation is requested.
    /// </summary>
    public static string MainPass(string input, bool isFragment, bool isTopLevel, bool insideMethod, bool useGlobalsModule, string filePath, HashSet<string> duplicatedClasses, MacroExpander macroExpander, DefineTracker defineTracker)
    {
        int startTickCount = Environment.TickCount;
        Stack<string> sourceFileStack = new Stack<string>();
        Dictionary<string, List<int>> identifierUsage = new Dictionary<string, List<int>>();
        HashSet<string> declaredTypeKeys = new HashSet<string>();
        Dictionary<string, TemplateInfo> templateInfos = new Dictionary<string, TemplateInfo>();
        Dictionary<string, string> replacements = new Dictionary<string, string>();
        HashSet<string> deferredTypeLines = new HashSet<string>();
        StringBuilder result = new StringBuilder();
        // Target for emitted lines. It is normally result, but GlobalsModule.Activate can repoint
        // it for top-level fields and functions, and type, enum and namespace headers set it back
        // to result.
        StringBuilder output = result;
        // Passed by ref to every FlushDirectives and ConvertUsingOrInclude call, so directive
        // nesting is counted across the whole pass.
        int openDirectiveCount = 0;

        ConverterInfo info;
        // A fragment continues with the caller's info when one was pushed. Anything else,
        // including a whole file, starts with a new ConverterInfo whose InsideMethod comes from
        // the argument.
        if (isFragment && ConverterInfoStack.Count > 0 && ConverterInfoStack.Peek() != null)
        {
            info = ConverterInfoStack.Peek();
        }
        else
        {
            info = new ConverterInfo();
            info.InsideMethod = insideMethod;
        }

        // Both stacks are read and changed by the conditional-directive conversion. A non-zero
        // savedInfos count is passed to the macro expander, and it gates the note about #define
        // symbols that are defined inside conditionals.
        Stack<ConverterInfo> savedInfos = new Stack<ConverterInfo>();
        Stack<TypeScope> savedScopes = new Stack<TypeScope>();
        List<string> pendingDirectives = new List<string>();
        // Collects the Imports text produced from using and include lines. At the end of a
        // whole-file pass it is placed ahead of the converted body.
        StringBuilder headerOutput = new StringBuilder();
        List<string> sourceFileLines = new List<string>(TextHelper.SplitLines(input));

        // A whole-file pass resets the shared registries and fills them from every line before
        // converting. Lookups made while converting therefore see declarations and methods from
        // the whole file, including those further down. Fragments skip this and reuse what the
        // enclosing pass collected.
        if (!isFragment)
        {
            TypeScope.Current.Reset();
            Preparation.CollectDeclarations(sourceFileLines);
            LocalVariables.ClearTypeScope();
            LocalVariables.ClearAll();
            Macros.Reset();
            Preparation.CollectMethods(sourceFileLines);
        }

        bool timingEnabled = TimingLog.IsEnabled;
        // Starts at -1 because the loop increments it first. The bound is re-read on every
        // iteration, so lines inserted ahead of the cursor are converted too. ConvertCodeLine can
        // also step the index back to make the current position run again.
        int sourceFileLineIndex = -1;

        while (sourceFileLineIndex < sourceFileLines.Count - 1)
        {
            if (App.CancelRequested) return "";

            // Notes are collected per line: they are cleared here and written just before the
            // converted line.
            if (!isFragment) ConversionNotes.ResetLine();

            string lineComment = "";
            bool attributeFound = false;
            string attributeText = "";
            string attributeRemainder = "";
            bool isInlineStatement = false;
            string inheritanceText = "";
            bool isConditionStatement = false;
            string declaredType = "";
            bool closesDoWhile = false;

            try
            {
                sourceFileLineIndex++;
                int insertIndex = sourceFileLineIndex;
                // Only a trailing carriage return is trimmed; leading indentation is kept because
                // many steps copy it with GetIndentation.
                string sourceFileLine = sourceFileLines[sourceFileLineIndex].TrimEnd('\r');

                // Helpers mark consumed lines with this exact text instead of removing them, for
                // example merged case labels or a removed namespace brace. Replacing rather than
                // removing keeps the indices of all other lines unchanged.
                if (sourceFileLine == "ignore") continue;

                // A line that already starts with Dim is treated as VB: it skips ConvertCodeLine
                // and only gets the cleanup below. For any other line, a false result from
                // ConvertCodeLine means the line produces no output of its own.
                if (!TextHelper.StartsWithToken(sourceFileLine, 0, "Dim ", true, false, true) && !ConvertCodeLine())
                {
                    continue;
                }

                // Cleanup, keyword escaping and renames apply to every emitted line except empty
                // ones and VB comment lines. Renames are skipped only when the globals module is
                // active, SkipRenamesInGlobals is set and this is not a snippet.
                if (sourceFileLine.Length > 0 && !TextHelper.StartsWithToken(sourceFileLine, 0, Comments.VbMarker, true, true, true))
                {
                    Expressions.FinalCleanup(ref sourceFileLine);
                    Keywords.Escape(ref sourceFileLine);
                    if (App.IsSnippet || !GlobalsModule.IsActive(output) || !Options.LanguageOptions.SkipRenamesInGlobals)
                    {
                        info.Renames.Apply(ref sourceFileLine);
                    }
                }

                // Directives queued by earlier lines are written before this line, so they stay in
                // front of the code that followed them in C++.
                if (pendingDirectives.Count > 0)
                {
                    LineConverter.FlushDirectives(pendingDirectives, output, GlobalsModule.IsActive(output), ref openDirectiveCount);
                }

                if (!isFragment) ConversionNotes.AppendTo(output);

                // Each attribute goes on its own line ahead of the declaration. It ends with " _"
                // unless implicit line continuations are enabled, and gets one more indent unit
                // while the globals module is active.
                if (attributeFound)
                {
                    foreach (string attributeLine in LineSplitter.Split(attributeText))
                    {
                        if (GlobalsModule.IsActive(output))
                        {
                            output.Append("\r\n" + SourceLayout.IndentUnit + TextHelper.GetIndentation(sourceFileLine) + attributeLine + (Options.VBOptions.ImplicitLineContinuations ? "" : " _"));
                        }
                        else
                        {
                            output.Append("\r\n" + TextHelper.GetIndentation(sourceFileLine) + attributeLine + (Options.VBOptions.ImplicitLineContinuations ? "" : " _"));
                        }
                    }
                }

                // DeferredLines gets the first chance to take the line. Otherwise the line is
                // appended, with no leading line break while output is still empty so the text
                // does not start with a blank line.
                if (!DeferredLines.TryAppend(ref sourceFileLine, output, info))
                {
                    if (GlobalsModule.IsActive(output) && sourceFileLine.Length > 0)
                    {
                        output.Append((output.Length > 0 ? "\r\n" : "") + SourceLayout.IndentUnit + sourceFileLine);
                    }
                    else
                    {
                        output.Append((output.Length > 0 ? "\r\n" : "") + sourceFileLine);
                    }
                }

                if (lineComment.Length > 0)
                {
                    output.Append(" " + Comments.VbMarker + lineComment);
                }

                // A do...while block is popped only after its closing Loop line has been written,
                // so that line is produced while the block is still open. The depth is then set to
                // the remaining count plus one, as after every other pop.
                if (closesDoWhile && info.Blocks.Count > 0)
                {
                    BlockEndConversion.PopBlock(info, sourceFileLines, sourceFileLineIndex, false, out _, out _, out _, out _, out _);
                    MemberRegistry.Current.SetBlockDepth(info.Blocks.Count + 1);
                }

                // The Inherits and Implements lines built by ConvertTypeHeader follow the type
                // header and get the same escaping and renames. The extra line break leaves a
                // blank line before the first member. It is added only when the next line is an
                // opening brace and the line after that is not blank.
                if (inheritanceText.Length > 0)
                {
                    Keywords.Escape(ref inheritanceText);
                    if (App.IsSnippet || !GlobalsModule.IsActive(output) || !Options.LanguageOptions.SkipRenamesInGlobals)
                    {
                        info.Renames.Apply(ref inheritanceText);
                    }
                    bool blockFollows = false;
                    if (sourceFileLineIndex + 2 < sourceFileLines.Count && TextHelper.StartsWithToken(sourceFileLines[sourceFileLineIndex + 1], 0, '{', true) && sourceFileLines[sourceFileLineIndex + 2].Trim().Length > 0)
                    {
                        blockFollows = true;
                    }
                    if (blockFollows)
                    {
                        output.Append(inheritanceText + "\r\n");
                    }
                    else
                    {
                        output.Append(inheritanceText);
                    }
                    inheritanceText = "";
                }

                // Converts sourceFileLine in place through an ordered chain of checks, where the
                // first check that claims the line decides the outcome. Returns true when the
                // rewritten line should be emitted. Returns false when the line was consumed,
                // queued as a directive, written elsewhere, or replaced by lines inserted into
                // sourceFileLines. As a local function it writes straight to the enclosing locals,
                // including lineComment, the attribute state, closesDoWhile and the loop index.
                bool ConvertCodeLine()
                {
                    LineAdjustments.PrepareLine(ref sourceFileLine);
                    if (!isFragment)
                    {
                        App.ReportProgress(sourceFileLine);
                    }
                    if (timingEnabled)
                    {
                        TimingLog.LogLine(sourceFileLine, "MainPass", filePath, false);
                    }
                    // TextHelper.CurrentIndentation follows the C++ line's indentation for whole
                    // files and top-level fragments. Nested fragments keep their caller's value.
                    if (!isFragment | isTopLevel)
                    {
                        TextHelper.CurrentIndentation = TextHelper.GetIndentation(sourceFileLine);
                    }

                    // Lines that record which source file the following text came from update
                    // sourceFileStack and are never emitted. The top of that stack feeds the
                    // optional origin note on type headers.
                    LineConverter.TrackSourceFileMarker(sourceFileLine, sourceFileStack, out bool isSourceFileMarker);
                    if (isSourceFileMarker) return false;

                    LineConverter.HandleSpecialLine(sourceFileLine, info.InsideMethod, info.InsideInterface, info.InsideEnum, sourceFileLineIndex, pendingDirectives, out bool skipSpecialLine, out bool passThroughLine);
                    if (skipSpecialLine) return false;
                    if (passThroughLine) return true;

                    LocalVariables.StartLine();
                    // The comment is split off before any rewriting, so converters never see
                    // comment text. It is reattached after the converted line is written, or moved
                    // onto a directive.
                    Comments.SplitComment(ref sourceFileLine, out lineComment);

                    if (Options.VBOptions.UseGenerousLineSpacing)
                    {
                        Options.VBOptions.AddGenerousLineSpacing(sourceFileLine, sourceFileLines, sourceFileLineIndex, ref insertIndex);
                    }

                    // For using and include lines, any pending template parameter list is
                    // discarded. With emitAsIs, the line is sent out without its trailing
                    // semicolons. Otherwise, unless continueConversion is set, the line is dropped
                    // because its result already went to pendingDirectives or headerOutput.
                    if (LineConverter.ConvertUsingOrInclude(ref sourceFileLine, pendingDirectives, headerOutput, lineComment, out bool emitAsIs, out bool continueConversion, ref openDirectiveCount, ref info.TemplateDeclaration, null))
                    {
                        info.TemplateParameters = null;
                        if (emitAsIs)
                        {
                            sourceFileLine = sourceFileLine.TrimEnd(';');
                            return true;
                        }
                        if (!continueConversion)
                        {
                            // "using std;" produces no line. A blank line right after it is marked
                            // ignore, so no lone blank line is left where it stood.
                            if (sourceFileLine == "using std;" && sourceFileLineIndex + 1 < sourceFileLines.Count && sourceFileLines[sourceFileLineIndex + 1].Trim().Length == 0)
                            {
                                sourceFileLines[sourceFileLineIndex + 1] = "ignore";
                            }
                            return false;
                        }
                    }

                    // These rewrites run on every remaining line before any classification. The
                    // classifiers below therefore see expanded macros, joined multi-line
                    // expressions, converted ternaries and template syntax, and converted arrows.
                    Macros.Expand(ref sourceFileLine);
                    ExpressionFixer.JoinMultiLineExpression(ref sourceFileLine, sourceFileLines, sourceFileLineIndex);
                    ExpressionFixer.ConvertTernary(ref sourceFileLine);
                    Templates.ConvertTemplateSyntax(ref sourceFileLine, false);
                    Pointers.ConvertArrows(ref sourceFileLine);

                    // The macro expander can consume a line completely; it then reports
                    // keepConverting false and the line is dropped.
                    if (macroExpander != null && macroExpander.TryExpand(ref sourceFileLine, pendingDirectives, savedInfos.Count > 0, out bool keepConverting) && !keepConverting)
                    {
                        return false;
                    }

                    // Preprocessor lines are converted and queued in pendingDirectives rather than
                    // written at once, so they appear just before the next emitted line. A
                    // converted #End If or #End Region flushes the queue immediately, so the
                    // closing directive is not held behind later code.
                    if (TextHelper.StartsWithToken(sourceFileLine, 0, '#', true))
                    {
                        App.CheckLine(sourceFileLine);
                        ConvertPreprocessorLine(ref sourceFileLine, ref info, sourceFileLines, sourceFileLineIndex, savedInfos, savedScopes, pendingDirectives, defineTracker, ref lineComment, out bool directiveHandled);
                        if (directiveHandled)
                        {
                            if (pendingDirectives.Count > 0)
                            {
                                if (TextHelper.StartsWithToken(sourceFileLine, 0, "#End If", true, true, true) || TextHelper.StartsWithToken(sourceFileLine, 0, "#End Region", true, true, true))
                                {
                                    LineConverter.FlushDirectives(pendingDirectives, output, GlobalsModule.IsActive(output), ref openDirectiveCount);
                                }
                            }
                            return false;
                        }
                    }

                    if (!isFragment)
                    {
                        App.CheckLine(sourceFileLine);
                    }

                    // Declarations with no VB form are emitted commented out, with a note
                    // explaining why.
                    if (LineClassifier.IsUnsupportedDeclaration(sourceFileLine))
                    {
                        ConversionNotes.Add(NoteKind.UnsupportedDeclaration);
                        sourceFileLine = Comments.CommentOut(sourceFileLine);
                        return true;
                    }

                    // Template headers are never emitted. Their declaration, parameters and
                    // constraint are stored on info for the following type or method header. An
                    // explicit specialisation header (template<> once whitespace is removed) is
                    // dropped without touching that state.
                    if (LineClassifier.IsTemplateLine(sourceFileLine))
                    {
                        if (!StringHelper.StartsWithOrdinal(StringHelper.RemoveWhitespace(sourceFileLine), "template<>"))
                        {
                            LineClassifier.ParseTemplateLine(sourceFileLine, out info.TemplateDeclaration, out info.TemplateParameters, out info.TemplateConstraint);
                            if (pendingDirectives.Count > 0)
                            {
                                LineConverter.FlushDirectives(pendingDirectives, output, GlobalsModule.IsActive(output), ref openDirectiveCount);
                            }
                            ConversionNotes.AppendTo(output);
                        }
                        return false;
                    }

                    // Typedefs go to ConvertTypedef. The line is emitted only when ConvertTypedef
                    // reports that it did not handle it.
                    if (LineClassifier.IsTypedef(sourceFileLine))
                    {
                        LineConverter.ConvertTypedef(ref sourceFileLine, sourceFileLines, sourceFileLineIndex, info.CurrentNamespace, out bool typedefHandled);
                        return !typedefHandled;
                    }

                    StatementConverter.ConvertExceptionSpecifications(ref sourceFileLine);
                    DeferredLines.Prepare(ref sourceFileLine, sourceFileLines, sourceFileLineIndex, ref insertIndex, info, result);

                    // A line starting with '[' carries attributes. If only ';' remains after them,
                    // the attribute text itself becomes the emitted line. If nothing remains, the
                    // attributes are moved onto the next line. Otherwise attributeFound makes the
                    // main loop write them above this declaration. event_source and event_receiver
                    // attributes are discarded.
                    if (TextHelper.StartsWithToken(sourceFileLine, 0, '[', true))
                    {
                        App.CheckLine(sourceFileLine);
                        StatementConverter.ExtractAttributes(ref sourceFileLine, out attributeText, out attributeRemainder, out attributeFound);
                        if (sourceFileLine.Trim() == ";")
                        {
                            sourceFileLine = attributeText;
                            attributeText = "";
                            attributeFound = false;
                            return true;
                        }
                        if (sourceFileLine.Trim().Length == 0)
                        {
                            LineConverter.MoveAttributesToNextLine(ref sourceFileLine, ref attributeText, sourceFileLines, sourceFileLineIndex);
                            attributeFound = false;
                            return true;
                        }
                        if (StringHelper.IndexOfOrdinal(attributeText, "event_source") > -1 || StringHelper.IndexOfOrdinal(attributeText, "event_receiver") > -1)
                        {
                            attributeText = "";
                            attributeFound = false;
                        }
                    }

                    // isInlineStatement is passed to ConvertBraceLine, where a closing brace on
                    // such a line clears EnclosingTypeName instead of recording the type it
                    // closes.
                    Statements.CheckInlineStatement(ref sourceFileLine, out isInlineStatement);

                    if (!isFragment)
                    {
                        App.CheckLine(sourceFileLine);
                    }

                    if (LineClassifier.IsIgnorable(sourceFileLine))
                    {
                        return false;
                    }

                    // Braces and the brace-like keywords else, try, do, break, continue, get and
                    // set are handled here. skipBraceLine drops the line, for example an opening
                    // brace whose block was already pushed, or a closing brace whose End line was
                    // already written. braceHandled emits whatever remains of the line.
                    ConvertBraceLine(ref sourceFileLine, info, out bool braceHandled, out bool skipBraceLine, isFragment, ref output, result, sourceFileLines, sourceFileLineIndex, ref insertIndex, ref lineComment, ref closesDoWhile, isInlineStatement, deferredTypeLines, pendingDirectives, ref openDirectiveCount);
                    if (skipBraceLine) return false;
                    if (braceHandled) return true;

                    // An access label such as "public:" sets DefaultAccess for the following
                    // members. It replaces the top of AccessStack, so the enclosing type's access
                    // returns when this type closes. The label itself is not emitted.
                    if (LineClassifier.IsAccessLabel(sourceFileLine, out string access))
                    {
                        info.DefaultAccess = access;
                        if (info.AccessStack.Count > 0)
                        {
                            info.AccessStack.Pop();
                        }
                        info.AccessStack.Push(info.DefaultAccess);
                        return false;
                    }

                    // Inside an enum, queued directives are written first so they keep their place
                    // among the members. ConvertEnumMember writes a member to output itself, and
                    // the line is then dropped here.
                    if (info.InsideEnum)
                    {
                        if (pendingDirectives.Count > 0)
                        {
                            LineConverter.FlushDirectives(pendingDirectives, output, GlobalsModule.IsActive(output), ref openDirectiveCount);
                        }
                        StatementConverter.ConvertEnumMember(sourceFileLine, info, output, attributeFound, attributeText, ref lineComment, out bool enumMemberHandled);
                        if (enumMemberHandled) return false;
                    }
                    else
                    {
                        LineConverter.ConvertModifiers(ref sourceFileLine, info.InsideMethod);
                        // hasBody is decided before the trailing ';' is stripped. A line that the
                        // strip leaves empty is emitted as an empty line.
                        bool hasBody = BlockScanner.IsFollowedByBlock(sourceFileLine, sourceFileLines, sourceFileLineIndex);
                        bool endsWithSemicolon = StringHelper.EndsWithChar(sourceFileLine, ';');
                        if (endsWithSemicolon)
                        {
                            sourceFileLine = sourceFileLine.TrimEnd(';', ' ');
                        }
                        if (sourceFileLine.Trim().Length == 0)
                        {
                            return true;
                        }

                        bool isFieldDeclaration = false;
                        bool isLocalDeclaration = false;
                        bool isFunctionPointer;
                        // A declaration followed by a body cannot be a function pointer, so that
                        // check is skipped.
                        if (hasBody)
                        {
                            isFunctionPointer = false;
                        }
                        else
                        {
                            isFunctionPointer = LineClassifier.IsFunctionPointer(sourceFileLine);
                        }

                        LineKind lineKind;
                        // Inside a method body, every line is a statement (LineKind.Other) unless
                        // it declares a function pointer. Classification into headers and fields
                        // happens only outside methods.
                        if (info.InsideMethod && !isFunctionPointer)
                        {
                            lineKind = LineKind.Other;
                        }
                        else
                        {
                            if (isFunctionPointer)
                            {
                                lineKind = LineKind.FunctionPointer;
                            }
                            else
                            {
                                lineKind = LineClassifier.Classify(sourceFileLine, hasBody, TypeScope.Current.TypeName(), sourceFileLines, sourceFileLineIndex, info.EnclosingTypeName.Length > 0, attributeText);
                            }

                            // Only a field declaration may refer to the type whose closing brace
                            // came just before, so any other kind clears EnclosingTypeName.
                            if (lineKind != LineKind.FieldDeclaration)
                            {
                                info.EnclosingTypeName = "";
                            }

                            switch (lineKind)
                            {
                                case LineKind.APIDeclaration:
                                case LineKind.FunctionPointer:
                                case LineKind.DeclspecProperty:
                                case LineKind.AbstractMethodHeader:
                                case LineKind.MethodHeader:
                                case LineKind.MethodHeaderDeclaration:
                                    {
                                        // A forward declaration that HandleForwardDeclaration
                                        // resolves is emitted as it now stands. Otherwise any
                                        // pending template parameters move onto the current
                                        // TypeScope before the header is converted.
                                        if (LineConverter.HandleForwardDeclaration(ref sourceFileLine, sourceFileLines, sourceFileLineIndex))
                                        {
                                            return true;
                                        }

                                        if (info.TemplateParameters != null)
                                        {
                                            TypeScope.Current.SetTemplateParameters(info.TemplateParameters);
                                            info.TemplateParameters = null;
                                        }

                                        List<string> linesToInsert = new List<string>();
                                        ConvertMethodHeader(ref sourceFileLine, info, ref lineKind, useGlobalsModule, ref output, result, sourceFileLines, ref sourceFileLineIndex, ref insertIndex, hasBody, attributeText, attributeRemainder, isFunctionPointer, templateInfos, ref lineComment, out bool skipMethodLine, out bool commentedOut, linesToInsert, out bool needsEndIf);

                                        // When ConvertMethodHeader asks for replacement lines,
                                        // they are inserted right after this line in order and the
                                        // header is dropped, so the loop converts them next. With
                                        // needsEndIf, an #End If is also inserted after the body's
                                        // closing brace. The brace is searched from the first
                                        // inserted line.
                                        if (linesToInsert.Count > 0)
                                        {
                                            int offset = 0;
                                            foreach (string lineToInsert in linesToInsert)
                                            {
                                                offset++;
                                                sourceFileLines.Insert(sourceFileLineIndex + offset, lineToInsert);
                                            }
                                            if (needsEndIf)
                                            {
                                                int closingBraceIndex = BlockScanner.FindClosingBrace(sourceFileLines, sourceFileLineIndex + 1);
                                                if (closingBraceIndex > -1)
                                                {
                                                    sourceFileLines.Insert(closingBraceIndex + 1, "#End If");
                                                }
                                            }
                                            return false;
                                        }

                                        // A skipped header writes its pending notes straight to
                                        // result and produces no line.
                                        if (skipMethodLine)
                                        {
                                            ConversionNotes.AppendTo(result);
                                            return false;
                                        }

                                        if (commentedOut)
                                        {
                                            return true;
                                        }

                                        // A function pointer declared inside a method becomes a
                                        // delegate, which VB does not allow inside a method body,
                                        // so the line is deferred. It is stored on TypeScope
                                        // (checked for duplicates only inside a type) and in
                                        // DeferredDelegates, which ConvertBraceLine writes after
                                        // the method closes.
                                        if (isFunctionPointer && info.InsideMethod)
                                        {
                                            string delegateLine = sourceFileLine.TrimStart();
                                            if (TypeScope.Current.TypeDepth == 0 || !TypeScope.Current.ContainsDeferredLine(delegateLine))
                                            {
                                                TypeScope.Current.AddDeferredLine(delegateLine);
                                                info.DeferredDelegates.Add(delegateLine);
                                            }
                                            return false;
                                        }
                                        break;
                                    }
                                case LineKind.ClassHeader:
                                case LineKind.StructureHeader:
                                case LineKind.UnionHeader:
                                    // A type header always writes to result, which leaves any
                                    // globals module. Type-level local tracking is cleared before
                                    // ConvertTypeHeader builds the header, pushes its block and
                                    // fills inheritanceText. With IncludeOriginalFileNotes, the
                                    // line comment names the file on top of sourceFileStack.
                                    output = result;
                                    LocalVariables.ClearTypeScope();
                                    ConvertTypeHeader(ref sourceFileLine, info, lineKind, sourceFileLines, sourceFileLineIndex, duplicatedClasses, declaredTypeKeys, ref inheritanceText);
                                    if (Options.CPlusPlusOptions.IncludeOriginalFileNotes && sourceFileStack.Count > 0)
                                    {
                                        lineComment = "Type originates from: " + sourceFileStack.Peek();
                                    }
                                    break;
                                case LineKind.EnumHeader:
                                    // An enum header writes to result, sets InsideEnum, drops
                                    // "export ", and gets an access keyword. That is Public at the
                                    // top level when the line has none, and the current default
                                    // access inside a type. Its block stores the enum name, which
                                    // the closing brace copies into EnclosingTypeName.
                                    output = result;
                                    info.InsideEnum = true;
                                    if (TextHelper.StartsWithToken(sourceFileLine, 0, "export ", true, true, true))
                                    {
                                        sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, "export ", "", false, true);
                                    }
                                    if (TypeScope.Current.TypeDepth == 0)
                                    {
                                        if (!LineAdjustments.HasAccessModifier(sourceFileLine))
                                        {
                                            sourceFileLine = TextHelper.GetIndentation(sourceFileLine) + VbKeywords.Public + " " + sourceFileLine.Trim();
                                        }
                                    }
                                    else
                                    {
                                        LineConverter.AddAccessModifier(ref sourceFileLine, info.DefaultAccess, TypeScope.Current.AccessContext, false);
                                    }
                                    StatementConverter.ConvertEnumHeader(ref sourceFileLine, out info.EnumName);
                                    info.Blocks.Push(new Block(BlockKind.EnumBlock, info.EnumName, TextHelper.GetIndentation(sourceFileLine)));
                                    if (Options.CPlusPlusOptions.IncludeOriginalFileNotes && sourceFileStack.Count > 0)
                                    {
                                        lineComment = "Type originates from: " + sourceFileStack.Peek();
                                    }
                                    break;
                                case LineKind.AccessRedeclaration:
                                    // A C++ access redeclaration has no VB equivalent and is
                                    // emitted commented out with a note.
                                    ConversionNotes.Add(NoteKind.AccessDeclarations);
                                    sourceFileLine = Comments.CommentOut(sourceFileLine);
                                    return true;
                                case LineKind.FieldDeclaration:
                                    {
                                        // A template prefix cannot apply to a VB field, so a
                                        // pending TemplateDeclaration is dropped with a note.
                                        // Top-level fields outside interfaces move output to the
                                        // globals module when useGlobalsModule is set.
                                        if (info.TemplateDeclaration.Length > 0)
                                        {
                                            info.TemplateDeclaration = "";
                                            ConversionNotes.Add(NoteKind.TemplateOnVariable);
                                        }
                                        if (useGlobalsModule && TypeScope.Current.TypeDepth == 0 && !info.InsideInterface)
                                        {
                                            GlobalsModule.Activate(ref output);
                                        }
                                        if (TextHelper.IndexOfTokenExact(sourceFileLine, CppKeywords.Extern, 0, false, true) > -1)
                                        {
                                            ConversionNotes.Add(NoteKind.ExternVariableDeclarations);
                                            sourceFileLine = Comments.CommentOut(sourceFileLine);
                                            return true;
                                        }
                                        // static is tested before ConvertFieldDeclaration runs,
                                        // because that call rewrites the line. In the globals
                                        // module, non-static fields that are not Const get Shared
                                        // and Public, and static ones get Friend. Elsewhere the
                                        // type's current default access is used.
                                        bool isStaticField = TextHelper.IndexOfToken(sourceFileLine, CppKeywords.Static, 0, true) > -1;
                                        StatementConverter.ConvertFieldDeclaration(ref sourceFileLine, sourceFileLines, sourceFileLineIndex, ref insertIndex, TypeScope.Current.TypeName(), info.EnclosingTypeName, out declaredType, info.DefaultAccess, false, out string fieldTypeName);
                                        StatementConverter.ConvertInitializers(ref sourceFileLine, sourceFileLines, sourceFileLineIndex, false);
                                        if (!isStaticField && TextHelper.IndexOfToken(sourceFileLine, VbKeywords.Const, 0, true) == -1 && GlobalsModule.IsActive(output))
                                        {
                                            sourceFileLine = TextHelper.GetIndentation(sourceFileLine) + VbKeywords.Shared + " " + sourceFileLine.TrimStart();
                                        }
                                        if (GlobalsModule.IsActive(output))
                                        {
                                            if (isStaticField)
                                            {
                                                LineConverter.AddAccessModifier(ref sourceFileLine, VbKeywords.Friend, TypeScope.Current.AccessContext, false);
                                            }
                                            else
                                            {
                                                LineConverter.AddAccessModifier(ref sourceFileLine, VbKeywords.Public, TypeScope.Current.AccessContext, false);
                                            }
                                        }
                                        else
                                        {
                                            LineConverter.AddAccessModifier(ref sourceFileLine, info.DefaultAccess, TypeScope.Current.AccessContext, false);
                                        }
                                        info.EnclosingTypeName = "";
                                        isFieldDeclaration = true;
                                        break;
                                    }
                                case LineKind.NamespaceAlias:
                                    output = result;
                                    // "namespace fs = std::filesystem" (its ';' was already
                                    // stripped) becomes "Imports fs = std.filesystem".
                                    sourceFileLine = TextHelper.ReplaceText(sourceFileLine, "namespace", "Imports", false, false, true);
                                    sourceFileLine = sourceFileLine.Replace("::", ".");
                                    return true;
                                case LineKind.NamespaceStatement:
                                    {
                                        output = result;
                                        // An unnamed namespace has no VB form. Its header is
                                        // commented out with a note, its opening brace line is
                                        // marked ignore, and its closing brace becomes a VB
                                        // comment line. Its contents therefore stay at the
                                        // enclosing level and no block is pushed. If a brace
                                        // cannot be found, only the commented header is emitted.
                                        string namespaceName = LineClassifier.GetNamespaceName(sourceFileLine);
                                        if (namespaceName.Length == 0)
                                        {
                                            ConversionNotes.Add(NoteKind.AnonymousNamespace);
                                            sourceFileLine = Comments.CommentOut(sourceFileLine);
                                            int openingBraceIndex = LineSearch.NextCodeLine(sourceFileLines, sourceFileLineIndex + 1, true);
                                            if (openingBraceIndex <= -1 || !TextHelper.StartsWithToken(sourceFileLines[openingBraceIndex], 0, '{', true))
                                            {
                                                return true;
                                            }
                                            int closingBraceIndex = BlockScanner.FindClosingBrace(sourceFileLines, openingBraceIndex);
                                            if (closingBraceIndex <= -1)
                                            {
                                                return true;
                                            }
                                            sourceFileLines[openingBraceIndex] = "ignore";
                                            sourceFileLines[closingBraceIndex] = Comments.VbMarker + "Dorbevo Anonymous Namespace End";
                                            return true;
                                        }
                                        // A named namespace becomes a Namespace block, with '::'
                                        // in nested names turned into dots. info.CurrentNamespace
                                        // and TypeScope follow it until the closing brace calls
                                        // ExitNamespace.
                                        NamingHelper.ConvertNestedNamespace(ref sourceFileLine, sourceFileLines, sourceFileLineIndex, ref namespaceName);
                                        info.CurrentNamespace = namespaceName;
                                        sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, "namespace ", "Namespace ", false, true);
                                        if (namespaceName.Contains("::"))
                                        {
                                            sourceFileLine = sourceFileLine.Replace("::", ".");
                                        }
                                        info.Blocks.Push(new Block(BlockKind.NamespaceBlock, TextHelper.GetIndentation(sourceFileLine)));
                                        TypeScope.Current.EnterNamespace(info.CurrentNamespace);
                                        return true;
                                    }
                                default:
                                    // An unrecognised line followed by a block is treated as the
                                    // start of a method body, with a note, so that its braces and
                                    // statements still convert. Any other unrecognised line is
                                    // emitted with a "not recognized" note.
                                    if (BlockScanner.IsFollowedByBlock(sourceFileLine, sourceFileLines, sourceFileLineIndex))
                                    {
                                        info.InsideMethod = true;
                                        info.Blocks.Push(new Block(BlockKind.SubBlock, TextHelper.GetIndentation(sourceFileLine)));
                                        ConversionNotes.Add(NoteKind.MethodFormatNotRecognized);
                                        return true;
                                    }
                                    ConversionNotes.Add(NoteKind.StatementNotRecognized);
                                    return true;
                            }
                        }

                        // Each branch below recognises one statement form and rewrites its head:
                        // local declaration, if, else if, for, while, Return, catch, __except,
                        // case, switch, default or label. The shared statement pipeline after the
                        // branches then runs on the resulting line.
                        if (lineKind == LineKind.Other)
                        {
                            info.EnclosingTypeName = "";
                            // A special statement converted whole is emitted at once. A converted
                            // lock opens a block whose closing brace ends it.
                            if (LineConverter.ConvertSpecialStatement(ref sourceFileLine, info.InsideMethod, sourceFileLines, sourceFileLineIndex))
                            {
                                return true;
                            }
                            if (LineConverter.ConvertLock(ref sourceFileLine, sourceFileLines, sourceFileLineIndex))
                            {
                                info.Blocks.Push(new Block(BlockKind.ConvertedLockBlock, TextHelper.GetIndentation(sourceFileLine)));
                                return true;
                            }

                            // Local declarations, excluding lines that start with Return or Throw.
                            // extern and data-member-pointer declarations are emitted commented
                            // out with notes. An rvalue reference is emitted unconverted with only
                            // a note.
                            if (info.InsideMethod && LineSearch.IsLocalDeclaration(sourceFileLine, out bool isDataMemberPointer, out bool isRValueReference) && !TextHelper.StartsWithToken(sourceFileLine, 0, VbKeywords.Return, true, true, true) && !TextHelper.StartsWithToken(sourceFileLine, 0, VbKeywords.Throw, true, true, true))
                            {
                                if (TextHelper.IndexOfTokenExact(sourceFileLine, CppKeywords.Extern, 0, false, true) > -1)
                                {
                                    ConversionNotes.Add(NoteKind.ExternVariableDeclarations);
                                    sourceFileLine = Comments.CommentOut(sourceFileLine);
                                    return true;
                                }
                                if (isDataMemberPointer)
                                {
                                    ConversionNotes.Add(NoteKind.DataMemberPointer);
                                    sourceFileLine = Comments.CommentOut(sourceFileLine);
                                    return true;
                                }
                                if (isRValueReference)
                                {
                                    ConversionNotes.Add(NoteKind.RValueReference);
                                    return true;
                                }
                                StatementConverter.ConvertLocalDeclaration(ref sourceFileLine, sourceFileLines, sourceFileLineIndex, ref insertIndex, info, true, out declaredType);
                                isLocalDeclaration = true;
                            }
                            else if (Statements.IsIf(sourceFileLine))
                            {
                                // When assignments are split out of the condition, the list has
                                // been rewritten at this index. The index is stepped back so the
                                // line now at this position converts on the next iteration.
                                // Otherwise "if (a < b)" becomes "If a < b Then": the keyword and
                                // opening parenthesis are replaced, the last ')' is removed and
                                // Then is appended.
                                info.InsideMethod = true;
                                isConditionStatement = true;
                                Statements.AddBraces(sourceFileLines, sourceFileLineIndex);
                                LineClassifier.SplitEmbeddedAssignments(sourceFileLine, sourceFileLines, sourceFileLineIndex, ConditionKind.IfBlock, out bool ifSplit);
                                if (ifSplit)
                                {
                                    sourceFileLineIndex--;
                                    return false;
                                }
                                sourceFileLine = TextHelper.ReplaceText(sourceFileLine, CppKeywords.If + " (", VbKeywords.If + " ", false, false, true);
                                sourceFileLine = TextHelper.ReplaceText(sourceFileLine, CppKeywords.If + "(", VbKeywords.If + " ", false, false, true);
                                sourceFileLine = TextHelper.RemoveLast(sourceFileLine, ')');
                                sourceFileLine = sourceFileLine + " " + VbKeywords.Then;
                                info.Blocks.Push(new Block(BlockKind.IfBlock, TextHelper.GetIndentation(sourceFileLine)));
                            }
                            else if (Statements.IsElseIf(sourceFileLine))
                            {
                                // else if follows the same steps as if, giving "ElseIf a < b Then"
                                // and an ElseIfBlock.
                                info.InsideMethod = true;
                                isConditionStatement = true;
                                LineClassifier.SplitEmbeddedAssignments(sourceFileLine, sourceFileLines, sourceFileLineIndex, ConditionKind.ElseIfBlock, out bool elseIfSplit);
                                if (elseIfSplit)
                                {
                                    sourceFileLineIndex--;
                                    return false;
                                }
                                sourceFileLine = TextHelper.ReplaceText(sourceFileLine, CppKeywords.ElseIf + " (", VbKeywords.ElseIf + " ", false, false, true);
                                sourceFileLine = TextHelper.ReplaceText(sourceFileLine, CppKeywords.ElseIf + "(", VbKeywords.ElseIf + " ", false, false, true);
                                sourceFileLine = TextHelper.RemoveLast(sourceFileLine, ')');
                                sourceFileLine = sourceFileLine + " " + VbKeywords.Then;
                                info.Blocks.Push(new Block(BlockKind.ElseIfBlock, TextHelper.GetIndentation(sourceFileLine)));
                            }
                            else if (Statements.IsFor(sourceFileLine))
                            {
                                // ConvertForLoop rewrites the header and pushes a For or While
                                // block. When a body has to be inserted, the empty body is added
                                // and the line is replaced by replacementLine. A result starting
                                // with "Do While" gets empty-loop handling instead.
                                info.InsideMethod = true;
                                Statements.AddBraces(sourceFileLines, sourceFileLineIndex);
                                ConvertForLoop(ref sourceFileLine, info, output, sourceFileLines, sourceFileLineIndex, ref insertIndex, out bool needsBodyInsertion, out string replacementLine);
                                if (needsBodyInsertion)
                                {
                                    LoopHelper.InsertEmptyBody(ref sourceFileLine, sourceFileLines, sourceFileLineIndex, needsBodyInsertion);
                                    sourceFileLine = replacementLine;
                                }
                                else if (TextHelper.StartsWithToken(sourceFileLine, 0, "Do While", true, true, true))
                                {
                                    LoopHelper.ConvertEmptyLoop(ref sourceFileLine, sourceFileLines, sourceFileLineIndex);
                                }
                            }
                            else if (Statements.IsWhile(sourceFileLine, out bool isWhile, out bool isDoWhileEnd))
                            {
                                info.InsideMethod = true;
                                isConditionStatement = true;
                                // For "while (x);" with no body, an indented ';' line is inserted
                                // after it as an empty body before the body is given braces.
                                // "while (x)" then becomes "While x". The empty-loop check runs
                                // after the block is pushed.
                                if (isWhile)
                                {
                                    LineClassifier.SplitEmbeddedAssignments(sourceFileLine, sourceFileLines, sourceFileLineIndex, ConditionKind.WhileBlock, out bool whileSplit);
                                    if (whileSplit)
                                    {
                                        sourceFileLineIndex--;
                                        return false;
                                    }
                                    if (endsWithSemicolon)
                                    {
                                        sourceFileLines.Insert(sourceFileLineIndex + 1, TextHelper.GetIndentation(sourceFileLine) + SourceLayout.IndentUnit + ";");
                                    }
                                    Statements.AddBraces(sourceFileLines, sourceFileLineIndex);
                                    string whileKeyword = VbKeywords.While + " ";
                                    sourceFileLine = TextHelper.ReplaceText(sourceFileLine, CppKeywords.While + " (", whileKeyword, false, false, true);
                                    sourceFileLine = TextHelper.ReplaceText(sourceFileLine, CppKeywords.While + "(", whileKeyword, false, false, true);
                                    sourceFileLine = TextHelper.RemoveLast(sourceFileLine, ')');
                                    info.Blocks.Push(new Block(BlockKind.WhileBlock, TextHelper.GetIndentation(sourceFileLine)));
                                    LoopHelper.ConvertEmptyLoop(ref sourceFileLine, sourceFileLines, sourceFileLineIndex);
                                }
                                else if (isDoWhileEnd && info.Blocks.Count > 0)
                                {
                                    Block doBlock = info.Blocks.Peek();
                                    if (doBlock.Kind == BlockKind.DoWhileBlock)
                                    {
                                        closesDoWhile = true;
                                        LineAdjustments.ConvertDoWhileEnd(ref sourceFileLine, StringHelper.StartsWithOrdinal(StringHelper.RemoveWhitespace(sourceFileLine.TrimStart()), "}while"), doBlock.ClosingStatement, result);
                                    }
                                }
                            }
                            else if (TextHelper.StartsWithToken(sourceFileLine, 0, "Return", true, false, true))
                            {
                                // With a ReturnConverter, the text after Return, minus trailing
                                // ';' and spaces, is offered to it. The line is rebuilt only when
                                // the converter succeeds. Example: "Return x;" offers "x".
                                if (info.ReturnConverter != null)
                                {
                                    int returnIndex = StringHelper.IndexOfOrdinal(sourceFileLine, "Return");
                                    if (returnIndex > -1)
                                    {
                                        string returnValue = sourceFileLine.Substring(returnIndex + "Return".Length).TrimStart().TrimEnd(';', ' ');
                                        if (info.ReturnConverter.TryConvert(ref returnValue, false))
                                        {
                                            sourceFileLine = TextHelper.GetIndentation(sourceFileLine) + "Return " + returnValue;
                                        }
                                    }
                                }
                            }
                            else if (TextHelper.StartsWithToken(sourceFileLine, 0, CppKeywords.Catch, true, false, true))
                            {
                                // catch(...), compared with whitespace removed, becomes a bare
                                // Catch. Otherwise the parameter loses trailing '&', '*' and
                                // spaces. A parameter containing a space (type and name) is
                                // converted as a local declaration and its leading "Dim " is cut
                                // off. A type alone gets a generated name: "catch (Error&)" gives
                                // "Catch UnnamedCatchVariable As Error". A CatchBlock is pushed in
                                // every case.
                                if (StringHelper.RemoveWhitespace(sourceFileLine) == CppKeywords.Catch + "(...)")
                                {
                                    sourceFileLine = TextHelper.GetIndentation(sourceFileLine) + VbKeywords.Catch;
                                }
                                else
                                {
                                    int parenIndex = sourceFileLine.IndexOf('(');
                                    if (parenIndex > -1)
                                    {
                                        string catchParameter = Brackets.GetParenthesizedText(sourceFileLine, parenIndex).TrimEnd('&', '*', ' ');
                                        string catchVariable;
                                        if (catchParameter.IndexOf(' ') > -1)
                                        {
                                            catchVariable = catchParameter.Trim();
                                            StatementConverter.ConvertLocalDeclaration(ref catchVariable, sourceFileLines, sourceFileLineIndex, ref insertIndex, info, false, out declaredType);
                                            catchVariable = catchVariable.Substring(VbKeywords.Dim.Length + 1);
                                        }
                                        else
                                        {
                                            catchVariable = "UnnamedCatchVariable As " + catchParameter;
                                        }
                                        sourceFileLine = TextHelper.GetIndentation(sourceFileLine) + VbKeywords.Catch + " " + catchVariable;
                                    }
                                }
                                info.Blocks.Push(new Block(BlockKind.CatchBlock, TextHelper.GetIndentation(sourceFileLine)));
                            }
                            else if (TextHelper.StartsWithToken(sourceFileLine, 0, "__except", true, true, true))
                            {
                                // An SEH __except clause is emitted with a note. Its ExceptBlock
                                // is marked opened by the next '{', so the closing brace ends it.
                                ConversionNotes.Add(NoteKind.ExceptBlocks);
                                info.Blocks.Push(new Block(BlockKind.ExceptBlock, TextHelper.GetIndentation(sourceFileLine)));
                                return true;
                            }
                            else if (TextHelper.StartsWithToken(sourceFileLine, 0, CppKeywords.Case, true, false, true))
                            {
                                // For a case label, "case" becomes "Case" and the trailing ':' is
                                // removed. Following lines that are also case labels are merged in
                                // as a comma list and marked ignore; blank and comment lines
                                // between them are skipped. "case 1:" then "case 2:" gives "Case
                                // 1, 2". Comments on the merged lines are split off and not
                                // carried over.
                                info.InsideMethod = true;
                                MemberRegistry.Current.SetBlockDepth(info.Blocks.Count);
                                sourceFileLine = TextHelper.ReplaceText(sourceFileLine, CppKeywords.Case, VbKeywords.Case, false, false, true);
                                sourceFileLine = sourceFileLine.TrimEnd(':');
                                if (Statements.HasFallThrough(sourceFileLine, sourceFileLines, sourceFileLineIndex))
                                {
                                    ConversionNotes.Add(NoteKind.FallThroughFromNonEmptyCase);
                                }
                                bool defaultFollows = false;
                                for (int nextIndex = sourceFileLineIndex + 1; nextIndex < sourceFileLines.Count; nextIndex++)
                                {
                                    string nextLine = sourceFileLines[nextIndex].Trim();
                                    if (TextHelper.StartsWithToken(nextLine, 0, CppKeywords.Case, false, false, true))
                                    {
                                        Comments.SplitComment(ref nextLine, out string nextLineComment);
                                        sourceFileLine = sourceFileLine + ", " + nextLine.Substring(CppKeywords.Case.Length).Trim().TrimEnd(':');
                                        sourceFileLines[nextIndex] = "ignore";
                                    }
                                    else
                                    {
                                        if (StringHelper.RemoveWhitespace(nextLine) == CppKeywords.Default + ":")
                                        {
                                            defaultFollows = true;
                                            break;
                                        }
                                        if (nextLine.Length > 0 && !StringHelper.StartsWithOrdinal(nextLine, Comments.VbMarker))
                                        {
                                            break;
                                        }
                                    }
                                }
                                // When the stacked labels run straight into "default:", this Case
                                // line is dropped. The merged labels were already marked ignore,
                                // and the default line becomes Case Else, which covers them.
                                if (defaultFollows)
                                {
                                    return false;
                                }
                            }
                            else if (TextHelper.StartsWithToken(sourceFileLine, 0, CppKeywords.Switch, true, false, true))
                            {
                                // A switch gets its embedded assignments split out first, with the
                                // same step-back as if. Then every "goto case X" and "goto
                                // default" inside it is redirected to a label. A "CaseLabelN:"
                                // line is inserted after the target, or an existing one right
                                // after it is reused. The goto line becomes "goto CaseLabelN;" and
                                // keeps its comment.
                                info.InsideMethod = true;
                                LineClassifier.SplitEmbeddedAssignments(sourceFileLine, sourceFileLines, sourceFileLineIndex, ConditionKind.SwitchBlock, out bool switchSplit);
                                if (switchSplit)
                                {
                                    sourceFileLineIndex--;
                                    return false;
                                }
                                LineAdjustments.ConvertSwitchHeader(ref sourceFileLine);
                                info.Blocks.Push(new Block(BlockKind.SwitchBlock, TextHelper.GetIndentation(sourceFileLine)));
                                List<string> gotoLines = new List<string>();
                                BlockScanner.CollectBlockLines(sourceFileLines, CppKeywords.Goto, sourceFileLineIndex + 1, false, true, gotoLines);
                                for (int gotoIndex = 0; gotoIndex < gotoLines.Count; gotoIndex++)
                                {
                                    string gotoLine = gotoLines[gotoIndex];
                                    if (!TextHelper.StartsWithToken(gotoLine, 0, Comments.CppMarker, true, true, true))
                                    {
                                        Comments.SplitComment(ref gotoLine, out string gotoComment);
                                        if (TextHelper.StartsWithToken(gotoLine, 0, CppKeywords.Goto + " " + CppKeywords.Case + " ", true, true, true))
                                        {
                                            // caseValue keeps the case keyword: "goto case 3;"
                                            // gives "case 3", which is searched for as the line
                                            // "case 3:".
                                            string caseValue = gotoLine.Trim().Substring(CppKeywords.Goto.Length).Trim().TrimEnd(';');
                                            if (BlockScanner.FindLine(sourceFileLines, caseValue + ":", sourceFileLineIndex + 1, true, false, out int caseIndex, "", false))
                                            {
                                                string labelName;
                                                if (TextHelper.StartsWithToken(sourceFileLines[caseIndex + 1], 0, "CaseLabel", true, true, true))
                                                {
                                                    labelName = Identifiers.ReadIdentifier(sourceFileLines[caseIndex + 1], 0);
                                                }
                                                else
                                                {
                                                    // Because the counter is reset at each method
                                                    // header, the first label generated in a method is
                                                    // CaseLabel1.
                                                    info.CaseLabelCounter++;
                                                    labelName = "CaseLabel" + info.CaseLabelCounter.ToString();
                                                    sourceFileLines.Insert(caseIndex + 1, TextHelper.GetIndentation(sourceFileLines[caseIndex]) + labelName + ":");
                                                }
                                                // The goto line is searched for again by its text
                                                // rather than by a stored index, because inserting
                                                // the label line can shift it down.
                                                if (BlockScanner.FindLine(sourceFileLines, gotoLine.Trim(), sourceFileLineIndex + 1, true, false, out int gotoLineIndex, "", false))
                                                {
                                                    sourceFileLines[gotoLineIndex] = TextHelper.GetIndentation(gotoLine) + CppKeywords.Goto + " " + labelName + ";";
                                                    if (gotoComment.Length > 0)
                                                    {
                                                        sourceFileLines[gotoLineIndex] += " '" + gotoComment;
                                                    }
                                                }
                                            }
                                        }
                                        else if (gotoLine.Trim() == CppKeywords.Goto + " " + CppKeywords.Default + ";" && BlockScanner.FindLine(sourceFileLines, CppKeywords.Default + ":", sourceFileLineIndex + 1, true, false, out int defaultIndex, "", false))
                                        {
                                            string labelName;
                                            if (TextHelper.StartsWithToken(sourceFileLines[defaultIndex + 1], 0, "CaseLabel", true, true, true))
                                            {
                                                labelName = Identifiers.ReadIdentifier(sourceFileLines[defaultIndex + 1], 0);
                                            }
                                            else
                                            {
                                                info.CaseLabelCounter++;
                                                labelName = "CaseLabel" + info.CaseLabelCounter.ToString();
                                                sourceFileLines.Insert(defaultIndex + 1, TextHelper.GetIndentation(sourceFileLines[defaultIndex]) + labelName + ":");
                                            }
                                            if (BlockScanner.FindLine(sourceFileLines, gotoLine.Trim(), sourceFileLineIndex + 1, true, false, out int gotoLineIndex, "", false))
                                            {
                                                sourceFileLines[gotoLineIndex] = TextHelper.GetIndentation(gotoLine) + CppKeywords.Goto + " " + labelName + ";";
                                                if (gotoComment.Length > 0)
                                                {
                                                    sourceFileLines[gotoLineIndex] += " '" + gotoComment;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (StringHelper.RemoveWhitespace(sourceFileLine) == CppKeywords.Default + ":")
                            {
                                // default first closes the preceding case. An empty default case
                                // produces no line: the index is stepped back so the line now at
                                // this position converts next. Otherwise "default:" becomes Case
                                // Else without its colon.
                                info.InsideMethod = true;
                                LineAdjustments.CloseOpenCase(sourceFileLines, sourceFileLineIndex);
                                if (LineAdjustments.IsEmptyDefaultCase(sourceFileLines, sourceFileLineIndex))
                                {
                                    sourceFileLineIndex--;
                                    return false;
                                }
                                sourceFileLine = TextHelper.ReplaceText(sourceFileLine, CppKeywords.Default, VbKeywords.CaseElse, false, false, true);
                                sourceFileLine = sourceFileLine.TrimEnd(':');
                                MemberRegistry.Current.SetBlockDepth(info.Blocks.Count);
                                if (Statements.HasFallThrough(sourceFileLine, sourceFileLines, sourceFileLineIndex))
                                {
                                    ConversionNotes.Add(NoteKind.FallThroughFromNonEmptyCase);
                                }
                            }
                            else if (LineClassifier.IsGotoLabel(sourceFileLine))
                            {
                                // Goto labels are converted in the list by ConvertLabel, and this
                                // pass emits nothing for them.
                                Statements.ConvertLabel(ref sourceFileLine, sourceFileLines, sourceFileLineIndex);
                                return false;
                            }

                            LineAdjustments.ConvertStatementSyntax(ref sourceFileLine, sourceFileLines, sourceFileLineIndex, output, info);
                            LineAdjustments.ConvertAssignments(ref sourceFileLine);
                            LineConverter.ReplaceAliases(ref sourceFileLine, TypeScope.Current.TypeAliases);
                            LineConverter.ReplaceAliases(ref sourceFileLine, TypeScope.Current.MemberAliases);
                            // In an operator given an explicit ImpliedObject parameter, Me refers
                            // to that parameter. Me is therefore renamed, and member references
                            // are qualified with it through the registry.
                            if (info.UsesImpliedObject)
                            {
                                sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, "Me", ImpliedObjectName, true, true);
                                MemberRegistry.Current.QualifyImpliedObject(ref sourceFileLine, ImpliedObjectName, TypeScope.Current.TypeName(), isLocalDeclaration);
                            }
                            Expressions.ApplyReplacements(ref sourceFileLine, replacements, templateInfos, deferredTypeLines);
                            GlobalsModule.QualifyType(ref sourceFileLine, declaredType);
                            // goto and throw are only recased here. Their targets and expressions
                            // go through the remaining steps, and ConvertThrow handles throw
                            // later.
                            if (TextHelper.StartsWithToken(sourceFileLine, 0, "goto ", true, true, true))
                            {
                                sourceFileLine = TextHelper.ReplaceText(sourceFileLine, "goto ", "GoTo ", false, false, true);
                            }
                            if (TextHelper.StartsWithToken(sourceFileLine, 0, "throw ", true, true, true))
                            {
                                sourceFileLine = TextHelper.ReplaceText(sourceFileLine, "throw ", "Throw ", false, false, true);
                            }
                            LineConverter.ConvertCharacterLiterals(ref sourceFileLine, false);
                            LineConverter.ConvertNumericLiterals(ref sourceFileLine);
                            // Statements with no VB counterpart are dropped here.
                            if (LineConverter.IsRemovedStatement(sourceFileLine, sourceFileLines, sourceFileLineIndex))
                            {
                                return false;
                            }
                            LineConverter.ConvertNewExpressions(ref sourceFileLine);
                            LineConverter.ConvertDeleteStatements(ref sourceFileLine);
                            // Three whole-statement rewriters are tried in order, and the first
                            // one that reports rewritten ends the line's conversion. The current
                            // line is then not emitted by this loop; each rewriter receives output
                            // and sourceFileLines for its result.
                            StatementRewriter.TryRewrite(ref sourceFileLine, output, sourceFileLines, sourceFileLineIndex, closesDoWhile, out bool rewritten);
                            if (rewritten)
                            {
                                return false;
                            }
                            ExpressionRewriter.TryRewrite(ref sourceFileLine, output, sourceFileLines, sourceFileLineIndex, closesDoWhile, out rewritten);
                            if (rewritten)
                            {
                                return false;
                            }
                            Expressions.ConvertComplexAssignment(ref sourceFileLine, sourceFileLines, ref insertIndex, isLocalDeclaration, out rewritten);
                            if (rewritten)
                            {
                                return false;
                            }
                            // Expression-level conversions follow in a fixed order. Each works on
                            // the text left by the one before, so moving a step changes what later
                            // steps can match.
                            StringFunctions.ConvertStringCalls(ref sourceFileLine);
                            Expressions.ConvertIncrement(ref sourceFileLine);
                            Expressions.ConvertDecrement(ref sourceFileLine);
                            Expressions.ConvertCompoundAssignment(ref sourceFileLine);
                            Expressions.ConvertStringLiterals(ref sourceFileLine);
                            LineAdjustments.ConvertOperators(ref sourceFileLine);
                            StatementConverter.ConvertInitializers(ref sourceFileLine, sourceFileLines, sourceFileLineIndex, false);
                            StatementConverter.ConvertAddressOf(ref sourceFileLine);
                            StatementConverter.ConvertDereference(ref sourceFileLine);
                            LineClassifier.TrackDeclaration(sourceFileLine);
                            LineConverter.ConvertSizeof(ref sourceFileLine);
                            StringFunctions.ConvertStringDeclarations(ref sourceFileLine, isLocalDeclaration);
                            LineConverter.ConvertThis(ref sourceFileLine);
                            // In a method with static locals, ConvertStaticLocals may take the
                            // declaration and writes to output itself, tracking
                            // StaticLocalsEmitted on info. A handled line is emitted as it now
                            // stands.
                            if (info.NeedsStaticLocals)
                            {
                                LineConverter.ConvertStaticLocals(ref sourceFileLine, output, ref info.StaticLocalsEmitted, out bool staticLocalHandled);
                                if (staticLocalHandled)
                                {
                                    return true;
                                }
                            }
                        }

                        // Method headers skip this type conversion; ConvertMethodHeader has
                        // already converted their parameter and return types.
                        if (!LineClassifier.IsMethodKind(lineKind))
                        {
                            Preparation.ConvertTypes(ref sourceFileLine, isFieldDeclaration);
                        }

                        if (lineKind == LineKind.Other || lineKind == LineKind.FieldDeclaration)
                        {
                            if (App.IsSnippet)
                            {
                                SnippetTracker.Record(sourceFileLine);
                            }
                            Expressions.ConvertMemberAccess(ref sourceFileLine);
                            List<string> declarations = null;
                            string originalLine = sourceFileLine;
                            // A declaration list such as "int a, b" may be split into separate
                            // declarations. For fields the expanded lines go into the list and
                            // this line is dropped. For locals, the rewritten current line is
                            // still emitted.
                            LineAdjustments.SplitDeclarations(ref sourceFileLine, ref declarations, isFieldDeclaration);
                            if (declarations != null)
                            {
                                LineAdjustments.ExpandDeclarations(ref sourceFileLine, originalLine, declarations, isLocalDeclaration, sourceFileLines, ref insertIndex);
                                if (!isLocalDeclaration)
                                {
                                    return false;
                                }
                            }
                        }

                        if (lineKind == LineKind.Other || lineKind == LineKind.MethodHeader || lineKind == LineKind.FieldDeclaration)
                        {
                            TypeNames.ConvertBuiltInTypes(ref sourceFileLine, lineKind == LineKind.MethodHeader, info.CurrentNamespace, "");
                        }

                        LineConverter.ConvertScopeOperator(ref sourceFileLine);
                        ArrayHandling.ConvertArrayAccess(ref sourceFileLine, identifierUsage);
                        ArrayHandling.ReplaceSelfReferences(ref sourceFileLine, "Me");

                        if (lineKind == LineKind.Other || lineKind == LineKind.FieldDeclaration)
                        {
                            // Member and static-member qualification applies only inside a type.
                            // Local and field declarations are flagged so the declared name is
                            // handled as such.
                            if (TypeScope.Current.TypeDepth > 0)
                            {
                                LineConverter.QualifyMembers(ref sourceFileLine, TypeScope.Current.BaseTypeNames, info.IsStaticMethod, "", isLocalDeclaration | isFieldDeclaration);
                                LineConverter.QualifyStaticMembers(ref sourceFileLine, info.IsStaticMethod);
                            }
                        }

                        if (lineKind == LineKind.Other || lineKind == LineKind.FieldDeclaration)
                        {
                            // With smart-pointer types registered, references are qualified in an
                            // extra first pass (firstPass true) before comparisons are converted.
                            // The second pass after comparisons always runs. Either pass can
                            // replace the line with "ignore" to drop it.
                            if (MemberRegistry.Current.HasSmartPointerTypes)
                            {
                                QualifyVariableReferences(ref sourceFileLine, info, lineKind, isLocalDeclaration, out bool ignoreLine, true);
                                if (ignoreLine)
                                {
                                    return false;
                                }
                                if (!info.InsideInterface && lineKind == LineKind.Other)
                                {
                                    QualifyMethodCalls(ref sourceFileLine, info, lineKind, isLocalDeclaration, identifierUsage, true);
                                }
                            }
                        }

                        LineConverter.ConvertComparisons(ref sourceFileLine);

                        if (lineKind == LineKind.Other || lineKind == LineKind.FieldDeclaration)
                        {
                            // Equality operators are converted only when "==" or "!=" appears in
                            // the line.
                            if (StringHelper.IndexOfOrdinal(sourceFileLine, "==") > -1 || StringHelper.IndexOfOrdinal(sourceFileLine, "!=") > -1)
                            {
                                StatementConverter.ConvertEqualityOperators(ref sourceFileLine);
                            }
                        }

                        if (lineKind == LineKind.Other || lineKind == LineKind.FieldDeclaration)
                        {
                            QualifyVariableReferences(ref sourceFileLine, info, lineKind, isLocalDeclaration, out _, false);
                            if (sourceFileLine == "ignore")
                            {
                                return false;
                            }
                            if (!info.InsideInterface && lineKind == LineKind.Other)
                            {
                                QualifyMethodCalls(ref sourceFileLine, info, lineKind, isLocalDeclaration, identifierUsage, false);
                            }
                            LineConverter.ConvertDestructorCalls(ref sourceFileLine, info.HasDestructor);
                            StringFunctions.ConvertStringComparisons(ref sourceFileLine);
                            // Condition rewriting applies only to lines flagged as if, else if or
                            // while headers.
                            if (isConditionStatement)
                            {
                                LineConverter.ConvertConditions(ref sourceFileLine);
                            }
                            LineConverter.ConvertCasts(ref sourceFileLine);
                            LineConverter.ConvertArrays(ref sourceFileLine);
                            Expressions.ConvertCalls(ref sourceFileLine);
                            Expressions.ConvertIndexers(ref sourceFileLine);
                            StringFunctions.ConvertStringMembers(ref sourceFileLine);
                        }

                        // ConvertRemainingSyntax can also replace the line with "ignore" to drop
                        // it.
                        StatementConverter.ConvertRemainingSyntax(ref sourceFileLine, lineKind, output, sourceFileLines, ref insertIndex, info);
                        if (sourceFileLine == "ignore")
                        {
                            return false;
                        }

                        if (lineKind == LineKind.Other || lineKind == LineKind.FieldDeclaration)
                        {
                            LineAdjustments.ConvertStringConcatenation(ref sourceFileLine);
                        }

                        // The placeholder becomes '&' only after concatenation and operator
                        // conversions have run, so none of those steps see it as an operator.
                        sourceFileLine = sourceFileLine.Replace("ConverterTempAmpersand", "&");
                        LineAdjustments.RestoreSpecialTokens(ref sourceFileLine);

                        if (lineKind == LineKind.Other)
                        {
                            // Statement lines get their ending converted last. A standalone call
                            // written to output by TryConvertStandaloneCall is not emitted again,
                            // and a converted throw is emitted at once.
                            LineConverter.ConvertStatementEnd(ref sourceFileLine);
                            if (Expressions.TryConvertStandaloneCall(ref sourceFileLine, output))
                            {
                                return false;
                            }
                            if (LineConverter.ConvertThrow(ref sourceFileLine))
                            {
                                return true;
                            }
                        }
                    }

                    LineAdjustments.FinishLine(ref sourceFileLine);
                    LineConverter.ConvertRemaining(ref sourceFileLine);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // An exception on one line is reported through ConversionNotes into output, and
                // the loop moves on to the next line, so a failing line does not stop the file.
                ConversionNotes.AppendError(output, isFragment, ex);
            }
        }

        // A whole-file pass writes any deferred type-level lines that are still held, then the
        // last queued directives, after the final line.
        if (!isFragment)
        {
            AppendDeferredLines(output, deferredTypeLines);
            if (pendingDirectives.Count > 0)
            {
                LineConverter.FlushDirectives(pendingDirectives, output, GlobalsModule.IsActive(output), ref openDirectiveCount);
            }
        }

        if (timingEnabled)
        {
            TimingLog.LogTotal(filePath, Environment.TickCount - startTickCount, "MP");
        }

        // Fragments return only the converted body; imports and header text are assembled only for
        // whole files.
        if (isFragment)
        {
            return result.ToString();
        }

        // Imports required by renames are appended to the header, separated by a line break when
        // the header already has text.
        string imports = info.Renames.GetImports(headerOutput);
        if (imports.Length > 0)
        {
            if (headerOutput.Length == 0)
            {
                headerOutput.Append(imports);
            }
            else
            {
                headerOutput.Append("\r\n" + imports);
            }
        }

        // The header is joined to the body with one blank line; leading line breaks of the body
        // are trimmed so exactly one blank line separates them. A file with a header but no body
        // returns the header only for snippets, and "" otherwise.
        CPlusToVBConverter.HelperCode.AddImports(headerOutput.ToString());
        if (headerOutput.Length > 0)
        {
            if (result.Length > 0)
            {
                return headerOutput.ToString() + "\r\n\r\n" + result.ToString().TrimStart('\r', '\n');
            }
            if (App.IsSnippet)
            {
                return headerOutput.ToString();
            }
            return "";
        }

        return result.ToString();
    }

    /// <summary>
    /// Returns info and TypeScope to "not inside a method". It is called when a method body closes
    /// and when a type closes, so flags from one method do not carry into the next. Blocks, access
    /// state and DeferredDelegates are left untouched.
    /// </summary>
    private static void ResetMethodState(ConverterInfo info)
    {
        TypeScope.Current.ResetMethod();
        info.InsideMethod = false;
        info.MethodName = "";
        info.HasDestructor = false;
        info.SignatureAdjusted = false;
        info.UsesImpliedObject = false;
        info.ReturnsByReference = false;
        info.IsStaticMethod = false;
        info.NeedsStaticLocals = false;
        info.StaticLocalsEmitted = false;
        info.CallsBaseDispose = false;
        info.ReturnConverter = null;
        LocalVariables.ClearAll();
    }

    /// <summary>
    /// Writes the deferred type-level lines after one blank line, then clears the set, so each
    /// batch is written once. This happens at a type's closing brace before its End line, and for
    /// whole files after the last line. The set already rejects identical lines.
    /// </summary>
    private static void AppendDeferredLines(StringBuilder output, HashSet<string> deferredTypeLines)
    {
        if (deferredTypeLines.Count > 0)
        {
            output.Append("\r\n");
            foreach (string deferredLine in deferredTypeLines)
            {
                output.Append("\r\n" + deferredLine);
            }
            deferredTypeLines.Clear();
        }
    }

    /// <summary>
    /// Rewrites method references in the line through MemberRegistry, in this order: the current
    /// type's methods, each registered base class (with the base flag true), outer-type methods,
    /// constructor calls and qualified references. Base classes are consulted only inside a type.
    /// firstPass tells the registry which of MainPass's two qualification passes is running.
    /// </summary>
    private static void QualifyMethodCalls(ref string sourceFileLine, ConverterInfo info, LineKind lineKind, bool isLocalDeclaration, Dictionary<string, List<int>> identifierUsage, bool firstPass)
    {
        bool isDeclaration = isLocalDeclaration || lineKind == LineKind.FieldDeclaration;
        MemberRegistry.Current.RenameMethodReferences(ref sourceFileLine, TypeScope.Current.TypeName(), false, isDeclaration, identifierUsage, firstPass, info.IsStaticMethod);
        if (TypeScope.Current.TypeName().Length > 0)
        {
            HashSet<string> baseClassNames = MemberRegistry.Current.BaseClassNames;
            if (baseClassNames != null)
            {
                foreach (string baseClassName in baseClassNames)
                {
                    MemberRegistry.Current.RenameMethodReferences(ref sourceFileLine, baseClassName, true, isDeclaration, identifierUsage, firstPass, info.IsStaticMethod);
                }
            }
        }
        MemberRegistry.Current.RenameOuterMethodReferences(ref sourceFileLine, TypeScope.Current.TypeName(), isDeclaration, identifierUsage, firstPass, info.IsStaticMethod);
        MemberRegistry.Current.RenameConstructorCalls(ref sourceFileLine, TypeScope.Current.TypeName(), TypeScope.Current.BaseTypeNames, isDeclaration, identifierUsage, firstPass, info.IsStaticMethod);
        MemberRegistry.Current.RenameQualifiedMethodReferences(ref sourceFileLine, TypeScope.Current.TypeName(), isDeclaration, identifierUsage, firstPass, info.IsStaticMethod);
    }

    /// <summary>
    /// Same sequence as QualifyMethodCalls, for fields: the current type, then each base class,
    /// outer types and qualified references. Locals are renamed only for statement lines. When a
    /// rename leaves the line as "ignore", ignoreLine reports that the line must be dropped.
    /// </summary>
    private static void QualifyVariableReferences(ref string sourceFileLine, ConverterInfo info, LineKind lineKind, bool isLocalDeclaration, out bool ignoreLine, bool firstPass)
    {
        bool isDeclaration = isLocalDeclaration || lineKind == LineKind.FieldDeclaration;
        MemberRegistry.Current.RenameFieldReferences(ref sourceFileLine, TypeScope.Current.TypeName(), false, isDeclaration, firstPass, info.IsStaticMethod);
        if (TypeScope.Current.TypeName().Length > 0)
        {
            HashSet<string> baseClassNames = MemberRegistry.Current.BaseClassNames;
            if (baseClassNames != null)
            {
                foreach (string baseClassName in baseClassNames)
                {
                    MemberRegistry.Current.RenameFieldReferences(ref sourceFileLine, baseClassName, true, isDeclaration, firstPass, info.IsStaticMethod);
                }
            }
        }
        MemberRegistry.Current.RenameOuterFieldReferences(ref sourceFileLine, TypeScope.Current.TypeName(), isDeclaration, firstPass, info.IsStaticMethod);
        MemberRegistry.Current.RenameQualifiedFieldReferences(ref sourceFileLine, TypeScope.Current.TypeName(), isDeclaration, firstPass, info.IsStaticMethod);
        if (lineKind == LineKind.Other)
        {
            MemberRegistry.Current.RenameLocalReferences(ref sourceFileLine, isLocalDeclaration, firstPass);
        }
        if (sourceFileLine == "ignore")
        {
            ignoreLine = true;
            return;
        }
        ignoreLine = false;
    }

    /// <summary>
    /// Second pass over the VB text produced by MainPass. Empty namespaces are removed first. Each
    /// line is then cleaned up: comments are formatted, orphaned method implementations are
    /// relocated or reported, continued lines are joined, and single-line Ifs are merged when
    /// options ask for it. The text then gets final cleanup, Option Infer and header text, plus a
    /// closing End Namespace when a default namespace was opened.
    /// </summary>
    public static string FinalPass(string input, HashSet<string> duplicatedClasses, string filePath, bool isTopLevel = false)
    {
        int startTickCount = Environment.TickCount;

        StringBuilder result = new StringBuilder();

        if (App.IsSnippet) OrphanedMethods.Prepare();

        // lineNumber is the index of a line to be appended onto the previous output line by
        // single-line If merging; it is -1 when no merge is pending. storedBlockComment holds the
        // comment to place after that merged text.
        int lineNumber = -1;
        string storedBlockComment = "";

        // Passed by ref to the orphaned-method and line-joining helpers, and reset to the loop
        // index on every ordinary step.
        int sectionIndex = -1;

        List<string> sourceFileLines = new List<string>(TextHelper.SplitLines(input));
        RemoveEmptyNamespaces(sourceFileLines);

        // NamespaceAdded becomes true at the first Namespace line or at the first type
        // declaration. ShouldAddNamespaceEnd is set only when this pass opened the default
        // namespace itself; later lines are then indented and the namespace is closed at the end.
        bool NamespaceAdded = false;
        bool ShouldAddNamespaceEnd = false;

        int loopCount = 0;

        bool timingEnabled = TimingLog.IsEnabled;
        int sourceFileLineIndex = -1;

        // Runs past the last line only for snippets with orphaned methods pending. AppendPending
        // receives the list and sectionIndex to add them, and the ordinary step then resumes over
        // what was added.
        while (sourceFileLineIndex < sourceFileLines.Count - 1 || App.IsSnippet && OrphanedMethods.HasPending)
        {
            if (App.CancelRequested) return "";

            if (sourceFileLineIndex < sourceFileLines.Count - 1)
            {
                sourceFileLineIndex++;
                sectionIndex = sourceFileLineIndex;
            }
            else if (App.IsSnippet && sourceFileLineIndex == sourceFileLines.Count - 1 && OrphanedMethods.HasPending)
            {
                OrphanedMethods.AppendPending(sourceFileLines, ref sectionIndex, duplicatedClasses);
                continue;
            }

            string sourceFileLine = sourceFileLines[sourceFileLineIndex].TrimEnd('\r');

            if (sourceFileLine == "ignore") continue; // for deleted line abstraction

            if (timingEnabled)
            {
                TimingLog.LogLine( sourceFileLine, "FinalPass", filePath, false );
            }

            ConversionNotes.ResetLine( );

            string lineComment = "";

            try
            {
                bool appendLineComment = false;
                // Blank lines skip all conversion and are written as they are, after tab handling.
                if (sourceFileLine.Trim().Length > 0)
                {
                    bool isDuplicateOrOrphaned = false;
                    if (!App.IsSnippet)
                    {
                        // Outside snippets, method implementations found outside their types are
                        // handled first; a true result means the line was consumed. A duplicate or
                        // an orphan that has no home gets a "not found" note and is written
                        // without further conversion.
                        if (OrphanedMethods.HandleMethodImplementationsOutsideTypeDeclarations(ref sourceFileLine, sourceFileLines, ref sectionIndex, out isDuplicateOrOrphaned))
                        {
                            continue; // Don't append a converted blank line.
                        }

                        if (isDuplicateOrOrphaned)
                        {
                            ConversionNotes.Add(NoteKind.MethodImplementationNotFound);
                            ConversionNotes.AppendTo(result);
                        }
                    }

                    if (!isDuplicateOrOrphaned)
                    {
                        if (TextHelper.StartsWithToken(sourceFileLine, 0, Comments.VbMarker, true, true, true))
                        {
                            // VB comment lines are formatted. In snippets, a comment directly
                            // above an implementation that is being relocated is dropped.
                            if (App.IsSnippet && OrphanedMethods.IsAboveRelocatedImplementation(sourceFileLines, sourceFileLineIndex))
                            {
                                continue;
                            }
                            appendLineComment = true;
                            CommentFormatter.Convert( ref sourceFileLine, ref lineComment );
                        }
                        else if (!TextHelper.StartsWithToken(sourceFileLine, 0, '#', true))
                        {
                            // In trial mode, conversion stops once TrialLimitReached returns true
                            // for the running count of converted code lines. Top-level calls are
                            // not counted.
                            if (!isTopLevel && App.IsTrialVersion)
                            {
                                if (App.TrialLimitReached(++loopCount, result)) break;
                            }

                            App.CheckLine(sourceFileLine);

                            Comments.SplitComment( ref sourceFileLine, out lineComment );

                            MarkPartialClass(ref sourceFileLine, duplicatedClasses);

                            // With a default namespace configured, "Namespace X" is opened before
                            // the first type or delegate declaration, unless the file opened a
                            // Namespace of its own first. Detection looks for " Class ", "
                            // Structure ", " Interface ", " Enum " or " Delegate " in the trimmed
                            // line.
                            if (Options.LanguageOptions.DefaultNamespace.Length > 0 && !NamespaceAdded)
                            {
                                String trimmedLine = sourceFileLine.TrimStart( );
                                if (StringHelper.StartsWithOrdinal( trimmedLine, "Namespace " ))
                                {
                                    NamespaceAdded = true;
                                }
                                else if (StringHelper.IndexOfOrdinal( trimmedLine, " Class " ) > -1 || StringHelper.IndexOfOrdinal( trimmedLine, " Structure " ) > -1 || StringHelper.IndexOfOrdinal( trimmedLine, " Interface " ) > -1 || StringHelper.IndexOfOrdinal( trimmedLine, " Enum " ) > -1 || StringHelper.IndexOfOrdinal( trimmedLine, " Delegate " ) > -1)
                                {
                                    result.Append( "\r\nNamespace " + Options.LanguageOptions.DefaultNamespace );
                                    NamespaceAdded = true;
                                    ShouldAddNamespaceEnd = true;
                                }
                            }

                            // A bare Do whose matching "Loop While" condition is a single
                            // identifier starting with the temporary-flag prefix needs that flag
                            // declared. A "Dim flag As Boolean" line is written before the Do at
                            // its indentation.
                            if (sourceFileLine.Trim() == "Do")
                            {
                                int loopEnd = LoopScanner.FindLoopEnd(sourceFileLines, sourceFileLineIndex);
                                if (loopEnd > -1)
                                {
                                    String condition = sourceFileLines[loopEnd].TrimStart().Substring( "Loop While ".Length ).Trim();
                                    if (StringHelper.StartsWithOrdinal( condition, SourceLayout.TempFlagPrefix ) && Identifiers.IsIdentifier( condition )) {
                                        String newVariableLine = TextHelper.GetIndentation(sourceFileLine) + "Dim " + condition + " As Boolean";
                                        newVariableLine = TextHelper.NormalizeIndentation(newVariableLine);
                                        result.Append( "\r\n" + newVariableLine );
                                    }
                                }
                            }

                            // A remaining sizeof gets a note. Only lines without sizeof are
                            // offered for relocation, and only when their comment holds the
                            // orphaned-implementation marker appended by ConvertMethodHeader. A
                            // relocated line is not written here.
                            if (TextHelper.IndexOfToken(sourceFileLine, "sizeof", 0, true) > -1) {
                                ConversionNotes.Add(NoteKind.NoEquivalentToSizeOf);
                            }
                            else if (lineComment.Contains( "Dorbevo Orphaned Method Implementation" ) && OrphanedMethods.RelocateImplementation( ref sourceFileLine, ref lineComment, sourceFileLines, sourceFileLineIndex ))
                            {
                                continue;
                            }

                            // A line joined with its continuation is not written now. If it was
                            // the line scheduled for If merging, the merge target moves to the
                            // next index.
                            if (LineSearch.JoinContinuedLine(sourceFileLine, sourceFileLines, ref sectionIndex, lineComment))
                            {
                                if (lineNumber == sourceFileLineIndex)
                                {
                                    lineNumber++;
                                }
                                continue;
                            }

                            LineAdjustments.ConvertIncrementStatements(ref sourceFileLine);
                            LineAdjustments.ConvertCompoundAssignments(ref sourceFileLine, false);
                            if (StringHelper.IndexOfOrdinal(sourceFileLine, "MyBase[") > -1)
                            {
                                sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, "MyBase[", "MyBase.Item(", true, true);
                            }
                            ArrayHandling.ConvertArrayAccess(ref sourceFileLine, null);
                            KeywordCasing.Apply(ref sourceFileLine);
                            LineConverter.ConvertComparisons(ref sourceFileLine);
                            LineAdjustments.ConvertNothingComparisons(ref sourceFileLine);
                            LineAdjustments.ConvertLogicalOperators(ref sourceFileLine);
                            LineAdjustments.ConvertBitwiseOperators(ref sourceFileLine);
                            TypeConversions.Simplify(ref sourceFileLine);
                            LineSearch.ConvertAssignmentsInConditions(ref sourceFileLine);
                            LineAdjustments.SimplifyParentheses(ref sourceFileLine);

                            // "Do While True" becomes a plain "Do" at the same indentation.
                            if (sourceFileLine.Trim( ) == "Do While True")
                            {
                                sourceFileLine = TextHelper.GetIndentation(sourceFileLine) + "Do";
                            }

                            if (Options.VBOptions.ConvertToShortCircuit)
                            {
                                LineAdjustments.ConvertToShortCircuit(ref sourceFileLine);
                            }

                            // Merging looks ahead only when no merge is pending (lineNumber -1).
                            // It sets lineNumber to the line to pull up and can move that line's
                            // comment into storedBlockComment.
                            if (Options.VBOptions.SingleLineIfStatements && lineNumber == -1)
                            {
                                LineAdjustments.MergeWithNextLine(sourceFileLine, sourceFileLines, sourceFileLineIndex, ref lineNumber, ref lineComment, out storedBlockComment);
                            }

                            LineAdjustments.FixSpacing(ref sourceFileLine);
                            ExpressionFixer.FinalizeLine(ref sourceFileLine);
                            ConversionNotes.AppendTo(result);
                        }

                        // Once this pass has opened the default namespace, every following line,
                        // comments and directives included, is indented one more unit.
                        if (ShouldAddNamespaceEnd)
                        {
                            sourceFileLine = SourceLayout.IndentUnit + sourceFileLine;
                        }

                        sourceFileLine = TextHelper.NormalizeIndentation(sourceFileLine);
                    }
                }

                // Tab handling and comment formatting apply to every line, blank ones included.
                // Inline comment conversion skips comment lines and directives.
                StatementConverter.FixTabs( ref sourceFileLine );

                if (appendLineComment)
                {
                    sourceFileLine = Options.VBOptions.FormatComment( sourceFileLine );
                }

                if (!appendLineComment && !TextHelper.StartsWithToken(sourceFileLine, 0, '#', true))
                {
                    Options.VBOptions.ConvertInlineComments(ref sourceFileLine, sourceFileLines, sourceFileLineIndex);
                }

                // The global-scope placeholder prefix is replaced by "Globals." as a whole word.
                // The '.' and length tests only skip lines that cannot contain it.
                if (sourceFileLine.IndexOf('.') > -1 && sourceFileLine.Length > "DorbevoGlobalScope".Length)
                {
                    sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, "DorbevoGlobalScope.", "Globals.", true, true);
                }

                // The first line is written without a line break. A line whose index equals
                // lineNumber is trimmed and appended to the previous line after a space, followed
                // by the stored comment, and the pending merge is cleared. Every other line starts
                // a new line.
                if (result.Length == 0)
                {
                    result.Append(sourceFileLine);
                }
                else if ( sourceFileLineIndex == lineNumber )
                {
                    result.Append(" " + sourceFileLine.Trim());
                    if (storedBlockComment.Length > 0)
                    {
                        result.Append(" " + Comments.VbMarker + storedBlockComment);
                        storedBlockComment = "";
                    }
                    lineNumber = -1;
                }
                else
                {
                    result.Append("\r\n" + sourceFileLine);
                }

                // The line comment goes after the line's text and any merged text, formatted by
                // the VB options.
                if (lineComment.Length > 0)
                {
                    result.Append(" " + Options.VBOptions.FormatComment( Comments.VbMarker + lineComment ));
                }
            }
            catch
            {
                // Any failure on a line writes an error note and the loop continues with the next
                // line.
                ConversionNotes.AppendFinalPassError(result);
            }
        }

        result.Replace("VBTargetTempConditionalFlag_", ""); // remove now unneeded constants for #define, #if, #ifdef, & #ifndef preprocessor directives.
        string convertedText = result.ToString();

        // Non-snippet output always ends with CRLF before cleanup. Option Infer On is prepended
        // when needed, and header text is prepended afterwards, so the header precedes Option
        // Infer. End Namespace goes after everything else.
        if (!App.IsSnippet && !StringHelper.EndsWithOrdinal( convertedText, "\r\n" )) convertedText += "\r\n";

        OutputCleanup.Clean( ref convertedText );

        if (LineAdjustments.NeedsOptionInfer) convertedText = "Option Infer On\r\n\r\n" + convertedText;

        if (timingEnabled)
        {
            TimingLog.LogTotal( filePath, Environment.TickCount - startTickCount, "FP" );
        }

        if (!App.IsSnippet && Options.VBOptions.HeaderText.Length > 0) convertedText = Options.VBOptions.HeaderText + convertedText;

        if (ShouldAddNamespaceEnd) return convertedText + "\r\nEnd Namespace";

        return convertedText;
    }

    /// <summary>
    /// Converts a method, operator, indexer, property or function-pointer header and pushes the
    /// block for its body. The out flags tell MainPass what to do: skipLine drops the header,
    /// commentedOut emits it commented, and a non-empty linesToInsert replaces it with those lines
    /// (needsEndIf asks for an #End If after the body). It also fills info's per-method state:
    /// name, static flag, return converter, implied-object use and destructor flag.
    /// </summary>
    private static void ConvertMethodHeader(ref string sourceFileLine, ConverterInfo info, ref LineKind lineKind, bool useGlobalsModule, ref StringBuilder output, StringBuilder result, List<string> sourceFileLines, ref int sourceFileLineIndex, ref int insertIndex, bool hasBody, string attributeText, string attributeRemainder, bool isFunctionPointer, Dictionary<string, TemplateInfo> templateInfos, ref string lineComment, out bool skipLine, out bool commentedOut, List<string> linesToInsert, out bool needsEndIf)
    {
        skipLine = false;
        commentedOut = false;
        needsEndIf = false;
        info.CaseLabelCounter = 0;

        // A deleted function (= delete) is emitted commented out, and its line comment is
        // discarded.
        if (LineClassifier.IsDeletedFunction( sourceFileLine ))
        {
            commentedOut = true;
            sourceFileLine = Comments.CommentOut(sourceFileLine);
            lineComment = "";
            return;
        }

        LineConverter.PrepareMethodHeader( ref sourceFileLine, ref lineKind, sourceFileLines, sourceFileLineIndex );

        // An implementation outside its type that duplicates an earlier one is skipped entirely.
        bool isOutsideType = OrphanedMethods.IsImplementationOutsideType( lineKind, sourceFileLine );
        if (isOutsideType && LineClassifier.IsDuplicateImplementation( sourceFileLine, sourceFileLines, sourceFileLineIndex ))
        {
            skipLine = true;
            return;
        }

        // Top-level free functions go to the globals module when useGlobalsModule is set.
        // Implementations outside their type go to result, where FinalPass finds them by the
        // marker added further down.
        if (useGlobalsModule && TypeScope.Current.TypeDepth == 0 && !info.InsideInterface && !isOutsideType && !isFunctionPointer)
        {
            GlobalsModule.Activate(ref output);
        }
        else if (isOutsideType)
        {
            output = result;
        }

        string typeName = TypeScope.Current.TypeName();
        LineConverter.ProcessMethodDeclaration( ref sourceFileLine, ref lineKind, true, sourceFileLines, ref sourceFileLineIndex, output, ref insertIndex, hasBody, typeName, info.EnclosingTypeName, attributeText, Identifiers.GetLastSegment( info.CurrentNamespace, -1 ), out bool alreadyHandled, out bool stopProcessing, out info.MethodName, out bool implementationNotFound, out bool isExternalDeclaration, linesToInsert, out needsEndIf, null );

        bool isPrototype = false;
        bool isConstructor = false;
        bool isDestructor = false;

        // Function-pointer, conversion-operator and signature conversion run only when
        // ProcessMethodDeclaration neither handled the line nor stopped processing.
        if (!alreadyHandled && !stopProcessing)
        {
            if (isFunctionPointer)
            {
                LineConverter.ConvertFunctionPointer( ref sourceFileLine, sourceFileLines, ref insertIndex, info.InsideMethod, false, false, info.DefaultAccess );
            }
            if (LineClassifier.IsFunctionPointer( sourceFileLine ) && LineClassifier.IsConversionOperator( sourceFileLine, out string conversionTarget ))
            {
                StatementConverter.ConvertConversionOperator( ref sourceFileLine, ref conversionTarget, info, sourceFileLines, sourceFileLineIndex, ref insertIndex, output, info.DefaultAccess );
            }
            LineConverter.ConvertMethodSignature( ref sourceFileLine, lineKind, true, sourceFileLines, sourceFileLineIndex, typeName, out stopProcessing, out info.MethodName, out isPrototype, out isConstructor, implementationNotFound, out info.CallsBaseDispose, out bool isInline, out isDestructor );
        }

        // ProcessMethodDeclaration asked for replacement lines. Nothing else is changed here;
        // MainPass inserts the lines and drops this header.
        if (linesToInsert.Count > 0)
        {
            return;
        }

        // A destructor converted to "Sub Dispose()" implements IDisposable.Dispose, unless the
        // registry says the type already implements Dispose. HasDestructor is passed to
        // ConvertDestructorCalls for the following lines.
        if (isDestructor && StringHelper.EndsWithOrdinal( sourceFileLine, " Sub Dispose()" ))
        {
            TypeInfo currentType = MemberRegistry.Current.CurrentTypeInfo;
            if (currentType == null || !currentType.ImplementsDispose)
            {
                sourceFileLine = sourceFileLine + " Implements IDisposable.Dispose";
            }
        }

        if (isDestructor)
        {
            info.HasDestructor = true;
        }

        if (alreadyHandled)
        {
            skipLine = true;
            return;
        }

        // Only headers with a body are marked as method starts; prototypes, function pointers and
        // external declarations are not.
        if (!isFunctionPointer && !isPrototype && !isExternalDeclaration)
        {
            LineConverter.MarkMethodStart( sourceFileLines, sourceFileLineIndex );
        }

        // An indexer operator is handled as a property and never as an operator.
        bool isIndexer = LineClassifier.IsIndexerOperator( sourceFileLine );
        bool isOperator = !isIndexer && TextHelper.StartsWithToken( info.MethodName, 0, CppKeywords.Operator, false, false, true );
        BlockKind blockKind = BlockKind.UnknownBlock;

        // Only a header with a body opens a method. InsideMethod is set, and a block is pushed
        // unless the kind stays unknown; its kind decides the End line.
        if (!isPrototype && !isFunctionPointer && !isExternalDeclaration)
        {
            info.InsideMethod = true;
            if (isOutsideType && LineConverter.IsMemberOutsideType)
            {
                // the body sees the members of its type as it does inside the type (the type's key taken relative to the namespace)
                string ownerKey = MemberRegistry.Current.ResolveTypeKey(LineConverter.CurrentMethodOwner);
                // Example: inside namespace N, the owner key "N.Widget" is registered as "Widget".
                // A key without the "N." prefix, or equal to it, falls back to CurrentMethodOwner
                // as written. The method's closing brace exits this scope again through
                // InsideOwnerType.
                string namespacePrefix = TypeScope.Current.NamespaceName.Length > 0 ? TypeScope.Current.NamespaceName + "." : "";
                TypeInfo owner = MemberRegistry.Current.FindTypeByKey(ownerKey);
                TypeScope.Current.RegisterType(ownerKey.StartsWith(namespacePrefix) && ownerKey.Length > namespacePrefix.Length ? ownerKey.Substring(namespacePrefix.Length) : LineConverter.CurrentMethodOwner, null, TypeKind.ClassType, owner != null ? owner.BaseTypes : null, null, false, false);
                info.InsideOwnerType = true;
            }

            // Destructors become Sub blocks. So do method headers that contain void, start with
            // '~' or "virtual ~", contain "::~", or start with the method name followed by '(' (no
            // return type). Other method headers become Function blocks.
            if (isDestructor)
            {
                blockKind = BlockKind.SubBlock;
            }
            else if (isIndexer)
            {
                blockKind = BlockKind.PropertyBlock;
            }
            else if (isOperator)
            {
                blockKind = BlockKind.OperatorBlock;
            }
            else
            {
                switch (lineKind)
                {
                    case LineKind.APIDeclaration:
                    case LineKind.MethodHeader:
                        if (TextHelper.IndexOfToken( sourceFileLine, CppKeywords.Void, 0, true ) > -1 || TextHelper.StartsWithToken( sourceFileLine, 0, '~', true ) || TextHelper.StartsWithToken( sourceFileLine, 0, CppKeywords.Virtual + " ~", true, true, true ) || sourceFileLine.Contains( "::~" ) || StringHelper.StartsWithOrdinal( StringHelper.RemoveWhitespace( sourceFileLine ), info.MethodName + "(" ))
                        {
                            blockKind = BlockKind.SubBlock;
                        }
                        else
                        {
                            blockKind = BlockKind.FunctionBlock;
                        }
                        break;
                    case LineKind.DeclspecProperty:
                        blockKind = BlockKind.PropertyBlock;
                        break;
                }
            }

            if (blockKind != BlockKind.UnknownBlock)
            {
                info.Blocks.Push(new Block(blockKind, TextHelper.GetIndentation(sourceFileLine)));
            }
        }

        // When processing stops, the only further change is for a missing implementation. Snippets
        // comment the header out with a note. Files append a fixed marker text, the type's source
        // location, '-' and the method name after the commented header.
        if (stopProcessing)
        {
            if (implementationNotFound)
            {
                if (App.IsSnippet)
                {
                    ConversionNotes.Add(NoteKind.MethodImplementationNotFound);
                    sourceFileLine = Comments.CommentOut(sourceFileLine);
                }
                else
                {
                    sourceFileLine = Comments.CommentOut(sourceFileLine) + "Dorbevo Method Implementation Not Found" + TypeScope.Current.SourceLocation + "-" + info.MethodName;
                }
                commentedOut = true;
            }
            return;
        }

        List<string> extraLines = new List<string>();
        // C++ static becomes Shared. On a function pointer it is removed instead and isStatic is
        // cleared. info.IsStaticMethod records the result for qualifying members in the body.
        bool isStatic = TextHelper.IndexOfTokenExact( sourceFileLine, CppKeywords.Static, 0, false, true ) > -1;
        if (isStatic)
        {
            if (isFunctionPointer)
            {
                sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, CppKeywords.Static + " ", "", false, true);
                isStatic = false;
            }
            else
            {
                sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, CppKeywords.Static, VbKeywords.Shared, false, true);
            }
        }
        info.IsStaticMethod = isStatic;

        bool isVirtual = TextHelper.IndexOfToken( sourceFileLine, CppKeywords.Virtual, 0, true ) > -1;
        int templateParameterCount = LineClassifier.CountTemplateParameters( sourceFileLine );

        // Converts the parameter list and return type. It also sets NeedsStaticLocals,
        // ReturnsByReference and SignatureAdjusted on info, and returns returnTypeInfo for the
        // return converter below.
        StatementConverter.ConvertParameters( ref sourceFileLine, sourceFileLines, ref sourceFileLineIndex, ref insertIndex, output, info.MethodName, isIndexer, out info.NeedsStaticLocals, extraLines, typeName, TypeScope.Current.BaseTypeNames, isPrototype, isStatic, attributeRemainder, info.TemplateDeclaration, out info.ReturnsByReference, lineKind, isOperator, isConstructor, TypeScope.Current.Overloads, templateInfos, info.DefaultAccess, false, out info.SignatureAdjusted, out ReturnTypeInfo returnTypeInfo, info, "" );

        // Methods other than Main and constructors may be renamed by the registry. A reason other
        // than None is recorded under the old name before the header and MethodName are updated.
        if (!TextHelper.StartsWithToken( sourceFileLine, 0, "Shared Sub Main(", true, true, true ) && !TextHelper.StartsWithToken( sourceFileLine, 0, "Shared Function Main(", true, true, true ) && !isConstructor && MemberRegistry.Current.TryGetRename( out string newName, out RenameReason renameReason ))
        {
            if (renameReason != RenameReason.None)
            {
                MemberRegistry.Current.RecordRename( info.MethodName, false, renameReason );
            }
            sourceFileLine = TextHelper.ReplaceWord( sourceFileLine, info.MethodName, newName, false, true );
            info.MethodName = newName;
        }

        if (returnTypeInfo != null)
        {
            info.ReturnConverter = new ReturnValueConverter( returnTypeInfo.TypeName, returnTypeInfo.IsPointer, returnTypeInfo.IsReference, info.ReturnsByReference );
        }
        else
        {
            info.ReturnConverter = null;
        }

        // An implementation outside its type gets a marker appended to its comment, which
        // FinalPass searches for to relocate it. The marker is followed by the method name, by
        // "New" for constructors, or by "Widening Operator CType" / "Narrowing Operator CType" for
        // conversion operators. Inside a namespace, ':' and the namespace name are added.
        if (isOutsideType)
        {
            if (isConstructor)
            {
                lineComment = lineComment + "Dorbevo Orphaned Method ImplementationNew";
            }
            else if (isOperator)
            {
                if (TextHelper.IndexOfToken( sourceFileLine, VbKeywords.Widening, 0, true ) > -1)
                {
                    lineComment = lineComment + "Dorbevo Orphaned Method ImplementationWidening Operator CType";
                }
                else if (TextHelper.IndexOfToken( sourceFileLine, VbKeywords.Narrowing, 0, true ) > -1)
                {
                    lineComment = lineComment + "Dorbevo Orphaned Method ImplementationNarrowing Operator CType";
                }
                else
                {
                    lineComment = lineComment + "Dorbevo Orphaned Method Implementation" + info.MethodName;
                }
            }
            else
            {
                lineComment = lineComment + "Dorbevo Orphaned Method Implementation" + info.MethodName;
            }

            if (TypeScope.Current.NamespaceDepth > 0)
            {
                lineComment = lineComment + ":" + TypeScope.Current.NamespaceName;
            }
        }

        // A missing implementation is commented out as in the stop case, and the remaining
        // modifier and access handling is skipped.
        if (implementationNotFound)
        {
            if (App.IsSnippet)
            {
                ConversionNotes.Add(NoteKind.MethodImplementationNotFound);
                sourceFileLine = Comments.CommentOut(sourceFileLine);
            }
            else
            {
                sourceFileLine = Comments.CommentOut(sourceFileLine) + "Dorbevo Method Implementation Not Found" + TypeScope.Current.SourceLocation + "-" + info.MethodName;
            }
            commentedOut = true;
            return;
        }

        info.TemplateDeclaration = "";

        bool isIndexerHandled = false;

        // Prototypes lose their virtual keyword here; bodies keep it for the Overridable handling
        // below.
        if (TextHelper.StartsWithToken( sourceFileLine, 0, CppKeywords.Virtual, true, false, true ))
        {
            if (isPrototype)
            {
                sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, CppKeywords.Virtual + " ", "", false, true);
            }
        }

        // A pure virtual prototype is recognised by "=0" at the end, or "=0As" inside, once
        // whitespace is removed; "= 0 As Integer" gives "=0AsInteger". It loses the specifier and
        // becomes MustOverride, except inside an interface, whose members take no such modifier.
        if (isPrototype)
        {
            if (StringHelper.EndsWithOrdinal( StringHelper.RemoveWhitespace( sourceFileLine ), "=0" ) || StringHelper.IndexOfOrdinal( StringHelper.RemoveWhitespace( sourceFileLine ), "=0As" ) > -1)
            {
                LineConverter.RemovePureSpecifier( ref sourceFileLine );
                if (!info.InsideInterface)
                {
                    sourceFileLine = TextHelper.GetIndentation(sourceFileLine) + VbKeywords.MustOverride + " " + sourceFileLine.Trim();
                }
            }
        }

        // For a __declspec(property) accessor, the property name is the method name without its
        // first three characters ("GetSize" gives "Size"), and the header is renamed to it. Bodies
        // are converted by ConvertDeclspecProperty. __property becomes Property only when a line
        // comment is present, and that comment is then cleared.
        if (lineKind == LineKind.DeclspecProperty)
        {
            string propertyName = info.MethodName.Substring(3);
            if (!isPrototype)
            {
                StatementConverter.ConvertDeclspecProperty( ref sourceFileLine, info.MethodName, propertyName, sourceFileLines, sourceFileLineIndex, info.CurrentNamespace, typeName, output );
            }
            sourceFileLine = TextHelper.ReplaceText( sourceFileLine, " " + info.MethodName, " " + propertyName, false, false, true );
            int propertyIndex = TextHelper.IndexOfToken( sourceFileLine, "__property ", 0, true );
            if (propertyIndex > -1 && lineComment.Length > 0)
            {
                lineComment = "";
                sourceFileLine = StringHelper.Splice( sourceFileLine, propertyIndex, "__property".Length, VbKeywords.Property );
            }
        }
        else if (isIndexer)
        {
            // Whether the indexer returns a reference is read from App.CurrentLine with whitespace
            // removed ("&operator").
            isIndexerHandled = true;
            bool returnsReference = StringHelper.RemoveWhitespace( App.CurrentLine ).Contains( "&operator" );
            StatementConverter.ConvertIndexer( ref sourceFileLine, sourceFileLines, sourceFileLineIndex, isPrototype, returnsReference );
        }

        string operatorSymbol = "";
        bool cannotOverload = false;
        bool convertedToFunction = false;
        bool isCallOperator = false;

        if (isOperator)
        {
            // A space is ensured after "operator" before it is replaced by the VB Operator
            // keyword. The symbol is the method name after "operator", trimmed. A symbol VB cannot
            // overload gets a note and cannot-overload status.
            int operatorIndex = TextHelper.IndexOfToken( sourceFileLine, CppKeywords.Operator, 0, true );
            if (operatorIndex > -1)
            {
                if (sourceFileLine[operatorIndex + CppKeywords.Operator.Length] != ' ')
                {
                    sourceFileLine = sourceFileLine.Insert(operatorIndex + CppKeywords.Operator.Length, " ");
                }
                sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, CppKeywords.Operator, VbKeywords.Operator, false, true);

                operatorSymbol = info.MethodName.Substring(CppKeywords.Operator.Length).Trim();
                if (!NamingHelper.IsOverloadableOperator( operatorSymbol ))
                {
                    ConversionNotes.Add(NoteKind.OperatorCannotBeOverloaded, operatorSymbol);
                    cannotOverload = true;
                }
            }
        }

        // Inside a type, operator() becomes a named method (CallOperatorName). For non-static
        // operators, NeedsImpliedObjectParameter uses the symbol and the number of top-level
        // parameters to decide whether the object must become explicit, since VB operators are
        // Shared. "->" becomes a Function named Dereference and a unary '*' a Function named
        // Indirection, with the top block switched to Function. Other operators get a leading
        // ImpliedObject parameter.
        if (isOperator && !cannotOverload && typeName.Length > 0)
        {
            int parenIndex = sourceFileLine.IndexOf('(');
            if (parenIndex > -1)
            {
                if (operatorSymbol == "()")
                {
                    isCallOperator = true;
                    sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, "Operator ()", LineConverter.CallOperatorName, false, true);
                }
                else if (!isStatic)
                {
                    string parameters = Brackets.GetParenthesizedText( sourceFileLine, parenIndex );
                    int parameterCount;
                    if (parameters.Length > 0)
                    {
                        parameterCount = TextHelper.SplitTopLevel( parameters, ',', false ).Length;
                    }
                    else
                    {
                        parameterCount = 0;
                    }

                    if (LineClassifier.NeedsImpliedObjectParameter( operatorSymbol, parameterCount ))
                    {
                        int closeParenIndex = Brackets.FindClosingParen( sourceFileLine, parenIndex );
                        if (closeParenIndex > -1)
                        {
                            if (operatorSymbol == "->")
                            {
                                sourceFileLine = sourceFileLine.Replace("Operator ->", "Function Dereference");
                                convertedToFunction = true;

                                if (info.Blocks.Count > 0)
                                {
                                    info.Blocks.Peek( ).ChangeToFunction( );
                                }
                            }
                            else if (operatorSymbol == "*" && parameterCount == 0)
                            {
                                sourceFileLine = sourceFileLine.Replace("Operator *", "Function Indirection");
                                convertedToFunction = true;

                                if (info.Blocks.Count > 0)
                                {
                                    info.Blocks.Peek( ).ChangeToFunction( );
                                }
                            }
                            else
                            {
                                info.UsesImpliedObject = true;
                                string newParameters;
                                // Example in type Point: "(ByVal other As Point)" becomes "(ByVal
                                // ImpliedObject As Point, ByVal other As Point)". With OmitByVal
                                // the ByVal is left out, and with no parameters only the
                                // ImpliedObject parameter remains.
                                if (Options.VBOptions.OmitByVal)
                                {
                                    if (parameters.Length > 0) newParameters = "ImpliedObject " + VbKeywords.As + " " + typeName + ", " + parameters;
                                    else newParameters = "ImpliedObject " + VbKeywords.As + " " + typeName;
                                }
                                else if (parameters.Length > 0)
                                {
                                    newParameters = VbKeywords.ByVal + " ImpliedObject " + VbKeywords.As + " " + typeName + ", " + parameters;
                                }
                                else
                                {
                                    newParameters = VbKeywords.ByVal + " ImpliedObject " + VbKeywords.As + " " + typeName;
                                }
                                sourceFileLine = StringHelper.Splice(sourceFileLine, parenIndex + 1, closeParenIndex - parenIndex - 1, newParameters);
                            }
                        }
                    }
                }
            }
        }

        // virtual together with NotOverridable drops both keywords. Otherwise virtual becomes
        // Overridable, which is removed again when the header already says Overrides, since an
        // Overrides member is overridable in VB unless marked otherwise.
        bool isFinal = TextHelper.IndexOfToken(sourceFileLine, VbKeywords.NotOverridable, 0, true) > -1;

        if (isVirtual)
        {
            if (isFinal)
            {
                sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, CppKeywords.Virtual + " ", "", false, true);
                sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, VbKeywords.NotOverridable + " ", "", false, true);
            }
            else
            {
                sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, CppKeywords.Virtual, VbKeywords.Overridable, false, true);
            }
        }

        bool isOverride = TextHelper.IndexOfToken(sourceFileLine, VbKeywords.Overrides, 0, true) > -1;
        if (isVirtual && isOverride)
        {
            sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, VbKeywords.Overridable + " ", "", false, true);
            isVirtual = false;
        }

        // A method body that is not already an override, and that the registry says hides an
        // inherited member without overloading it, gets a modifier. A virtual gets Overrides, or
        // NotOverridable Overrides when final. A non-virtual gets Overrides when it overrides the
        // base, and Shadows otherwise.
        if (!isPrototype && !isFunctionPointer && lineKind == LineKind.MethodHeader && !isOverride && MemberRegistry.Current.HidesInheritedMember(info.MethodName, TypeScope.Current.SourceLocation, TypeScope.Current.KnownMethods, out bool overridesBase, out bool isOverload) && !isOverload)
        {
            if (isVirtual)
            {
                if (isFinal) sourceFileLine = TextHelper.GetIndentation(sourceFileLine) + VbKeywords.NotOverridable + " " + VbKeywords.Overrides + " " + sourceFileLine.TrimStart();
                else sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, VbKeywords.Overridable, VbKeywords.Overrides, false, true);
            }
            else if (overridesBase)
            {
                sourceFileLine = TextHelper.GetIndentation(sourceFileLine) + VbKeywords.Overrides + " " + sourceFileLine.TrimStart();
            }
            else
            {
                sourceFileLine = TextHelper.GetIndentation(sourceFileLine) + VbKeywords.Shadows + " " + sourceFileLine.TrimStart();
            }
        }

        // Outside interfaces, non-static members in the globals module become Shared, as do
        // operators still written as Operator, which VB requires. Access is Public for
        // implementations outside types, Friend or Public for static or other members in the
        // globals module, and Public Default for indexers. Delegates declared in a method get
        // Private, and everything else gets the default access.
        if (!info.InsideInterface)
        {
            if (!isStatic && !isFunctionPointer)
            {
                if (GlobalsModule.IsActive(output) && !isOutsideType || isOperator && !isIndexerHandled && !convertedToFunction && !isCallOperator)
                {
                    sourceFileLine = TextHelper.GetIndentation(sourceFileLine) + VbKeywords.Shared + " " + sourceFileLine.TrimStart();
                }
            }
            if (!isExternalDeclaration)
            {
                if (isOutsideType)
                {
                    LineConverter.AddAccessModifier(ref sourceFileLine, VbKeywords.Public, TypeScope.Current.AccessContext, isFunctionPointer);
                }
                else if (GlobalsModule.IsActive(output))
                {
                    if (isStatic) LineConverter.AddAccessModifier(ref sourceFileLine, VbKeywords.Friend, TypeScope.Current.AccessContext, isFunctionPointer);
                    else LineConverter.AddAccessModifier(ref sourceFileLine, VbKeywords.Public, TypeScope.Current.AccessContext, isFunctionPointer);
                }
                else if (isIndexer)
                {
                    LineConverter.AddAccessModifier(ref sourceFileLine, VbKeywords.Public, TypeScope.Current.AccessContext, isFunctionPointer);
                    sourceFileLine = TextHelper.GetIndentation(sourceFileLine) + VbKeywords.Default + " " + sourceFileLine.TrimStart();
                }
                else if (isFunctionPointer && info.InsideMethod)
                {
                    LineConverter.AddAccessModifier(ref sourceFileLine, VbKeywords.Private, TypeScope.Current.AccessContext, isFunctionPointer);
                }
                else
                {
                    LineConverter.AddAccessModifier(ref sourceFileLine, info.DefaultAccess, TypeScope.Current.AccessContext, isFunctionPointer);
                }
            }
        }

        // An API declaration gets an empty body. '{' and '}' lines are inserted after insertIndex
        // at the header's indentation, advancing insertIndex each time so they keep their order,
        // and the brace handling opens and closes the block pushed above.
        if (lineKind == LineKind.APIDeclaration)
        {
            insertIndex = insertIndex + 1;
            sourceFileLines.Insert(insertIndex, TextHelper.GetIndentation(sourceFileLine) + "{");
            insertIndex = insertIndex + 1;
            sourceFileLines.Insert(insertIndex, TextHelper.GetIndentation(sourceFileLine) + "}");
        }

        // Generic method syntax is applied only to non-constructor methods inside a type, and
        // FinishMethodHeader to every non-constructor header. A pending template constraint is
        // appended last and cleared.
        if (!isConstructor && TypeScope.Current.TypeDepth > 0)
        {
            Templates.ConvertGenericMethod( ref sourceFileLine, ref info.MethodName, templateParameterCount );
        }

        if (!isConstructor)
        {
            StatementConverter.FinishMethodHeader( ref sourceFileLine, info.MethodName, blockKind );
        }

        if (info.TemplateConstraint.Length > 0)
        {
            LineConverter.AppendTemplateConstraint( ref sourceFileLine, info.TemplateConstraint );
            info.TemplateConstraint = "";
        }
    }

    /// <summary>
    /// Converts a directive line and, on all but one path, queues it in pendingDirectives with
    /// handled set to true. Notes raised so far are queued in front of it, and the line comment
    /// moves onto the directive. A #define is dropped without being queued when neither
    /// ConvertDefines nor ExpandMacros is set.
    /// </summary>
    private static void ConvertPreprocessorLine(ref string sourceFileLine, ref ConverterInfo info, List<string> sourceFileLines, int sourceFileLineIndex, Stack<ConverterInfo> savedInfos, Stack<TypeScope> savedScopes, List<string> pendingDirectives, DefineTracker defineTracker, ref string lineComment, out bool handled)
    {
        handled = false;
        bool isCommentedRegion = false;

        // #Region and #End Region are commented out inside method bodies, where VB does not allow
        // them.
        if (info.InsideMethod)
        {
            if (TextHelper.StartsWithToken(sourceFileLine, 0, "#Region", true, true, true) || TextHelper.StartsWithToken(sourceFileLine, 0, "#End Region", true, true, true))
            {
                sourceFileLine = Comments.CommentOut(sourceFileLine);
                isCommentedRegion = true;
            }
        }

        // #Const lines are already VB and are queued unchanged.
        if (!isCommentedRegion && !TextHelper.StartsWithToken(sourceFileLine, 0, "#Const ", true, true, true))
        {
            if (TextHelper.StartsWithToken(sourceFileLine, 0, "#undef ", true, true, true))
            {
                // "#undef X" becomes "#Const X = Nothing".
                sourceFileLine = TextHelper.ReplaceText(sourceFileLine, "#undef", "#Const", false, false, true);
                sourceFileLine = sourceFileLine.TrimEnd() + " = Nothing";
            }
            else if (TextHelper.StartsWithToken(sourceFileLine, 0, "#define ", true, true, true))
            {
                // With ConvertDefines, every #define becomes "#Const NAME = True" whatever its
                // value: "#define MAX 10" gives "#Const MAX = True". When the definition holds
                // more than the name, notes mention a symbol defined in a conditional region and,
                // with ExpandMacros, inline replacement.
                if (Options.CPlusPlusOptions.ConvertDefines)
                {
                    int defineIndex = StringHelper.IndexOfOrdinal(sourceFileLine, "#define ");
                    string definition = sourceFileLine.Substring(defineIndex + "#define ".Length).Trim();
                    string symbol = Identifiers.ReadIdentifier(definition, 0);
                    if (definition != symbol)
                    {
                        if (savedInfos.Count > 0 && defineTracker != null && defineTracker.IsDefinedInConditional(symbol))
                        {
                            ConversionNotes.Add(NoteKind.DefineMacroDefinedInConditionalsCanOnlyBeReplacedWithinConditionalScope);
                        }
                        if (Options.CPlusPlusOptions.ExpandMacros)
                        {
                            ConversionNotes.Add(NoteKind.MacroReplacedInLine);
                        }
                    }
                    sourceFileLine = TextHelper.GetIndentation(sourceFileLine) + "#Const " + symbol + " = True";
                }
                else if (!Options.CPlusPlusOptions.ExpandMacros)
                {
                    handled = true;
                    return;
                }
            }
            else
            {
                // All other directives go to ConvertConditionalDirective, which may save, replace
                // or restore info through savedInfos and savedScopes.
                SourceLayout.ConvertConditionalDirective(sourceFileLine.TrimStart(), sourceFileLines, sourceFileLineIndex, savedInfos, ref info, savedScopes);
            }
        }

        ConversionNotes.AppendToList(pendingDirectives);
        if (lineComment.Length > 0)
        {
            sourceFileLine = sourceFileLine + " " + Comments.VbMarker + lineComment;
            lineComment = "";
        }
        pendingDirectives.Add(sourceFileLine);
        handled = true;
    }

    /// <summary>
    /// Turns a class, struct or union header into a VB type header. It pushes the type's block and
    /// default access, registers the type with TypeScope and Templates, and builds inheritanceText,
    /// the Inherits and Implements lines that MainPass writes after the header. A union is
    /// commented out together with its whole body.
    /// </summary>
    private static void ConvertTypeHeader(ref string sourceFileLine, ConverterInfo info, LineKind lineKind, List<string> sourceFileLines, int sourceFileLineIndex, HashSet<string> duplicatedClasses, HashSet<string> declaredTypeKeys, ref string inheritanceText)
    {
        if (lineKind == LineKind.UnionHeader)
        {
            ConversionNotes.Add(NoteKind.UnionsNotSupported);
            // When the union's closing brace line does not end in ';' and the next line does, that
            // next line is commented out as well.
            int closingBraceIndex = BlockScanner.FindClosingBrace(sourceFileLines, sourceFileLineIndex);
            if (closingBraceIndex > -1)
            {
                BlockScanner.CommentOutBlock(ref sourceFileLine, sourceFileLines, sourceFileLineIndex);
                if (!StringHelper.EndsWithChar(sourceFileLines[closingBraceIndex], ';') && closingBraceIndex + 1 < sourceFileLines.Count && StringHelper.EndsWithChar(sourceFileLines[closingBraceIndex + 1], ';'))
                {
                    sourceFileLines[closingBraceIndex + 1] = Comments.CommentOut(sourceFileLines[closingBraceIndex + 1]);
                }
            }
            return;
        }

        LineClassifier.ParseTypeHeader(sourceFileLine, lineKind, out bool isStructKeyword, out bool hasNoBaseTypes, out string typeKeyword, out string typeName);

        if (lineKind != LineKind.UnionHeader)
        {
            LineConverter.RemoveUnconvertedModifiers(ref sourceFileLine, typeKeyword, typeName, out bool hadUnconvertedModifiers);
            if (hadUnconvertedModifiers)
            {
                ConversionNotes.Add(NoteKind.OriginalTypeDeclarationContainedUnconvertedModifiers);
            }
        }

        // The template parameter count is part of the type's identity, both in registry lookups
        // and in the duplicate key below.
        int templateParameterCount;
        if (info.TemplateParameters == null)
        {
            templateParameterCount = 0;
        }
        else
        {
            templateParameterCount = info.TemplateParameters.Count;
        }

        LineConverter.ConvertTypeName(ref sourceFileLine, typeName, templateParameterCount, typeKeyword, LineAdjustments.HasAccessModifier(sourceFileLine), info.DefaultAccess, hasNoBaseTypes);

        List<BaseTypeInfo> baseTypes = new List<BaseTypeInfo>();
        if (lineKind == LineKind.ClassHeader || lineKind == LineKind.StructureHeader)
        {
            LineConverter.ExtractBaseTypes(ref sourceFileLine, lineKind == LineKind.StructureHeader, baseTypes, out InheritanceInfo inheritanceInfo);
            LineClassifier.RemoveTemplateBases(baseTypes, info.TemplateParameters);
        }

        // An unnamed type gets a unique name built from "AnonymousClass", inserted after the type
        // keyword, with a note.
        if (typeName.Length == 0)
        {
            typeName = "AnonymousClass";
            MemberRegistry.Current.MakeUniqueName(ref typeName);
            ConversionNotes.Add(NoteKind.ClassesMustBeNamed);
            sourceFileLine = TextHelper.ReplaceText(sourceFileLine, typeKeyword, typeKeyword + " " + typeName, false, false, true);
        }

        // Both class and struct become Class here; a value-type name is switched to Structure at
        // the end. sealed becomes NotInheritable before the Class keyword, and "MustInherit
        // NotInheritable" collapses to NotInheritable.
        string classKeyword = VbKeywords.Class;
        sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, CppKeywords.Class, classKeyword, false, true);
        sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, CppKeywords.Struct, classKeyword, false, true);
        LineConverter.ConvertTypeModifiers(ref sourceFileLine);

        if (TextHelper.IndexOfTokenExact(sourceFileLine, " " + CppKeywords.Sealed, 0, false, true) > -1)
        {
            sourceFileLine = TextHelper.ReplaceText(sourceFileLine, " " + CppKeywords.Sealed, "", false, false, true);
            int classIndex = TextHelper.IndexOfToken(sourceFileLine, classKeyword, 0, true);
            sourceFileLine = sourceFileLine.Insert(classIndex, VbKeywords.NotInheritable + " ");
        }

        sourceFileLine = TextHelper.ReplaceText(sourceFileLine, VbKeywords.MustInherit + " " + VbKeywords.NotInheritable, VbKeywords.NotInheritable, false, false, true);

        // Members default to Private in a class and to Public otherwise. The value is pushed on
        // AccessStack, and the type's closing brace pops it.
        if (lineKind == LineKind.ClassHeader)
        {
            info.DefaultAccess = VbKeywords.Private;
        }
        else
        {
            info.DefaultAccess = VbKeywords.Public;
        }
        info.AccessStack.Push(info.DefaultAccess);

        bool isInterface = false;
        // A MustInherit type that the registry marks abstract-only becomes an Interface, but only
        // when written with struct or without base types. InsideInterface then stays set until its
        // closing brace.
        if (TextHelper.IndexOfToken(sourceFileLine, VbKeywords.MustInherit, 0, true) > -1)
        {
            TypeInfo typeInfo = MemberRegistry.Current.FindType(typeName, templateParameterCount);
            if (typeInfo != null && typeInfo.IsAbstractOnly && (isStructKeyword || hasNoBaseTypes))
            {
                sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, "MustInherit ", "", false, true);
                sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, "Class", "Interface", false, true);
                isInterface = true;
                info.InsideInterface = true;
            }
        }

        BlockKind blockKind;
        // The block kind decides the End line: Structure for value-type names declared with struct
        // or without bases, Interface, or Class.
        if ((hasNoBaseTypes || isStructKeyword) && NamingHelper.IsValueTypeName(typeName))
        {
            blockKind = BlockKind.StructureBlock;
        }
        else if (isInterface)
        {
            blockKind = BlockKind.InterfaceBlock;
        }
        else
        {
            blockKind = BlockKind.ClassBlock;
        }

        info.Blocks.Push(new Block(blockKind, typeName, TextHelper.GetIndentation(sourceFileLine)));

        List<string> implementedInterfaces = new List<string>();
        // Base types are split into an Inherits list and an Implements list, each starting on a
        // new indented line and extended with ", name". Once one interface base has been seen,
        // every later base joins the Implements list. "class D : public B, public IFoo, public C",
        // with only IFoo an interface, gives "Inherits B" and "Implements IFoo, C". In an
        // interface, interface bases go under Inherits.
        if (baseTypes.Count > 0)
        {
            int inheritedCount = 0;
            int implementedCount = 0;
            inheritanceText = "";
            foreach (BaseTypeInfo baseType in baseTypes)
            {
                string baseTypeName = baseType.ConvertedQualifier + baseType.Name;
                if (implementedCount > 0 || LineClassifier.IsInterfaceBase(baseType.OriginalQualifier + baseType.Name, baseType.TemplateArguments))
                {
                    if (implementedCount == 0)
                    {
                        if (isInterface)
                        {
                            inheritanceText = inheritanceText + "\r\n" + TextHelper.GetIndentation(sourceFileLine) + SourceLayout.IndentUnit + VbKeywords.Inherits + " " + baseTypeName;
                        }
                        else
                        {
                            inheritanceText = inheritanceText + "\r\n" + TextHelper.GetIndentation(sourceFileLine) + SourceLayout.IndentUnit + VbKeywords.Implements + " " + baseTypeName;
                        }
                    }
                    else
                    {
                        inheritanceText = inheritanceText + ", " + baseTypeName;
                    }
                    inheritanceText = inheritanceText.Replace("::", ".");
                    implementedInterfaces.Add(baseTypeName);
                    implementedCount++;
                }
                else
                {
                    if (inheritedCount == 0)
                    {
                        inheritanceText = inheritanceText + "\r\n" + TextHelper.GetIndentation(sourceFileLine) + SourceLayout.IndentUnit + VbKeywords.Inherits + " " + baseTypeName;
                    }
                    else
                    {
                        inheritanceText = inheritanceText + ", " + baseTypeName;
                    }
                    inheritanceText = inheritanceText.Replace("::", ".");
                    inheritedCount++;
                }
            }
            if (inheritedCount > 1)
            {
                ConversionNotes.Add(NoteKind.MultipleInheritance);
            }
        }

        // Pending converted template text is appended to the header, then repeated spaces are
        // collapsed.
        if (info.TemplateDeclaration.Length > 0)
        {
            sourceFileLine = sourceFileLine + " " + info.TemplateDeclaration;
            TextHelper.CollapseSpaces(ref sourceFileLine);
            info.TemplateDeclaration = "";
        }

        TypeScope.Current.RegisterType(typeName, info.TemplateParameters, TypeKind.ClassType, baseTypes, implementedInterfaces, isStructKeyword, hasNoBaseTypes);
        Templates.RegisterGenericType(typeName, CopyHelper.Clone<string>(info.TemplateParameters, null));
        info.TemplateParameters = null;

        if (!isInterface && baseTypes != null)
        {
            List<string> baseTypeNames = new List<string>();
            foreach (BaseTypeInfo baseType in baseTypes)
            {
                baseTypeNames.Add(baseType.OriginalQualifier + baseType.Name);
            }
            Templates.RegisterBaseTypes(baseTypeNames);
        }

        // Each type is keyed by namespace, simple name and template parameter count, for example
        // "N.Widget-0". A second header with the same key adds the name to duplicatedClasses, and
        // FinalPass then marks every Class line of that name Partial.
        if (duplicatedClasses != null)
        {
            string namespaceName = TypeScope.Current.NamespaceName;
            string simpleTypeName = TypeScope.Current.SimpleTypeName;
            string typeKey = (namespaceName.Length > 0 ? namespaceName + "." : "") + simpleTypeName;
            if (declaredTypeKeys.Contains(typeKey + "-" + templateParameterCount.ToString()))
            {
                if (!duplicatedClasses.Contains(typeName))
                {
                    duplicatedClasses.Add(typeName);
                }
            }
            else
            {
                declaredTypeKeys.Add(typeKey + "-" + templateParameterCount.ToString());
            }
        }

        TypeScope.Current.SetBaseTypes(baseTypes);

        TypeInfo currentType = MemberRegistry.Current.CurrentTypeInfo;
        if (currentType != null)
        {
            // A type the registry marks as an exception and that has no bases inherits
            // System.Exception. A type with a destructor and no Dispose gets System.IDisposable,
            // added to an existing Implements list or on a new line.
            if (baseTypes.Count == 0 && currentType.IsException)
            {
                inheritanceText = "\r\n" + TextHelper.GetIndentation(sourceFileLine) + SourceLayout.IndentUnit + "Inherits System.Exception";
            }
            if (currentType.HasDestructor && !currentType.ImplementsDispose && StringHelper.IndexOfOrdinal(inheritanceText, "IDisposable") == -1)
            {
                if (StringHelper.IndexOfOrdinal(inheritanceText, VbKeywords.Implements) > -1)
                {
                    inheritanceText = inheritanceText + ", System.IDisposable";
                }
                else
                {
                    inheritanceText = inheritanceText + "\r\n" + TextHelper.GetIndentation(sourceFileLine) + SourceLayout.IndentUnit + VbKeywords.Implements + " System.IDisposable";
                }
            }
        }

        if ((hasNoBaseTypes || isStructKeyword) && NamingHelper.IsValueTypeName(typeName))
        {
            sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, VbKeywords.Class, VbKeywords.Structure, false, true);
        }

        if (info.TemplateConstraint.Length > 0)
        {
            LineConverter.AppendTemplateConstraint(ref sourceFileLine, info.TemplateConstraint);
            info.TemplateConstraint = "";
        }
    }

    /// <summary>
    /// Converts a for header and pushes its loop block. The next code line tells ConvertForHeader
    /// whether the body is braced or a single statement ending in ';'. When the header is turned
    /// into a While loop instead of For, ConvertForToWhile supplies whileIncrement. The increment,
    /// loop variable and whileIncrement are stored on the block through SetLoopParts.
    /// </summary>
    private static void ConvertForLoop(ref string sourceFileLine, ConverterInfo info, StringBuilder output, List<string> sourceFileLines, int sourceFileLineIndex, ref int insertIndex, out bool needsBodyInsertion, out string replacementLine)
    {
        bool isWhileLoop;
        string loopVariable;
        bool bodyIsEmptyStatement = false;
        bool bodyStartsWithBrace = false;
        int nextLineIndex = LineSearch.NextCodeLine(sourceFileLines, sourceFileLineIndex + 1, true);
        string loopIncrement;
        Block loopBlock;
        string whileIncrement;

        if (nextLineIndex > -1)
        {
            string nextLine = sourceFileLines[nextLineIndex].Trim();
            Comments.SplitComment(ref nextLine, out string nextLineComment);
            if (nextLine == "{")
            {
                bodyStartsWithBrace = true;
            }
            else if (StringHelper.EndsWithChar(nextLine, ';'))
            {
                bodyIsEmptyStatement = true;
            }
        }

        StatementConverter.ConvertForHeader(ref sourceFileLine, sourceFileLines, sourceFileLineIndex, ref insertIndex, output, info, info.Blocks.Count, bodyStartsWithBrace | bodyIsEmptyStatement, out loopVariable, out isWhileLoop, out loopIncrement, out needsBodyInsertion, out replacementLine);

        if (isWhileLoop)
        {
            loopBlock = new Block(BlockKind.WhileBlock, TextHelper.GetIndentation(sourceFileLine));
            StatementConverter.ConvertForToWhile(ref sourceFileLine, output, info.Blocks.Count, out whileIncrement);
        }
        else
        {
            whileIncrement = "";
            loopBlock = new Block(BlockKind.ForBlock, TextHelper.GetIndentation(sourceFileLine));
        }

        loopBlock.SetLoopParts(loopIncrement, loopVariable, whileIncrement);
        info.Blocks.Push(loopBlock);
    }

    /// <summary>
    /// Handles lines that only open or close blocks, plus else, try, do, get, set, break and
    /// continue. isBraceLine tells MainPass the line was handled and should be emitted as it now
    /// stands. skipLine tells it to drop the line, because any output for it was written here or
    /// none is needed.
    /// </summary>
    private static void ConvertBraceLine(ref String sourceFileLine, ConverterInfo info, out bool isBraceLine, out bool skipLine, bool isFragment, ref StringBuilder output, StringBuilder result, List<String> sourceFileLines, Int32 sourceFileLineIndex, ref int insertIndex, ref String lineComment, ref Boolean closesDoWhile, bool isInlineStatement, HashSet<string> deferredTypeLines, List<string> pendingDirectives, ref int openDirectiveCount)
    {
        skipLine = false;

        StatementConverter.ClassifyBraceLine( ref sourceFileLine, info.InsideEnum, info.Blocks,
                            out isBraceLine, out bool isTry, out bool isGet, out bool isSet, out bool isElse, out bool isDo, out bool isOpeningBrace, out bool isClosingBrace, out bool isBreak, out bool isContinue );

        if (!isBraceLine)
        {
            return;
        }

        // A trailing ';' after a brace, as in "};", is removed before the brace is interpreted.
        sourceFileLine = sourceFileLine.TrimEnd(';', ' ');

        if (isOpeningBrace)
        {
            Block currentBlock;
            if (info.Blocks.Count > 0) currentBlock = info.Blocks.Peek();
            else currentBlock = new Block(BlockKind.UnknownBlock, "");

            // An extern or __except block not yet waiting for its closing brace is simply marked
            // opened by this brace.
            if (info.Blocks.Count > 0 && currentBlock.State != BraceState.WaitingForClosingBrace && (currentBlock.Kind == BlockKind.ExternBlock || currentBlock.Kind == BlockKind.ExceptBlock))
            {
                currentBlock.MarkOpened();
            }
            else if (info.Blocks.Count == 0 || currentBlock.State != BraceState.WaitingForOpeningBrace)
            {
                // Outside methods, or directly inside a switch, a brace opens a plain scope with
                // no VB text. The UnknownBlock lets the matching '}' pop it.
                if (!info.InsideMethod || info.Blocks.Count > 0 && currentBlock.Kind == BlockKind.SwitchBlock)
                {
                    info.Blocks.Push(new Block(BlockKind.UnknownBlock, BraceState.WaitingForClosingBrace, TextHelper.GetIndentation(sourceFileLine)));
                }
                else if (info.InsideMethod)
                {
                    // Inside a method, a bare "{ ... }" is either converted by IsStandaloneBlock,
                    // in which case the line is treated as not a brace line, or becomes an "If
                    // True Then" block so its scope survives. End If then comes from the closing
                    // brace.
                    if (LineConverter.IsStandaloneBlock( ref sourceFileLine, sourceFileLines, sourceFileLineIndex ))
                    {
                        isBraceLine = false;
                        return;
                    }

                    string blockIndentation = TextHelper.GetIndentation(sourceFileLine);
                    info.Blocks.Push(new Block(BlockKind.IfBlock, BraceState.WaitingForClosingBrace, blockIndentation));
                    output.Append("\r\n" + blockIndentation + VbKeywords.If + " True " + VbKeywords.Then);
                }
            }
            else if (currentBlock.State == BraceState.WaitingForOpeningBrace)
            {
                currentBlock.MarkOpened();
            }

            // A comment on a brace-only line is attached to the last line written, because the
            // brace line itself is dropped.
            if (lineComment.Length > 0)
            {
                output.Append(" " + Comments.VbMarker + lineComment);
                lineComment = "";
            }

            skipLine = true;
            return;
        }

        if (isClosingBrace)
        {
            if (info.Blocks.Count > 0)
            {
                if (isInlineStatement)
                {
                    info.EnclosingTypeName = "";
                }
                else
                {
                    // Closing a class, structure, interface or enum records its name in
                    // EnclosingTypeName, so a declarator on the next line can use it. An inline
                    // statement clears the name instead.
                    BlockKind enclosingKind = info.Blocks.Peek().Kind;
                    if (enclosingKind == BlockKind.ClassBlock || enclosingKind == BlockKind.StructureBlock || enclosingKind == BlockKind.InterfaceBlock || enclosingKind == BlockKind.EnumBlock)
                    {
                        info.EnclosingTypeName = info.Blocks.Peek().Name;
                    }
                    else
                    {
                        info.EnclosingTypeName = "";
                    }
                }

                BlockEndConversion.PopBlock(info, sourceFileLines, sourceFileLineIndex, true, out bool closedType, out bool closedInterface, out bool closedMethod, out bool closedNamespace, out bool closedEnum);

                if (closedEnum)
                {
                    info.InsideEnum = false;
                    info.EnumName = "";
                }
                else if (closedNamespace)
                {
                    // Closing a namespace returns output to result, leaving any globals module,
                    // and flushes queued directives before End Namespace. CurrentNamespace is then
                    // read back from TypeScope after ExitNamespace.
                    output = result;
                    if (pendingDirectives.Count > 0)
                    {
                        LineConverter.FlushDirectives(pendingDirectives, output, GlobalsModule.IsActive(output), ref openDirectiveCount);
                    }
                    TypeScope.Current.ExitNamespace();
                    info.CurrentNamespace = TypeScope.Current.CurrentNamespace();
                }
                else if (closedMethod)
                {
                    // Closing a method whose destructor calls the base appends MyBase.Dispose() to
                    // result before the End line, one unit deeper than the brace. An owner type
                    // registered for an out-of-type body is exited here.
                    if (info.CallsBaseDispose)
                    {
                        result.Append("\r\n" + TextHelper.GetIndentation(sourceFileLine) + SourceLayout.IndentUnit + "MyBase.Dispose()");
                    }
                    if (info.InsideOwnerType)
                    {
                        TypeScope.Current.ExitType();
                        info.InsideOwnerType = false;
                    }
                    ResetMethodState(info);
                }

                // Closing a type pops its access entry and restores DefaultAccess from the
                // enclosing type, or "" at the top level.
                if ((closedType || closedInterface) && info.AccessStack.Count > 0)
                {
                    info.AccessStack.Pop();
                    if (info.AccessStack.Count > 0)
                    {
                        info.DefaultAccess = info.AccessStack.Peek();
                    }
                    else
                    {
                        info.DefaultAccess = "";
                    }
                }

                if (closedInterface)
                {
                    info.InsideInterface = false;
                    TypeScope.Current.ExitType();
                }
                else if (closedType)
                {
                    // Closing a class clears type-level locals, writes the type's deferred lines
                    // before its End line, exits the type and clears method state.
                    LocalVariables.ClearTypeScope();
                    AppendDeferredLines(output, deferredTypeLines);
                    TypeScope.Current.ExitType();
                    ResetMethodState(info);
                }

                if (!isFragment)
                {
                    ConversionNotes.AppendTo(output);
                }

                // The End line for the popped block is written here. The depth is set to the
                // remaining count plus one, matching every other pop.
                BlockEndConversion.AppendEndBlock(sourceFileLines, sourceFileLineIndex, output, GlobalsModule.IsActive(output), ref lineComment);
                MemberRegistry.Current.SetBlockDepth(info.Blocks.Count + 1);

                // Delegates deferred from method bodies are written after the method's End line,
                // but only when no method is still open.
                if (closedMethod && !info.InsideMethod && info.DeferredDelegates.Count > 0)
                {
                    foreach (string delegateLine in info.DeferredDelegates)
                    {
                        if (GlobalsModule.IsActive(output))
                        {
                            output.Append("\r\n" + SourceLayout.IndentUnit + TextHelper.GetIndentation(sourceFileLine) + delegateLine);
                        }
                        else
                        {
                            output.Append("\r\n" + TextHelper.GetIndentation(sourceFileLine) + delegateLine);
                        }
                    }
                    info.DeferredDelegates.Clear();
                }

                skipLine = true;
                return;
            }

            // A '}' with no open block only updates the depth. The line is then emitted as it
            // stands.
            MemberRegistry.Current.SetBlockDepth(info.Blocks.Count + 1);
            return;
        }

        if (info.Blocks.Count > 0)
        {
            // Before a continue, the innermost loop's ClosingStatement, when it has one, is
            // written at the line's indentation.
            if (isContinue)
            {
                Block loopBlock = BlockEndConversion.FindLoop(info.Blocks);
                if (loopBlock != null && loopBlock.ClosingStatement.Length > 0)
                {
                    output.Append("\r\n" + TextHelper.GetIndentation(sourceFileLine) + loopBlock.ClosingStatement.TrimStart());
                }
            }

            // A break directly before a case or default label is dropped, because a VB Case ends
            // on its own. So is a break that is the last statement before the switch's closing
            // brace, directly or inside a plain braced scope in the case. Stack.ToArray lists the
            // innermost block first. Any other break becomes Exit Select.
            if (isBreak)
            {
                int nextLineIndex = LineSearch.NextCodeLine(sourceFileLines, sourceFileLineIndex + 1, true);
                if (nextLineIndex > -1)
                {
                    if (TextHelper.StartsWithToken(sourceFileLines[nextLineIndex], 0, CppKeywords.Case, true, false, true) || TextHelper.StartsWithToken(sourceFileLines[nextLineIndex], 0, CppKeywords.Default, true, false, true))
                    {
                        skipLine = true;
                        return;
                    }

                    Block[] blocks = info.Blocks.ToArray();
                    Block innerBlock = blocks[0];
                    Block outerBlock;
                    if (info.Blocks.Count > 1)
                    {
                        outerBlock = blocks[1];
                    }
                    else
                    {
                        outerBlock = null;
                    }

                    if (innerBlock.Kind == BlockKind.SwitchBlock && innerBlock.State == BraceState.WaitingForClosingBrace && TextHelper.StartsWithToken(sourceFileLines[nextLineIndex], 0, '}', true))
                    {
                        skipLine = true;
                        return;
                    }

                    if (outerBlock != null && outerBlock.Kind == BlockKind.SwitchBlock && outerBlock.State == BraceState.WaitingForClosingBrace && innerBlock.Kind == BlockKind.UnknownBlock && innerBlock.State == BraceState.WaitingForClosingBrace && TextHelper.StartsWithToken(sourceFileLines[nextLineIndex], 0, '}', true))
                    {
                        skipLine = true;
                        return;
                    }

                    sourceFileLine = TextHelper.ReplaceWord(sourceFileLine, CppKeywords.Break, VbKeywords.ExitSelect, false, true);
                }
            }
        }

        // else, try, get and set open blocks that their closing braces end; do also gets braces
        // around its body before its DoWhileBlock is pushed.
        if (isElse)
        {
            info.InsideMethod = true;
            info.Blocks.Push(new Block(BlockKind.ElseBlock, TextHelper.GetIndentation(sourceFileLine)));
            return;
        }

        if (isTry)
        {
            info.InsideMethod = true;
            info.Blocks.Push(new Block(BlockKind.TryBlock, TextHelper.GetIndentation(sourceFileLine)));
            return;
        }

        if (isGet)
        {
            info.InsideMethod = true;
            info.Blocks.Push(new Block(BlockKind.GetBlock, TextHelper.GetIndentation(sourceFileLine)));
            return;
        }

        if (isSet)
        {
            info.InsideMethod = true;
            info.Blocks.Push(new Block(BlockKind.SetBlock, TextHelper.GetIndentation(sourceFileLine)));
            return;
        }

        if (isDo)
        {
            info.InsideMethod = true;
            Statements.AddBraces(sourceFileLines, sourceFileLineIndex);
            info.Blocks.Push(new Block(BlockKind.DoWhileBlock, TextHelper.GetIndentation(sourceFileLine)));
        }
    }

    /// <summary>
    /// Marks as ignore every Namespace...End Namespace range that has no real content. Nested
    /// Namespace lines are counted by depth, not as content, and marker lines and "ORIGINAL LINE"
    /// comments do not count either. "Namespace A", "Namespace B", "End Namespace", "End Namespace"
    /// is removed whole. A namespace with content is skipped over as a whole, nested ones included,
    /// and scanning resumes after its End Namespace.
    /// </summary>
    private static void RemoveEmptyNamespaces(List<string> sourceFileLines)
    {
        for (int lineIndex = 0; lineIndex < sourceFileLines.Count; lineIndex++)
        {
            if (TextHelper.StartsWithToken(sourceFileLines[lineIndex], 0, "Namespace ", true, true, true))
            {
                int namespaceEnd = -1;
                bool hasContent = false;
                int depth = 1;
                for (int innerIndex = lineIndex + 1; innerIndex < sourceFileLines.Count; innerIndex++)
                {
                    if (sourceFileLines[innerIndex].Trim().Length > 0)
                    {
                        if (TextHelper.StartsWithToken(sourceFileLines[innerIndex], 0, "Namespace ", true, true, true))
                        {
                            depth++;
                        }
                        else
                        {
                            if (TextHelper.StartsWithToken(sourceFileLines[innerIndex], 0, "End Namespace", true, true, true))
                            {
                                depth--;
                                if (depth != 0)
                                {
                                    continue;
                                }
                                namespaceEnd = innerIndex;
                                break;
                            }
                            if (!sourceFileLines[innerIndex].Contains(Options.VBOptions.OriginalCodeMarker) && !sourceFileLines[innerIndex].Contains(Options.VBOptions.SkippedCodeMarker) && !sourceFileLines[innerIndex].Contains(Options.VBOptions.NoteMarker) && !sourceFileLines[innerIndex].Contains(Comments.VbMarker + "ORIGINAL LINE"))
                            {
                                hasContent = true;
                            }
                        }
                    }
                }

                if (!hasContent)
                {
                    for (int removeIndex = lineIndex; removeIndex <= namespaceEnd; removeIndex++)
                    {
                        sourceFileLines[removeIndex] = "ignore";
                    }
                }

                if (namespaceEnd > -1)
                {
                    lineIndex = namespaceEnd;
                }
            }
        }
    }

    /// <summary>
    /// Prefixes "Partial " to a line whose name after " Class " is in duplicatedClasses, so every
    /// declaration of a duplicated class is merged: "Public Class Widget" becomes "Partial Public
    /// Class Widget".
    /// </summary>
    private static void MarkPartialClass(ref string sourceFileLine, HashSet<string> duplicatedClasses)
    {
        if (duplicatedClasses != null && duplicatedClasses.Count > 0)
        {
            int classIndex = StringHelper.IndexOfOrdinal(sourceFileLine, " Class ");
            if (classIndex > -1)
            {
                string className = Identifiers.ReadIdentifier(sourceFileLine, classIndex + " Class ".Length);
                if (className.Length > 0 && duplicatedClasses.Contains(className))
                {
                    sourceFileLine = TextHelper.GetIndentation(sourceFileLine) + "Partial " + sourceFileLine.TrimStart();
                }
            }
        }
    }
}

/*
 * Decides, by an ordered chain of early returns, whether the name `lastPartialMatch` found at
 * `index` in a line of text should be accepted, returning true or false. It looks at the text
 * before and after the match, reads the `App` conversion-direction flags, and queries the shared
 * `LookupTables.Instance` and `ConversionContext.Instance` singletons. Because the first rule that
 * fires decides, moving a check changes results for lines that several rules would match.
 * `TypeSuffixMatch` tests whether a text ends with a name and reports a `TypeKind`, and
 * `TempTypeNames` holds constant type-name strings.
 */
using System;
using System.Linq;

internal static partial class SmartQuoteCommands
{
	/// <summary>
	/// `lastPartialMatch` must be non-null and `index` must lie in 0..`text.Length`, because
	/// `Substring(0, index)` and `lastPartialMatch.Length` are used without guards.
	/// </summary>
	public static bool AllowQuote(string text, int index, string lastPartialMatch, bool notGetTypeExp = false)
	{
		// First position after the match; for example, `index` 4 with match "Foo" gives 7.
		int posAfter = index + lastPartialMatch.Length;

		string textBefore;
		// At `index` 0 `textBefore` is "", so the later ends-with checks run on an empty string
		// instead of calling `Substring`.
		if (index > 0)
			textBefore = text.Substring(0, index);
		else
			textBefore = "";

		// A match directly after `LanguageKeywords.LeadingKeyword` plus a space is rejected before
		// any other rule can accept it.
		if (index > 0 && StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, LanguageKeywords.LeadingKeyword + " ", false, false, true))
			return false;

		// When `posAfter` equals `text.Length`, the match ends the line and these lookahead checks
		// are skipped.
		if (posAfter < text.Length)
		{
			if (StringHelper.StartsWithOrdinal_IgnoreWhitespace(text, posAfter, "(Of ", true, false, true))
				return false;
			// Trace: with text "Dim Foo As Integer" and `index` 4, `textBefore` is "Dim " and
			// `posAfter` is 7, so the following " As " returns true here, before the `prevWord`
			// rules further down are reached.
			if (StringHelper.StartsWithOrdinal_IgnoreWhitespace(text, posAfter, " As ", false, false, true))
				return true;
		}

		if (index > 0)
		{
			// A match that follows " As ", "(Of " or "GetType(" is rejected.
			if (StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, " As ", false, false, true) || StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "(Of ", false, false, true) || StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "GetType(", true, false, true))
				return false;

			// The Is, IsNot, == and != endings reject only when "TypeOf" is found in the preceding
			// text.
			if (StringHelper.IndexOfCommentAndStringOrChar(textBefore, "TypeOf", 0, true) > -1)
			{
				if (StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, " Is ", false, false, true) || StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, " IsNot ", false, false, true))
					return false;
				if (StringComparisonHelper.EndsWithOrdinal(textBefore.TrimEnd(), "==") || StringComparisonHelper.EndsWithOrdinal(textBefore.TrimEnd(), "!="))
					return false;
			}
			// When a comma precedes the match inside round brackets, the matching opening bracket
			// is found. The match is rejected if that bracket starts "(Of " or the text before it
			// counts as a template-argument expression.
			if (StringHelper.CharAtOrBeforeIndex(text, index - 1) == ',' && BracketHelper.NextOpensOrContainsBracketExp(text, index, OpenType.Round))
			{
				int openingBracketIndex = BracketHelper.MatchedOpeningBracketIndex(text, index, OpenType.Round);
				if (openingBracketIndex > -1)
				{
					if (StringHelper.StartsWithOrdinal_IgnoreWhitespace(text, openingBracketIndex, "(Of ", false, false, true))
						return false;
					if (TemplateArgHelper.InTemplateArgExp(text.Substring(0, openingBracketIndex).TrimEnd()))
						return false;
				}
			}
		}

		// A line whose only content is the match is rejected when the match equals the current
		// bookmark. Otherwise, with an empty bookmark, a following "::" rejects it.
		if (App.ConvertToCS)
		{
			string bookmark = ConversionContext.Instance.GetBookmark();
			if (textBefore.Trim().Length == 0)
			{
				if (bookmark == lastPartialMatch)
					return false;
			}
			else if (bookmark.Length == 0 && StringHelper.StartsWithOrdinal_IgnoreWhitespace(text, posAfter, "::", false, true, true))
				return false;
		}

		if (index > 0)
		{
			if (App.ConvertFromCSharp)
			{
				if (StringHelper.EndsWithOrdinal_IgnoreWhitespace(text, index - 1, "as", true, false, true))
					return false;
				if (StringHelper.EndsWithOrdinal_IgnoreWhitespace(text, index - 1, "is", true, false, true))
					return false;
				if (StringHelper.EndsWithOrdinal_IgnoreWhitespace(text, index - 1, "+=", true, false, true) || StringHelper.EndsWithOrdinal_IgnoreWhitespace(text, index - 1, "-=", true, false, true))
				{
					// After += or -=, the match is accepted unless a '.' comes right after it. In
					// that case control falls through to the later rules.
					if (posAfter >= text.Length || text[posAfter] != '.')
						return true;
				}
			}

			if (App.ConvertToJava && StringHelper.EndsWithOrdinal_IgnoreWhitespace(text, index - 1, "instanceof", true, false, true))
				return false;
		}

		// `nextChar` stays '\0' when the match ends the text, so the character chain below is
		// skipped. Only the '.', lookup-table and preceding-character rules can then decide.
		char nextChar = '\0';

		if (posAfter < text.Length)
		{
			nextChar = StringHelper.CharAtOrAfterIndex(text, posAfter);
			if (nextChar == '-')
				return true;
			// A single '|' accepts, while "||" falls through to the later rules.
			if (nextChar == '+' || nextChar == '/' || (nextChar == '|' && !StringHelper.StartsWithOrdinal_IgnoreWhitespace(text, posAfter, "||", true, true, true)))
				return true;
			// A '*' or a lone '&' accepts, except when converting from C++, where both fall
			// through.
			if (nextChar == '*' || (nextChar == '&' && !StringHelper.StartsWithOrdinal_IgnoreWhitespace(text, posAfter, "&&", true, true, true)))
			{
				if (!App.ConvertFromCPlusPlus)
					return true;
			}
			else if (nextChar == ',')
			{
				// A following comma accepts unless an angle-bracket expression is involved or the
				// line holds certain keywords for the active conversion direction. Those keywords
				// are Select with New/With for Java targets, New/From/With with a ':' for C#
				// sources, and Inherits/Implements for VB targets.
				if (!BracketHelper.NextOpensOrContainsBracketExp(text, index, OpenType.Angle))
				{
					if (App.ConvertToJava && StringHelper.IndexOfCommentAndStringOrChar(text, KeywordStrings.Select, 0, true) > -1)
					{
						if (StringHelper.IndexOfCommentAndStringOrChar(text, KeywordStrings.New, 0, true) > -1 || StringHelper.IndexOfCommentAndStringOrChar(text, KeywordStrings.With, 0, true) > -1)
							return false;
					}
					if (App.ConvertFromCSharp && text.IndexOf(':') > -1)
					{
						if (StringHelper.IndexOfCommentAndStringOrChar(text, KeywordStrings.New, 0, true) > -1 || StringHelper.IndexOfCommentAndStringOrChar(text, KeywordStrings.From, 0, true) > -1 || StringHelper.IndexOfCommentAndStringOrChar(text, KeywordStrings.With, 0, true) > -1)
							return false;
					}
					if (App.ConvertToVB)
					{
						if (StringHelper.IndexOfCommentAndStringOrChar(text, "Inherits", 0, true) > -1 || StringHelper.IndexOfCommentAndStringOrChar(text, "Implements", 0, true) > -1)
							return false;
					}

					return true;
				}
			}
			else if (nextChar == ')')
			{
				// For a following ')', the match is rejected when it is a template argument or
				// when the enclosing parentheses follow sizeof, typeof or GetType. It is also
				// rejected when the parentheses follow decltype and contain only the match; any
				// other ')' case accepts.
				if (SmartQuoteMethods.AfterIsInTemplateArgExp(text, lastPartialMatch, index))
					return false;

				int nextClosingParen = text.IndexOf(')', posAfter);
				int nextOpenParen = BracketHelper.FindOpeningRoundBracket(text, nextClosingParen);

				// If no opening bracket is found at a position above 0, the keyword checks are
				// skipped and the match is accepted.
				if (nextOpenParen > 0)
				{
					if (App.ConvertFromCPlusPlus || App.ConvertFromCSharp)
					{
						if (StringHelper.EndsWithOrdinal_IgnoreWhitespace(text, nextOpenParen - 1, "sizeof", true, false, true))
							return false;
					}
					if (App.ConvertFromCSharp)
					{
						if (StringHelper.EndsWithOrdinal_IgnoreWhitespace(text, nextOpenParen - 1, "typeof", true, false, true))
							return false;
						if (StringHelper.EndsWithOrdinal_IgnoreWhitespace(text, nextOpenParen - 1, KeywordStrings.GetType, true, false, true))
							return false;
						if (BracketHelper.SubstringIgnoreCommentOrString(text, nextOpenParen, nextClosingParen).Trim() == lastPartialMatch && StringHelper.EndsWithOrdinal_IgnoreWhitespace(text, nextOpenParen - 1, KeywordStrings.Decltype, true, false, true))
							return false;
					}
				}
				return true;
			}
			else if (nextChar == '(')
			{
				// A following '(' accepts at once unless the source is C++. From C++, the match is
				// rejected after "std::function<". It is accepted when no '=' precedes it and it
				// does not follow a return or throw form, with the spelling chosen by the other
				// source flags; every other case falls through.
				if (App.ConvertFromCPlusPlus)
				{
					if (StringComparisonHelper.EndsWithOrdinal(textBefore, "std::function<"))
						return false;
					if (index <= 0 || StringHelper.CharAtOrBeforeIndex(text, index - 1) != '=')
					{
						if (App.ConvertFromVBNet)
						{
							if (!StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "Return ", false, false, true) && !StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "Return (", false, false, true) && !StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "Return(", false, false, true) && !StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "Throw ", false, false, false) && !StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "Throw (", false, false, false) && !StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "Throw(", false, false, false))
								return true;
						}
						else if (App.ConvertFromJava)
						{
							if (!StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "return ", false, false, true) && !StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "return (", false, false, true) && !StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "return(", false, false, true) && !StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "Throw ", false, false, false) && !StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "Throw (", false, false, false) && !StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "Throw(", false, false, false))
								return true;
						}
						else if (!StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "return ", false, false, true) && !StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "return (", false, false, true) && !StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "return(", false, false, true) && !StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "throw ", false, false, true) && !StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "throw (", false, false, true) && !StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "throw(", false, false, true))
							return true;
					}
				}
				else
					return true;
			}
			else if (nextChar == '<')
			{
				// Accepts a generic call shape, such as "Foo<int>(", where the matching '>' is
				// followed by '('.
				int openingBracketPosition = text.IndexOf('<', posAfter);
				int closingBracketPos = BracketHelper.FindClosingAngleBracket(text, openingBracketPosition);

				if (closingBracketPos > -1 && closingBracketPos + 1 < text.Length && StringHelper.CharAtOrAfterIndex(text, closingBracketPos + 1) == '(')
					return true;
			}
			else if (nextChar == '>')
			{
				// Rejects a name enclosed directly in angle brackets, as in "<Foo>".
				if (StringHelper.CharAtOrBeforeIndex(text, index - 1) == '<')
					return false;
			}
			else if (nextChar == '=')
			{
				return true;
			}
			else if (nextChar == '!')
			{
				return true;
			}
			else if (nextChar == '[')
			{
				if (index > 0)
				{
					char prevChar = StringHelper.CharAtOrBeforeIndex(text, index - 1);
					// A following '[' accepts only when the preceding character is not an
					// identifier character or one of '<', ',', '(' or '.'.
					if (prevChar != '\0' && prevChar != '<' && prevChar != ',' && prevChar != '(' && prevChar != '.' && !IdentifierHelper.IsLetter(prevChar) && !char.IsDigit(prevChar) && prevChar != '_')
						return true;
				}
			}
		}

		// When a '.' and an identifier follow, and the match is a known static class, the result
		// depends on whether that member is listed as returning a constant.
		if (nextChar == '.')
		{
			string nextWord = IdentifierHelper.GetIdentifier(text, posAfter + 1);
			CSMeth staticClass;
			if (nextWord.Length > 0 && LookupTables.Instance.TryGetStaticClass(lastPartialMatch, out staticClass))
			{
				if (staticClass.StatMethsThatReturnConst(nextWord))
					return false;
				else
					return true;
			}
		}

		// Only unqualified names reach the constant and field lookups.
		if (lastPartialMatch.IndexOf('.') == -1)
		{
			if (LookupTables.Instance.IsConstantName(lastPartialMatch))
				return true;

			CSField field;
			if (LookupTables.Instance.TryGetField(lastPartialMatch, out field))
			{
				if (posAfter < text.Length)
				{
					string nextWordOrSymbol = text.Substring(posAfter).TrimStart();

					// A field is rejected when it is followed by its own name or by its
					// `StatKeywordType`. It is also rejected before a comma or closing bracket
					// whose preceding token is not alphanumeric; otherwise it is accepted.
					if (StringHelper.StartsWithOrdinal_IgnoreWhitespace(nextWordOrSymbol, 0, lastPartialMatch, false, false, true) || (field.StatKeywordType.Length > 0 && StringHelper.StartsWithOrdinal_IgnoreWhitespace(nextWordOrSymbol, 0, field.StatKeywordType, false, false, true)))
						return false;

					if (IdentifierHelper.IsCommaRoundOrCurlyClosingBracket(nextChar) && !LanguageKeywords.IsAlphaNum(IdentifierHelper.CharTokenBeforeNextChar(text, posAfter)))
						return false;
				}

				return true;
			}
		}

		// This is the final fallback and judges only the character before the match.
		if (index > 0)
		{
			char prevChar = StringHelper.CharAtOrBeforeIndex(text, index - 1);

			if (App.ConvertFromCPlusPlus)
			{
				if (prevChar == '*')
					return true;
				if (prevChar == '&' && !StringHelper.EndsWithOrdinal_IgnoreWhitespace(text, index - 1, "&&", true, true, true))
					return true;
			}

			if (prevChar == '>')
			{
				// For a '>' before the match, the matching '<' is located. The match is accepted
				// if the same name stands just before that bracket.
				int lastClosingAngle = text.LastIndexOf('>', index - 1);
				int preTemplateStart = BracketHelper.FindOpeningAngleBracket(text, lastClosingAngle);
				if (preTemplateStart > -1 && lastPartialMatch.Length > 0 && StringHelper.EndsWithOrdinal_IgnoreWhitespace(text, preTemplateStart - 1, lastPartialMatch, true, true, true))
					return true;
			}
			else if (prevChar == '(')
			{
				// A '(' before the match rejects after "default(" or "foreach (" for the listed
				// directions. It rejects unconditionally when targeting Java or converting from
				// C++.
				if (App.ConvertToJavaOrCSharp && StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "default(", false, false, true))
					return false;
				if (App.ConvertFromCSharp && StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "foreach (", false, false, true))
					return false;
				if (App.ConvertToJava || App.ConvertFromCPlusPlus)
				{
					StringHelper.EndsWithOrdinal_IgnoreWhitespace(textBefore, -1, "for (", false, false, true);
					return false;
				}
			}
			else if (prevChar == ']')
				return true;
			else if (IdentifierHelper.IsIdentifierChar(prevChar))
			{
				// An empty backward identifier rejects, and lowercase declaration keywords reject
				// in every conversion direction.
				string prevWord = IdentifierHelper.GetIdentifierBackward(text, index - 1);

				if (prevWord.Length == 0)
					return false;
				if (prevWord == "class" || prevWord == "struct" || prevWord == "interface" || prevWord == "enum" || prevWord == "delegate")
					return false;
				// For VB.NET targets, a type-declaration word before the match rejects, and a
				// modifier or `Dim` before it accepts.
				if (App.ConvertToVBNet)
				{
					switch (prevWord)
					{
						case "Class":
						case "Structure":
						case "Interface":
						case "Enum":
						case "Delegate":
							return false;
						case "Protected":
						case "Dim":
						case "Public":
						case "Friend":
						case "Private":
						case "Shadows":
							return true;
					}
				}
				// Reserved words use the source-language flags and keywords use the
				// target-language flags. In both cases only cast or built-in types, void, In/in
				// (when no '.' follows), Select and Each accept; anything else rejects.
				if (LanguageKeywords.IsReservedWord(prevWord))
				{
					if (IsCastBuiltInTypeOrVoid(prevWord))
						return true;
					if (App.ConvertFromVB && nextChar != '.' && prevWord == "In")
						return true;
					if (App.ConvertFromPython && nextChar != '.' && prevWord == "in")
						return true;
					if (App.ConvertFromVB && prevWord == "Select")
						return true;
					if (App.ConvertFromVB && prevWord == "Each")
						return true;

					return false;
				}
				else if (LanguageKeywords.IsKeyword(prevWord))
				{
					if (IsCastBuiltInTypeOrVoid(prevWord))
						return true;
					if (App.ConvertToVB && nextChar != '.' && prevWord == "In")
						return true;
					if (App.ConvertToPython && nextChar != '.' && prevWord == "in")
						return true;
					if (App.ConvertToVB && prevWord == "Select")
						return true;
					if (App.ConvertToVB && prevWord == "Each")
						return true;

					return false;
				}
				else
					return true;
			}
		}

		// The match is rejected when no rule above has decided.
		return false;
	}

	/// <summary>
	/// Reports `kind` when the text ends with `name`, first in qualified form (".name") if the text
	/// contains a '.', then in bare form unless `qualifiedOnly` is set. VB sources use the
	/// whitespace-ignoring comparison. On failure `matchedKind` is `TypeKind.None`.
	/// </summary>
	private sealed class TypeSuffixMatch
	{
		private readonly string name;
		private readonly TypeKind kind;
		private readonly bool qualifiedOnly;

		public TypeSuffixMatch(string name, TypeKind kind, bool qualifiedOnly)
		{
			this.name = name;
			this.kind = kind;
			this.qualifiedOnly = qualifiedOnly;
		}

		public bool TryMatch(string text, out TypeKind matchedKind)
		{
			// Example: with `name` "Int", the text "System.Int" matches the qualified ".Int" check
			// here.
			if (text.IndexOf('.') > -1)
			{
				if (App.ConvertFromVB)
				{
					if (StringHelper.EndsWithOrdinal_IgnoreWhitespace(text, -1, "." + name, false, false, false))
					{
						matchedKind = kind;
						return true;
					}
				}
				else if (StringComparisonHelper.EndsWithOrdinal(text, "." + name))
				{
					matchedKind = kind;
					return true;
				}
			}
			// With `qualifiedOnly` set, a text without the dotted form never matches.
			if (!qualifiedOnly)
			{
				if (App.ConvertFromVB)
				{
					if (StringHelper.EndsWithOrdinal_IgnoreWhitespace(text, -1, name, false, false, false))
					{
						matchedKind = kind;
						return true;
					}
				}
				else if (StringComparisonHelper.EndsWithOrdinal(text, name))
				{
					matchedKind = kind;
					return true;
				}
			}
			matchedKind = TypeKind.None;
			return false;
		}
	}

	/// <summary>
	/// Every constant here begins with `Prefix`, so a check against `Prefix` covers all six type
	/// names.
	/// </summary>
	internal static class TempTypeNames
	{
		public const string Prefix = "TangibleCoreTemp";
		public const string SignedChar = "TangibleCoreTempSignedChar";
		public const string UnsignedChar = "TangibleCoreTempUnsignedChar";
		public const string Long = "TangibleCoreTempLong";
		public const string UnsignedInt = "TangibleCoreTempUnsignedInt";
		public const string UnsignedLong = "TangibleCoreTempUnsignedLong";
		public const string UnsignedShort = "TangibleCoreTempUnsignedShort";
	}
}

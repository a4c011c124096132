internal static class HelperClassesCPlusToVB
{
	/// <summary>
	/// Spliced into the Friend Module line of VectorHelperText; the method names inside that module
	/// are literal text, so only the module name is shared this way.
	/// </summary>
	public static string VectorHelperClassName
	{
		get
		{
			return "VectorHelper";
		}
	}
	public static string VectorHelperText
	{
		get
		{
			// Resize trims with RemoveRange when the list is longer, and otherwise appends value
			// until Count reaches newSize. For a count of 3 and newSize 5, the loop runs for i = 3
			// and 4, adding two entries; a reference-type value is added as the same reference
			// each time. Swap exchanges contents through a copy of list1, so both List objects
			// keep their identity. InitializedList returns an empty list for size 0 or less. Each
			// NestedList call creates a distinct inner list per outer slot, and the first overload
			// fills them with Nothing, the default of T.
			return @"'----------------------------------------------------------------------------------------
'	Copyright © " + CopyrightInfo.CopyrightYearRange(App.ProductName) + @" Fabrikam Code Works
'	This module can be used by anyone provided that the copyright notice remains intact.
'
'	This module is used to convert some of the C++ std::vector methods to VB.
'----------------------------------------------------------------------------------------
Imports System.Collections.Generic

Friend Module " + VectorHelperClassName + @"
	<System.Runtime.CompilerServices.Extension> _
	Public Sub Resize(Of T)(ByVal list As List(Of T), ByVal newSize As Integer, Optional ByVal value As T = Nothing)
		If list.Count > newSize Then
			list.RemoveRange(newSize, list.Count - newSize)
		ElseIf list.Count < newSize Then
			For i As Integer = list.Count To newSize - 1
				list.Add(value)
			Next i
		End If
	End Sub

	<System.Runtime.CompilerServices.Extension> _
	Public Sub Swap(Of T)(ByVal list1 As List(Of T), ByVal list2 As List(Of T))
		Dim temp As New List(Of T)(list1)
		list1.Clear()
		list1.AddRange(list2)
		list2.Clear()
		list2.AddRange(temp)
	End Sub

	Public Function InitializedList(Of T)(ByVal size As Integer, ByVal value As T) As List(Of T)
		Dim temp As New List(Of T)()
		For count As Integer = 1 To size
			temp.Add(value)
		Next count

		Return temp
	End Function

	Public Function NestedList(Of T)(ByVal outerSize As Integer, ByVal innerSize As Integer) As List(Of List(Of T))
		Dim temp As New List(Of List(Of T))()
		For count As Integer = 1 To outerSize
			temp.Add(InitializedList(Of T)(innerSize, Nothing))
		Next count

		Return temp
	End Function

	Public Function NestedList(Of T)(ByVal outerSize As Integer, ByVal innerSize As Integer, ByVal value As T) As List(Of List(Of T))
		Dim temp As New List(Of List(Of T))()
		For count As Integer = 1 To outerSize
			temp.Add(InitializedList(innerSize, value))
		Next count

		Return temp
	End Function
End Module";
		}
	}
	/// <summary>
	/// Module name for ArrayHelperClassText; the method-name properties below are spliced into that
	/// same text, so a caller that uses these properties keeps matching the generated names.
	/// </summary>
	public static string ArrayHelperClassName
	{
		get
		{
			return "Arrays";
		}
	}
	/// <summary>
	/// Names the generic filler whose T must be a class with a parameterless constructor, as its Of
	/// T As {Class, New} clause requires; each slot gets its own new instance.
	/// </summary>
	public static string InitializeWithDefaultInstancesMethodName
	{
		get
		{
			return "InitializeWithDefaultInstances";
		}
	}
	/// <summary>
	/// Names the String counterpart of the filler, which sets every slot to an empty string instead
	/// of leaving it Nothing.
	/// </summary>
	public static string InitializeStringArrayWithDefaultInstancesMethodName
	{
		get
		{
			return "InitializeStringArrayWithDefaultInstances";
		}
	}
	/// <summary>
	/// Names the padding function restricted to Structure types, whose added slots keep the default
	/// value of T.
	/// </summary>
	public static string PadValueTypeArrayWithDefaultInstancesMethodName
	{
		get
		{
			return "PadValueTypeArrayWithDefaultInstances";
		}
	}
	/// <summary>
	/// Names the padding function that fills added slots with a new T for each slot, so none of
	/// them is Nothing.
	/// </summary>
	public static string PadReferenceTypeArrayWithDefaultInstancesMethodName
	{
		get
		{
			return "PadReferenceTypeArrayWithDefaultInstances";
		}
	}
	/// <summary>
	/// Names the padding function for String arrays, which fills added slots with empty strings.
	/// </summary>
	public static string PadStringArrayWithDefaultInstancesMethodName
	{
		get
		{
			return "PadStringArrayWithDefaultInstances";
		}
	}
	/// <summary>
	/// Names the padding function for class types that leaves added slots as Nothing.
	/// </summary>
	public static string PadWithNullMethodName
	{
		get
		{
			return "PadWithNull";
		}
	}
	/// <summary>
	/// Names the routine that disposes each element of an IDisposable array.
	/// </summary>
	public static string DeleteArrayMethodName
	{
		get
		{
			return "DeleteArray";
		}
	}
	public static string ArrayHelperClassText
	{
		get
		{
			// Dim array(length - 1) declares an upper bound, so the array holds length elements,
			// and a length of 0 gives an empty array. Each Pad function returns existingItems
			// itself, not a copy, when length is not larger than its Length. Otherwise it copies
			// the items into a new array of length elements: two items padded to 5 copy indices 0
			// and 1 and fill 2 through 4. DeleteArray calls Dispose on each non-null element but
			// leaves the elements in the array.
			return @"'----------------------------------------------------------------------------------------
'	Copyright © " + CopyrightInfo.CopyrightYearRange(App.ProductName) + @" Fabrikam Code Works
'	This module can be used by anyone provided that the copyright notice remains intact.
'
'	This module provides the ability to initialize and delete array elements.
'----------------------------------------------------------------------------------------
Friend Module " + ArrayHelperClassName + @"
	Public Function " + InitializeWithDefaultInstancesMethodName + @"(Of T As {Class, New})(ByVal length As Integer) As T()
		Dim array(length - 1) As T
		For i As Integer = 0 To length - 1
			array(i) = New T()
		Next i
		Return array
	End Function

	Public Function " + InitializeStringArrayWithDefaultInstancesMethodName + @"(ByVal length As Integer) As String()
		Dim array(length - 1) As String
		For i As Integer = 0 To length - 1
			array(i) = """"
		Next i
		Return array
	End Function

	Public Function " + PadWithNullMethodName + @"(Of T As Class)(ByVal length As Integer, ByVal existingItems() As T) As T()
		If length > existingItems.Length Then
			Dim array(length - 1) As T

			For i As Integer = 0 To existingItems.Length - 1
				array(i) = existingItems(i)
			Next i

			Return array
		Else
			Return existingItems
		End If
	End Function

	Public Function " + PadValueTypeArrayWithDefaultInstancesMethodName + @"(Of T As Structure)(ByVal length As Integer, ByVal existingItems() As T) As T()
		If length > existingItems.Length Then
			Dim array(length - 1) As T

			For i As Integer = 0 To existingItems.Length - 1
				array(i) = existingItems(i)
			Next i

			Return array
		Else
			Return existingItems
		End If
	End Function

	Public Function " + PadReferenceTypeArrayWithDefaultInstancesMethodName + @"(Of T As {Class, New})(ByVal length As Integer, ByVal existingItems() As T) As T()
		If length > existingItems.Length Then
			Dim array(length - 1) As T

			For i As Integer = 0 To existingItems.Length - 1
				array(i) = existingItems(i)
			Next i

			For i As Integer = existingItems.Length To length - 1
				array(i) = New T()
			Next i

			Return array
		Else
			Return existingItems
		End If
	End Function

	Public Function " + PadStringArrayWithDefaultInstancesMethodName + @"(ByVal length As Integer, ByVal existingItems() As String) As String()
		If length > existingItems.Length Then
			Dim array(length - 1) As String

			For i As Integer = 0 To existingItems.Length - 1
				array(i) = existingItems(i)
			Next i

			For i As Integer = existingItems.Length To length - 1
				array(i) = """"
			Next i

			Return array
		Else
			Return existingItems
		End If
	End Function

	Public Sub " + DeleteArrayMethodName + @"(Of T As IDisposable)(ByVal array() As T)
		For Each element As T In array
			If element IsNot Nothing Then
				element.Dispose()
			End If
		Next element
	End Sub
End Module";
		}
	}
	/// <summary>
	/// Spliced into the Friend Module line of StringFunctionsClassText.
	/// </summary>
	public static string StringFunctionsClassName
	{
		get
		{
			return "StringFunctions";
		}
	}
	public static string StringFunctionsClassText
	{
		get
		{
			// ChangeCharacter rebuilds the string around charIndex: for "cat", index 1 and 'o', it
			// joins "c", "o" and "t". StrChr, StrRChr and StrStr return the tail from the first or
			// last match, or Nothing when the search gives -1. StrTok keeps activeString and
			// activePosition in module state, so a call with Nothing continues the last string.
			// With "a,,b" and ",", the first call returns "a" and stops on the first comma. The
			// second skips both commas and returns "b", ending at Length, and a third returns
			// Nothing.
			return @"'----------------------------------------------------------------------------------------
'	Copyright © " + CopyrightInfo.CopyrightYearRange(App.ProductName) + @" Fabrikam Code Works
'	This module can be used by anyone provided that the copyright notice remains intact.
'
'	This module provides the ability to replicate various classic C string functions
'	which don't have exact equivalents in the .NET Framework.
'----------------------------------------------------------------------------------------
Friend Module " + StringFunctionsClassName + @"
	'------------------------------------------------------------------------------------
	'	This method allows replacing a single character in a string, to help convert
	'	C++ code where a single character in a character array is replaced.
	'------------------------------------------------------------------------------------
	Public Function ChangeCharacter(ByVal sourceString As String, ByVal charIndex As Integer, ByVal newChar As Char) As String
		Return If(charIndex > 0, sourceString.Substring(0, charIndex), """") &
			newChar.ToString() & If(charIndex < sourceString.Length - 1, sourceString.Substring(charIndex + 1), """")
	End Function

	'------------------------------------------------------------------------------------
	'	This method replicates the classic C string function 'isxdigit' (and 'iswxdigit').
	'------------------------------------------------------------------------------------
	Public Function IsXDigit(ByVal character As Char) As Boolean
		If Char.IsDigit(character) Then
			Return True
		ElseIf ""ABCDEFabcdef"".IndexOf(character) > -1 Then
			Return True
		Else
			Return False
		End If
	End Function

	'------------------------------------------------------------------------------------
	'	This method replicates the classic C string function 'strchr' (and 'wcschr').
	'------------------------------------------------------------------------------------
	Public Function StrChr(ByVal stringToSearch As String, ByVal charToFind As Char) As String
		Dim index As Integer = stringToSearch.IndexOf(charToFind)
		If index > -1 Then
			Return stringToSearch.Substring(index)
		Else
			Return Nothing
		End If
	End Function

	'------------------------------------------------------------------------------------
	'	This method replicates the classic C string function 'strrchr' (and 'wcsrchr').
	'------------------------------------------------------------------------------------
	Public Function StrRChr(ByVal stringToSearch As String, ByVal charToFind As Char) As String
		Dim index As Integer = stringToSearch.LastIndexOf(charToFind)
		If index > -1 Then
			Return stringToSearch.Substring(index)
		Else
			Return Nothing
		End If
	End Function

	'------------------------------------------------------------------------------------
	'	This method replicates the classic C string function 'strstr' (and 'wcsstr').
	'------------------------------------------------------------------------------------
	Public Function StrStr(ByVal stringToSearch As String, ByVal stringToFind As String) As String
		Dim index As Integer = stringToSearch.IndexOf(stringToFind)
		If index > -1 Then
			Return stringToSearch.Substring(index)
		Else
			Return Nothing
		End If
	End Function

	'------------------------------------------------------------------------------------
	'	This method replicates the classic C string function 'strtok' (and 'wcstok').
	'	Note that the .NET string 'Split' method cannot be used to replicate 'strtok' since
	'	it doesn't allow changing the delimiters between each token retrieval.
	'------------------------------------------------------------------------------------
	Private activeString As String
	Private activePosition As Integer
	Public Function StrTok(ByVal stringToTokenize As String, ByVal delimiters As String) As String
		If Not stringToTokenize Is Nothing Then
			activeString = stringToTokenize
			activePosition = -1
		End If

		'the stringToTokenize was never set:
		If activeString Is Nothing Then
			Return Nothing
		End If

		'all tokens have already been extracted:
		If activePosition = activeString.Length Then
			Return Nothing
		End If

		'bypass delimiters:
		activePosition += 1
		Do While activePosition < activeString.Length AndAlso delimiters.IndexOf(activeString(activePosition)) > -1
			activePosition += 1
		Loop

		'only delimiters were left, so return null:
		If activePosition = activeString.Length Then
			Return Nothing
		End If

		'get starting position of string to return:
		Dim startingPosition As Integer = activePosition

		'read until next delimiter:
		Do
			activePosition += 1
		Loop While activePosition < activeString.Length AndAlso delimiters.IndexOf(activeString.Chars(activePosition)) = -1

		Return activeString.Substring(startingPosition, activePosition - startingPosition)
	End Function
End Module";
		}
	}
	/// <summary>
	/// Spliced into the Friend Module line of ConsoleInputClassText.
	/// </summary>
	public static string ConsoleInputClassName
	{
		get
		{
			return "ConsoleInput";
		}
	}
	public static string ConsoleInputClassText
	{
		get
		{
			// ReadToWhiteSpace reads one character at a time with Console.Read and skips or keeps
			// leading white space according to its flag. It then collects characters until the
			// next white-space character, which is consumed and dropped, and sets goodLastRead
			// from whether the result is non-empty. ScanfRead first matches unwantedSequence: a
			// white-space character there consumes a run of white space, leaving the next
			// character to start the result, and a mismatched literal returns Nothing. It then
			// appends until white space or until the length equals maxFieldLength, so the default
			// of -1 sets no limit. Given " " and 3 on input "  abcd", it returns "abc".
			return @"'----------------------------------------------------------------------------------------
'	Copyright © " + CopyrightInfo.CopyrightYearRange(App.ProductName) + @" Fabrikam Code Works
'	This module can be used by anyone provided that the copyright notice remains intact.
'
'	This module provides the ability to convert basic C++ 'cin' and C 'scanf' behavior.
'----------------------------------------------------------------------------------------
Friend Module " + ConsoleInputClassName + @"
	Private goodLastRead As Boolean = False
	Public ReadOnly Property LastReadWasGood() As Boolean
		Get
			Return goodLastRead
		End Get
	End Property

	Public Function ReadToWhiteSpace(ByVal skipLeadingWhiteSpace As Boolean) As String
		Dim input As String = """"

		Dim nextChar As Char
		nextChar = ChrW(System.Console.Read())
		Do While Char.IsWhiteSpace(nextChar)
			'accumulate leading white space if skipLeadingWhiteSpace is false:
			If Not skipLeadingWhiteSpace Then
				input &= nextChar
			End If
			nextChar = ChrW(System.Console.Read())
		Loop
		'the first non white space character:
		input &= nextChar

		'accumulate characters until white space is reached:
		nextChar = ChrW(System.Console.Read())
		Do While Not Char.IsWhiteSpace(nextChar)
			input &= nextChar
			nextChar = ChrW(System.Console.Read())
		Loop

		goodLastRead = input.Length > 0
		Return input
	End Function

	Public Function ScanfRead(Optional ByVal unwantedSequence As String = Nothing, Optional ByVal maxFieldLength As Integer = -1) As String
		Dim input As String = """"

		Dim nextChar As Char
		If unwantedSequence IsNot Nothing Then
			nextChar = ControlChars.NullChar
			For charIndex As Integer = 0 To unwantedSequence.Length - 1
				If Char.IsWhiteSpace(unwantedSequence.Chars(charIndex)) Then
					'ignore all subsequent white space:
					nextChar = ChrW(System.Console.Read())
					Do While Char.IsWhiteSpace(nextChar)
						nextChar = ChrW(System.Console.Read())
					Loop
				Else
					'ensure each character matches the expected character in the sequence:
					nextChar = ChrW(System.Console.Read())
					If nextChar <> unwantedSequence.Chars(charIndex) Then
						Return Nothing
					End If
				End If
			Next charIndex

			input = nextChar.ToString()
			If maxFieldLength = 1 Then
				Return input
			End If
		End If

		nextChar = ChrW(System.Console.Read())
		Do While Not Char.IsWhiteSpace(nextChar)
			input &= nextChar
			If maxFieldLength = input.Length Then
				Return input
			End If
			nextChar = ChrW(System.Console.Read())
		Loop

		Return input
	End Function
End Module";
		}
	}
	/// <summary>
	/// Spliced into the Friend Module line of RandomNumberClassText.
	/// </summary>
	public static string RandomNumberClassName
	{
		get
		{
			return "RandomNumbers";
		}
	}
	public static string RandomNumberClassText
	{
		get
		{
			// Both NextNumber overloads call the parameterless Seed on first use when r is
			// Nothing, so no setup call is needed. Each Seed call replaces r, which restarts the
			// sequence. Seed(seed) gives a repeatable sequence for a given seed on the same
			// runtime, while the parameterless Seed uses System.Random's default seeding.
			// NextNumber(ceiling) returns a value from 0 up to but not including ceiling, and
			// System.Random throws ArgumentOutOfRangeException for a negative ceiling.
			return @"'----------------------------------------------------------------------------------------
'	Copyright © " + CopyrightInfo.CopyrightYearRange(App.ProductName) + @" Fabrikam Code Works
'	This module can be used by anyone provided that the copyright notice remains intact.
'
'	This module provides the ability to replicate the behavior of the C/C++ functions for 
'	generating random numbers, using the .NET Framework System.Random class.
'	'rand' converts to the parameterless overload of NextNumber
'	'random' converts to the single-parameter overload of NextNumber
'	'randomize' converts to the parameterless overload of Seed
'	'srand' converts to the single-parameter overload of Seed
'----------------------------------------------------------------------------------------
Friend Module " + RandomNumberClassName + @"
	Private r As System.Random

	Public Function NextNumber() As Integer
		If r Is Nothing Then
			Seed()
		End If

		Return r.Next()
	End Function

	Public Function NextNumber(ByVal ceiling As Integer) As Integer
		If r Is Nothing Then
			Seed()
		End If

		Return r.Next(ceiling)
	End Function

	Public Sub Seed()
		r = New System.Random()
	End Sub

	Public Sub Seed(ByVal seed As Integer)
		r = New System.Random(seed)
	End Sub
End Module";
		}
	}
}

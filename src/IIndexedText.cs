/*
 * Declares a read-only pairing of an integer index with a text string.
 */
using System;
using System.Security.AccessControl;
internal interface IIndexedText
{
	int Index { get; }
	string Text { get; }
}

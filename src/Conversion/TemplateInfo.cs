using System.Collections.Generic;

/// <summary>
/// A template method's generic form: its template parameters, its VB type parameter list ("(Of T, U)") and its constraint.
/// </summary>
internal sealed class TemplateInfo
{
	public List<string> TemplateParameters = new List<string>();
	public string Declaration = "";
	public string Constraint = "";
}

/// <summary>
/// Names identifier casing styles: lower camel, upper camel, snake, all caps or none.
/// </summary>
internal enum NamingCase
{
	LowerCamelCase, UpperCamelCase, SnakeCase, AllCaps, None,
}

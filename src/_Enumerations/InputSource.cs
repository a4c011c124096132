/// <summary>
/// Tells whether input comes from a sample location or a file location.
/// </summary>
internal enum InputSource
{
	SampleLocation, FileLocation,
}

/*
 * Where code is located: a sample or a file.
 */
using System.Windows.Forms;

internal enum LocationType
{
	SampleLocation,
	FileLocation
}

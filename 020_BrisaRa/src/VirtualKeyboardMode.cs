/// <summary>
/// Input modes a virtual keyboard can be opened in, with Full as default.
/// </summary>
public enum VirtualKeyboardMode
{
	Full,
	Alphanumeric,
	Numeric,
	Email
}

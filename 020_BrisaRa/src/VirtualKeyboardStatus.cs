/// <summary>
/// Outcome of a virtual keyboard session: submitted or cancelled.
/// </summary>
public enum VirtualKeyboardStatus
{
	Submitted,
	Cancelled
}

/// <summary>
/// Contract for opening a virtual keyboard that reports its outcome through a callback.
/// </summary>
public interface IVirtualKeyboard
{
	void Open(string title, string defaultText, uint maxTextLength, uint xPos, uint yPos, VirtualKeyboardMode keyboardMode, OnVirtualKeyboardClosed callback);
}

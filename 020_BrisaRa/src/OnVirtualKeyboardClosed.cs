/// <summary>
/// Callback receiving the keyboard text and whether it was submitted or cancelled.
/// </summary>
public delegate void OnVirtualKeyboardClosed(string result, VirtualKeyboardStatus keyboardStatus);

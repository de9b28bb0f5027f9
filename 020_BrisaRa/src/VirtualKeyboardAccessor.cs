/// <summary>
/// Static holder for the keyboard set by InitialiseInstance; Instance is null until that call.
/// </summary>
public class VirtualKeyboardAccessor
{
    public static IVirtualKeyboard Instance { get; private set; }

    public static void InitialiseInstance(IVirtualKeyboard virtualKeyboard)
    {
        Instance = virtualKeyboard;
    }
}

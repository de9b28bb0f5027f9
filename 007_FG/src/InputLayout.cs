/// <summary>
/// Joystick layout ids RewiredManager.SetJoystickLayout switches between; 0 is the layout it
/// starts with.
/// </summary>
public static class InputLayout
{
    public const int Defualt = 0;
    public const int Japanese = 1;
}

/// <summary>
/// Menu input handler that reads its input every frame by itself instead of waiting for a focused
/// view model to drive it (for screens outside the focus system, such as the load screen).
/// </summary>
public class MenuInputHandlerBypassFocusable : MenuInputHandler
{
	protected virtual void Update()
	{
		InFocusUpdate();
	}
}

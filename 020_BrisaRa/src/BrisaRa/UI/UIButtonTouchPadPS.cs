/*
 * Keeps UIButtonSolo's in-focus update unchanged, only calling the base implementation.
 */
namespace BrisaRa.UI
{
	public class UIButtonTouchPadPS : UIButtonSolo
	{
		public override void InFocusUpdate()
		{
			base.InFocusUpdate();
		}
	}
}

/*
 * Variant of UIButtonSolo that fires on release. ActionPerformed is true only in an update where a
 * configured Rewired action reports a button release, so ButtonDown holds for that single update.
 */
using Rewired;

namespace BrisaRa.UI
{
    public class UIButtonUpSolo : UIButtonSolo
    {
        public override bool ActionPerformed()
        {
            // RewiredEnabled is false when enabled from the editor
            if (_rewiredPlayer is null)
            {
                return false;
            }

            // The first action reporting a release is enough; the rest are not checked.
            for (int i = 0; i < _rewiredActions.Length; i++)
            {
                if (_rewiredPlayer.GetButtonUp(_rewiredActions[i]))
                {
                    return true;
                }
            }

            return false;
        }
    }
}

// Stand-in for the input library's player: the raw axis value (the stand-in applies no smoothing, so it is the axis value).
namespace Rewired
{
    public partial class Player
    {
        public float GetAxisRaw(int actionId) => ActionValue(actionId, false);
    }
}

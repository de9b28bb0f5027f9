/*
 * Carries no payload of its own beyond the base message data, so CopyFrom and Refurbish have
 * nothing to do, and Serialize and Deserialize only run the base step followed by the sanity
 * check.
 */
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageServerStartLoadingLevel : GameMessageBase, ICopyable<GameMessageServerStartLoadingLevel>
    {
        public GameMessageServerStartLoadingLevel() : base(EnumGameMessageType.GMT_SERVER_START_LOADING_LEVEL)
        {
        }

        public void CopyFrom(GameMessageServerStartLoadingLevel original)
        {
        }

        public override void Refurbish()
        {
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);

            SanityCheckWriter(writer);
        }
    }
}

/*
 * Reports a tag between two network objects: the tagged object's id, which is asserted valid in
 * the constructor and before writing, and the tagging object's id, which is never checked. After
 * the base data, both ids are written and read in that order through their own Serialise and
 * Deserialise methods.
 */
using MIVAREX.Utility;
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageServerTagPlayer : GameMessageBase, ICopyable<GameMessageServerTagPlayer>
    {
        public MIVAREXNetID TaggedNetObjectId;
        public MIVAREXNetID TaggingNetObjectId;

        public GameMessageServerTagPlayer() : base(EnumGameMessageType.GMT_SERVER_TAG_PLAYER)
        {
        }

        public GameMessageServerTagPlayer(MIVAREXNetID taggedNetObjectId, MIVAREXNetID taggingNetObjectId)
            : base(EnumGameMessageType.GMT_SERVER_TAG_PLAYER)
        {
            GDbg.assert(taggedNetObjectId.IsValid());
            // Only the tagged id is asserted; the tagging id is stored as given.
            TaggedNetObjectId = taggedNetObjectId;
            TaggingNetObjectId = taggingNetObjectId;
        }

        public void CopyFrom(GameMessageServerTagPlayer original)
        {
            TaggedNetObjectId = original.TaggedNetObjectId;
            TaggingNetObjectId = original.TaggingNetObjectId;
        }

        public override void Refurbish()
        {
            // Refurbish clears both ids, so an id must be assigned again before the next Serialize
            // passes its assert.
            TaggedNetObjectId.Clear();
            TaggingNetObjectId.Clear();
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            TaggedNetObjectId.Deserialise(reader);
            TaggingNetObjectId.Deserialise(reader);
            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            GDbg.assert(TaggedNetObjectId.IsValid());
            TaggedNetObjectId.Serialise(writer);
            TaggingNetObjectId.Serialise(writer);
            SanityCheckWriter(writer);
        }
    }
}

/*
 * Networked component holding a points amount, which ScoreAwarder reads from a scoring object's
 * parent. The amount is synced as one Int32.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
    public class ScoreValue : FGBehaviour, INetworkedSerialisableComponent
    {
        [SerializeField]
        private int _pointsAmount = 1;

        public NASType ComponentType => NASType.ScoreValue;

        public int PointsAmount => _pointsAmount;

        public void NetSerialise(NetworkWriter writer)
        {
            writer.Write(_pointsAmount);
        }

        public void NetDeserialise(NetworkReader reader)
        {
            _pointsAmount = reader.ReadInt32();
        }

        /// <summary>
        /// Editor validation only logs amounts of zero or below; it does not correct them.
        /// </summary>
        private void OnValidate()
        {
            if (_pointsAmount <= 0)
                Debug.LogError($"[ScoreValue] { this.name } does not have a valid Points Amount value ({ _pointsAmount }).");
        }
    }
}

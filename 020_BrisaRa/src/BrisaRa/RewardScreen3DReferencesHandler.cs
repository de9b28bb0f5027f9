using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Holds the scene objects the reward screens use: the character and its animator, the crown
    /// shown on a victory, and the particles played when a reward is punched or equipped.
    /// </summary>
    public class RewardScreen3DReferencesHandler : MonoBehaviour
    {
        [SerializeField]
        public GameObject FallGuyGameObject;

        [SerializeField]
        public Animator CharacterAnimator;

        [SerializeField]
        public GameObject CharacterCrown;

        [SerializeField]
        public ParticleSystem[] OnPunchRewardParticles;

        [SerializeField]
        public ParticleSystem OnEquipRewardParticles;
    }
}

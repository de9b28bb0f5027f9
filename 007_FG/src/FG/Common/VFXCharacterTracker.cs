/*
 * Copies a character's position and rotation onto this object every LateUpdate and keeps the
 * object across scene loads. With no target set, it stays where it is.
 */
using UnityEngine;

namespace FG.Common
{
    public class VFXCharacterTracker : MonoBehaviour
    {
        public Transform CharacterTransform;

        void Start()
        {
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// LateUpdate runs after all Update calls, so the copy includes the character's movement
        /// for that frame.
        /// </summary>
        void LateUpdate()
        {
            if (CharacterTransform == null)
            {
                return;
            }

            transform.position = CharacterTransform.position;
            transform.rotation = CharacterTransform.rotation;
        }
    }
}

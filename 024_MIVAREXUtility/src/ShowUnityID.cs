/*
 * On Awake, which also runs in edit mode, copies the GameObject's instance ID and hash code into
 * public fields shown in the inspector.
 */
using UnityEngine;

namespace MIVAREX.Utility
{
    [ExecuteInEditMode]
    public class ShowUnityID : MonoBehaviour
    {
        public int InstanceID;
        public int HashCode;

        void Awake()
        {
            InstanceID = this.gameObject.GetInstanceID();
            HashCode = this.gameObject.GetHashCode();
        }
    }
}

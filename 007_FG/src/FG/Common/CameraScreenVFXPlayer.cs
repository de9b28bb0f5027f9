/*
 * Base for screen-effect players: Init stores the post-process script and camera that subclasses
 * drive, and the show, hide and toggle hooks do nothing here. The two helpers change the
 * post-process script only when one is set.
 */
using UnityEngine;

namespace FG.Common
{
    public class CameraScreenVFXPlayer : MonoBehaviour
    {
        protected PostprocessCustom _postProcessScript;
        protected Camera _brainCamera;

        public virtual void Init(PostprocessCustom postProcessScript, Camera brainCamera)
        {
            _postProcessScript = postProcessScript;
            _brainCamera = brainCamera;
        }

        public virtual void ShowScreenVFX(float duration)
        {
        }

        public virtual void HideScreenVFX(bool instantlyWithReset)
        {
        }

        public virtual void ToggleVFX(bool on)
        {
        }

        protected void SetPostProcessMaterial(Material material)
        {
            // Assigns only when the material differs, so repeated calls with the same material
            // leave the script untouched.
            if (_postProcessScript != null && _postProcessScript.material != material)
            {
                _postProcessScript.material = material;
            }
        }

        protected void TogglePostProcessScript(bool on)
        {
            if (_postProcessScript != null)
            {
                _postProcessScript.enabled = on;
            }
        }
    }
}

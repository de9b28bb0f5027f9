/*
 * Draws debug shapes for the attached Rigidbody: its velocity as a line from its position, and its
 * centre of mass as a 0.2-unit cube. In play mode Update draws them each frame with Debug.DrawLine
 * and DebugDraw.Cube. In the editor outside play mode, OnDrawGizmos draws the same shapes with
 * Gizmos, but only when ShowInEditor is set.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace MIVAREX.Utility
{
    /// <summary>
    /// Drawing Debug Visualisation for Rigidbodies.
    /// </summary>
    public class RigidbodyVisualiser : MonoBehaviour
    {
        [SerializeField]
        private bool ShowInEditor = false;

        [Header("Velocity")]
        [SerializeField]
        private bool ShowVelocity = true;

        [SerializeField]
        private Color VelocityColour = new Color(0.2f, 0.7f, 0.5f);

        [SerializeField]
        private float VelocityScale = 1.0f;

        /// <summary>
        /// Seconds the play-mode velocity line stays visible, where 0 shows it for one frame; Gizmo
        /// drawing ignores it.
        /// </summary>
        [SerializeField]
        private float VelocityRenderDuration = 0.0f;

        [Header("Centre Of Mass")]
        [SerializeField]
        private bool ShowCentreOfMass = true;

        [SerializeField]
        private Color CentreOfMassColour = new Color(0.3f, 0.3f, 0.8f);

        private Rigidbody rigidbody = null;

        private void Update()
        {
            // Looked up every frame, so a Rigidbody added or removed at runtime is picked up; with
            // none present, nothing is drawn.
            rigidbody = GetComponent<Rigidbody>();
            if (rigidbody != null)
            {
                Vector3 transformPosition = rigidbody.position;

                if (ShowVelocity)
                {
                    // The final false turns off depth testing, so the line shows through other
                    // geometry.
                    Debug.DrawLine(
                        transformPosition,
                        transformPosition + (rigidbody.velocity * VelocityScale),
                        VelocityColour,
                        VelocityRenderDuration,
                        false);
                }

                if (ShowCentreOfMass)
                {
                    DebugDraw.Cube(rigidbody.worldCenterOfMass, 0.2f, CentreOfMassColour, 0.0f, false);
                }
            }
        }

        private void OnDrawGizmos()
        {
            if (ShowInEditor && !Application.isPlaying)
            {
                rigidbody = GetComponent<Rigidbody>();
                if (rigidbody != null)
                {
                    Vector3 transformPosition = rigidbody.position;

                    if (ShowVelocity)
                    {
                        Gizmos.color = VelocityColour;
                        Gizmos.DrawLine(transformPosition, transformPosition + (rigidbody.velocity * VelocityScale));
                    }

                    if (ShowCentreOfMass)
                    {
                        Gizmos.color = CentreOfMassColour;
                        Gizmos.DrawCube(rigidbody.worldCenterOfMass, Vector3.one * 0.2f);
                    }
                }
            }
        }
    }
} // namespace MIVAREX.Utility

/*
 * Lets the player-colour shader values on a character's skinned meshes be edited from the
 * inspector, including in edit mode. Awake copies the current values from the first renderer's
 * material into the public fields, and OnValidate pushes the fields back onto every
 * SkinnedMeshRenderer beneath the object.
 */
using UnityEngine;

namespace FG.Common
{
    [ExecuteInEditMode]
    public class PlayerColourTweaker : MonoBehaviour
    {
        /// <summary>
        /// Property IDs are looked up once, so each get or set avoids a string lookup.
        /// </summary>
        private static readonly int AColour = Shader.PropertyToID("_AColor");
        private static readonly int AGlossiness = Shader.PropertyToID("_AGlossiness");
        private static readonly int AMetallic = Shader.PropertyToID("_AMetallic");
        private static readonly int BColour = Shader.PropertyToID("_BColor");
        private static readonly int BGlossiness = Shader.PropertyToID("_BGlossiness");
        private static readonly int BMetallic = Shader.PropertyToID("_BMetallic");
        private static readonly int EyesColor = Shader.PropertyToID("_EyesColor");
        private static readonly int FaceColor = Shader.PropertyToID("_FaceColor");

        public Color _AColour;
        [Range(0, 1)]
        public float _AGlossiness;
        [Range(0, 1)]
        public float _AMetallic;
        public Color _BColour;
        [Range(0, 1)]
        public float _BGlossiness;
        [Range(0, 1)]
        public float _BMetallic;
        public Color _EyesColor;
        public Color _FaceColor;

        private SkinnedMeshRenderer[] _renderers;

        void Awake()
        {
            // Covers renderers on this object and all its children. At least one is needed,
            // because index 0 is read next.
            _renderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();

            // Only the first renderer is read, so the fields start from its values even if other
            // renderers differ.
            var material = _renderers[0].material;
            _AColour = material.GetColor(AColour);
            _AGlossiness = material.GetFloat(AGlossiness);
            _AMetallic = material.GetFloat(AMetallic);

            _BColour = material.GetColor(BColour);
            _BGlossiness = material.GetFloat(BGlossiness);
            _BMetallic = material.GetFloat(BMetallic);

            _EyesColor = material.GetColor(EyesColor);
            _FaceColor = material.GetColor(FaceColor);
        }

        void OnValidate()
        {
            UpdateMaterial();
        }

        void UpdateMaterial()
        {
            // OnValidate can run before Awake has filled the array; until then nothing is applied.
            if (_renderers == null) return;
            foreach (var renderer in _renderers)
            {
                Material material;
                // In play mode .material gives each renderer its own instance. Outside play mode a
                // copy of the shared material is made and assigned, so the asset itself is not
                // edited.
                if (Application.isPlaying)
                {
                    material = renderer.material;
                }
                else
                {
                    material =new Material(renderer.sharedMaterial);
                    renderer.sharedMaterial = material;
                }

                material.SetColor(AColour, _AColour);
                material.SetFloat(AGlossiness, _AGlossiness);
                material.SetFloat(AMetallic, _AMetallic);

                material.SetColor(BColour, _BColour);
                material.SetFloat(BGlossiness, _BGlossiness);
                material.SetFloat(BMetallic, _BMetallic);

                material.SetColor(EyesColor, _EyesColor);
                material.SetColor(FaceColor, _FaceColor);
            }
        }
    }
}

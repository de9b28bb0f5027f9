/*
 * Puts a texture on the first child renderer through a property block, choosing at random from the
 * options when IsRandom is set. It runs in Awake and whenever inspector values change.
 */
using UnityEngine;

public class COMMON_CollectablesTextureSwap : MonoBehaviour
{
   [SerializeField] private bool IsRandom = false;
   [SerializeField] private Texture2D MaterialTexture;
   [SerializeField] private Texture2D[] RandomTextureOptions;

   private MaterialPropertyBlock _propertyBlock;
   private Renderer _renderer;
   
   private void SetTexture()
   {
      if (_propertyBlock == null)
         _propertyBlock = new MaterialPropertyBlock();

      if (_renderer == null)
         _renderer = GetComponentInChildren<Renderer>();

      if (IsRandom)
      {
         // The upper bound is exclusive, so any index can be picked; the pick overwrites
         // MaterialTexture, so each validation picks again.
         int selection = Random.Range(0, RandomTextureOptions.Length );
         MaterialTexture = RandomTextureOptions[selection];
      }
      
      _propertyBlock.SetTexture("_MainTex",MaterialTexture);
      _renderer.SetPropertyBlock(_propertyBlock);
      
   }
   
   private void OnValidate() => SetTexture();
   private void Awake() => SetTexture();
}

/*
 * Keeps a line between a target object and this object visible by making whatever lies between
 * them half-transparent. Each physics step casts every hit along that segment on the layer mask. A
 * first pass restores the original materials of cached objects that are no longer hit, and a
 * second pass swaps new hits to a shared transparent material. The per-slot colour and texture of
 * the original materials are copied into property blocks. Originals are cached by the hit
 * GameObject's instance ID, and Start picks a default target that SetTarget can replace.
 */
using System.Collections.Generic;
using UnityEngine;
using FG.Common;

public class CheckPlayerObscured : MonoBehaviour
{
    /// <summary>
    /// Material array as it was before the swap, together with the renderer it came from.
    /// </summary>
    public class Cache
    {
        public Renderer Renderer;
        public Material[] Materials;
        public int ID;
    }
    
    [SerializeField] private LayerMask _layerMask;
    [SerializeField] private Material _transparentMaterial;
    
    private GameObject _target = null;
    
    /// <summary>
    /// Keyed by the instance ID of the hit GameObject, which can differ from the renderer's own
    /// object because the renderer is looked up in children.
    /// </summary>
    private Dictionary<int, Cache> _transparentCache;
    /// <summary>
    /// Keys are gathered here and removed after the loop because the dictionary cannot change while
    /// it is being enumerated.
    /// </summary>
    private List<int> _keysToRemove;

    private MaterialPropertyBlock _materialPropertyBlock;
    private int _shaderPropertyIDColor;
    private int _shaderPropertyIDTexture;

    public void SetTarget(GameObject player)
    {
        _target = player;
    }
    
    private void Start()
    {
        _transparentCache = new Dictionary<int, Cache>();
        _keysToRemove = new List<int>();
        
        _target = FindObjectOfType<FallGuysCharacterControllerInput>()?.gameObject;
        
        _materialPropertyBlock = new MaterialPropertyBlock();
        _shaderPropertyIDColor = Shader.PropertyToID("_Color");
        _shaderPropertyIDTexture = Shader.PropertyToID("_MainTex");
    }

    private void FixedUpdate()
    {
        if (_target == null)
            return;
        
        if(_transparentCache != null && _keysToRemove != null && _target != null)
        {
            Ray r = new Ray();
            r.origin = _target.transform.position;
            r.direction = this.transform.position - _target.transform.position;
        
            // The length is capped at the distance between the two objects, so nothing beyond this
            // object is hit.
            RaycastHit[] r_hits = Physics.RaycastAll(r, Vector3.Distance(_target.transform.position, this.transform.position), _layerMask);
            
            foreach (KeyValuePair<int, Cache> c in _transparentCache)
            {
                bool found = false;

                foreach (RaycastHit hit in r_hits)
                {
                    if (hit.transform.gameObject.GetInstanceID() == c.Key)
                    {
                        found = true;
                        break;
                    }
                }

                if (found == false)
                {
                    // Skips a renderer that has been destroyed while its entry is still dropped
                    // from the cache.
                    if (c.Value.Renderer != null)
                    {
                        c.Value.Renderer.materials = c.Value.Materials;
                        c.Value.Renderer.SetPropertyBlock(null);
                    }
                    
                    _keysToRemove.Add(c.Key);
                }
            }

            foreach (int k in _keysToRemove)
            {
                _transparentCache.Remove(k);
            }
            _keysToRemove.Clear();

            foreach (RaycastHit hit in r_hits)
            {
                // Objects already cached are skipped, so their cached originals are never replaced
                // by the transparent set.
                if (!_transparentCache.ContainsKey(hit.transform.gameObject.GetInstanceID()))
                {
                    Renderer renderer = hit.transform.gameObject.GetComponentInChildren<Renderer>();
                    if (renderer != null)
                    {
                        Cache cache = new Cache();
                        cache.Renderer = renderer;
                        cache.Materials = renderer.materials;
                        cache.ID = hit.transform.gameObject.GetInstanceID();
                        
                        Material[] originalMaterials = renderer.materials;
                        Material[] transparentMaterials = new Material[originalMaterials.Length];

                        bool shaderPropertySet = false;
                        for (var i = 0; i < originalMaterials.Length; i++)
                        {
                            // Every slot gets the same transparent material; each slot's own look
                            // comes only from its property block.
                            transparentMaterials[i] = _transparentMaterial;
      
                            // One block is reused for all slots, so it is cleared per slot to keep
                            // one slot's colour or texture from carrying into the next.
                            _materialPropertyBlock.Clear();
                            shaderPropertySet = false;
                            
                            if (originalMaterials[i].HasProperty(_shaderPropertyIDColor))
                            {
                                Color color = originalMaterials[i].color;
                                // Keeps the original RGB and sets alpha to 0.5, so an opaque red
                                // (1, 0, 0, 1) becomes (1, 0, 0, 0.5).
                                color.a = 0.5f;
                        
                                _materialPropertyBlock.SetColor(_shaderPropertyIDColor, color);
                                shaderPropertySet = true;
                            }
                    
                            var texture = originalMaterials[i].GetTexture(_shaderPropertyIDTexture);
                            if (texture != null)
                            {
                                _materialPropertyBlock.SetTexture(_shaderPropertyIDTexture, texture);
                                shaderPropertySet = true;
                            }

                            // A slot whose original has neither a colour nor a main texture gets
                            // no block at all.
                            if (shaderPropertySet)
                            {
                                renderer.SetPropertyBlock(_materialPropertyBlock, i);
                            }
                        }

                        renderer.materials = transparentMaterials;

                        // Same instance ID that the first pass compares against raycast hits on
                        // later steps.
                        _transparentCache.Add(hit.transform.gameObject.GetInstanceID(), cache);
                    }
                }
            }
        }
    }
}

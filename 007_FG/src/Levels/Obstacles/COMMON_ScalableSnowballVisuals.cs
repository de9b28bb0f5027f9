/*
 * On clients, turns on the sprinkle and explosion objects once the watched scaleable object has
 * grown a set fraction of the way from its starting scale to its target. The threshold is computed
 * once in Awake from the scale and target at that moment.
 */
using FG.Common;
using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_ScalableSnowballVisuals : FGBehaviour
    {
        [SerializeField] private float _proportionToShowSprinkles = 0.75f;
        [SerializeField] private GameObject _sprinklesObject;
        [SerializeField] private GameObject _explodeParticle;
        [SerializeField] private COMMON_Scaleable _scaleable;

        private Transform _scalableTransform;
        private Vector3 _initialScale;
        private Vector3 _targetScale;
        private Vector3 _scaleToEnableSprinkles;

        private void Awake(){
            if (GameState.IsStandaloneServer) {
                // Destroy takes effect after this frame, so the rest of Awake still runs on the
                // server.
                Destroy(this);
            }

            _scalableTransform = _scaleable.transform;
            _explodeParticle.SetActive(false);
            _sprinklesObject.SetActive(false);
            _initialScale = _scalableTransform.localScale;
            _targetScale = _scaleable.TargetScale;
            // With initial x 1, target x 3 and proportion 0.75, the objects show from x 2.5; only
            // x is compared later.
            _scaleToEnableSprinkles = Vector3.Lerp(_initialScale, _targetScale, _proportionToShowSprinkles);
        }

        private void LateUpdate()
        {
            // Once reached, the objects stay enabled; nothing here turns them off again.
            if (_scalableTransform.localScale.x >= _scaleToEnableSprinkles.x)
            {
                _explodeParticle.SetActive(true);
                _sprinklesObject.SetActive(true);
            }
        }
    }
}

/*
 * Pools a fixed number of prefab instances and, after an initial delay, activates them one after
 * another at a point near this object, giving each one a random velocity when it has a Rigidbody.
 * Instances are reused round-robin, so once every slot has been used the oldest is moved rather
 * than a new one created. After each spawn, a random wait until the next is drawn from a range.
 */
using System.Collections;
using Rennelor.Tools.Utils;
using UnityEngine;
using Util;

namespace FG.Common
{
    public class ObjectSpawner : MonoBehaviour
    {
        [SerializeField]
        private GameObject _prefab = null;
        
        [SerializeField]
        private int _maxInstances = 5;

        [SerializeField]
        private Vector3 _spawnOffset = Vector3.zero;
        
        /// <summary>
        /// Each axis of the offset is shifted by a uniform random amount in [-jitter, +jitter];
        /// values near zero skip the random draws.
        /// </summary>
        [SerializeField]
        public float _positionJitter = 0f;
        
        [SerializeField]
        private float _initialDelayInSeconds = 0f;
        [SerializeField]
        private FloatRange _delayInSeconds;
        
        [SerializeField]
        private Vector3Range _initialVelocity;

        /// <summary>
        /// Pool built in Start; _instanceIndex is the next slot to reuse.
        /// </summary>
        private GameObject[] _instances = null;
        private int _instanceIndex = 0;

        /// <summary>
        /// Recomputed on every read, so each spawn and each gizmo redraw gets its own random point
        /// when jitter is set; the offset is local and TransformPoint applies this object's
        /// position, rotation and scale.
        /// </summary>
        private Vector3 SpawnTarget
        {
            get
            {
                if (Mathf.Abs(_positionJitter) > Mathf.Epsilon)
                {
                    Vector3 jitteredOffset = _spawnOffset;

                    jitteredOffset.x += Mathf.Lerp(-_positionJitter, _positionJitter, Random.value);
                    jitteredOffset.y += Mathf.Lerp(-_positionJitter, _positionJitter, Random.value);
                    jitteredOffset.z += Mathf.Lerp(-_positionJitter, _positionJitter, Random.value);

                    return transform.TransformPoint(jitteredOffset);
                }

                return transform.TransformPoint(_spawnOffset);
            }
        }

        private IEnumerator Start()
        {
            // The pool size is fixed here and never grows.
            _instances = new GameObject[_maxInstances];
            for (int i = 0; i < _maxInstances; ++i)
            {
                GameObject go = Instantiate(_prefab);
                go.SetActive(false);
                _instances[i] = go;
            }

            yield return Run();
        }
        
        private IEnumerator Run()
        {
            yield return CoroutineUtils.WaitForSeconds.Get(_initialDelayInSeconds);
     
            // Both start at zero, so the first spawn happens on the first frame after the initial
            // delay.
            float delay = 0f;
            float spawnTimestamp = 0f;
            while (true)
            {
                if (Time.time > spawnTimestamp + delay)
                {
                    GameObject go = _instances[_instanceIndex];
                    // Wraps the slot index: with 5 instances, the slots go 0, 1, 2, 3, 4, 0,
                    // reactivating an object that may still be active.
                    _instanceIndex = (_instanceIndex + 1) % _maxInstances;
                    
                    go.transform.position = SpawnTarget;
                    go.SetActive(true);

                    var rb = go.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        rb.velocity = _initialVelocity.RandomValueInRange;
                    }

                    spawnTimestamp = Time.time;
                    // A new delay is drawn after each spawn, and checks run once per frame, so at
                    // most one object spawns per frame, however short the delay.
                    delay = _delayInSeconds.RandomValueInRange;
                }
                
                yield return null;
            }
        }

        /// <summary>
        /// Draws the spawn point in the editor; with jitter set, each redraw shows a different
        /// random sample.
        /// </summary>
        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawCube(SpawnTarget, Vector3.one);
        }
    }
}

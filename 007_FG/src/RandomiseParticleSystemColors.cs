/*
 * On each enable, picks one colour at random and applies it as the start colour of every listed
 * particle system.
 */
using UnityEngine;

public class RandomiseParticleSystemColors : MonoBehaviour
{
    [SerializeField] private ParticleSystem[] _particleSystems;
    [SerializeField] private Color[] _randomColors;

    void OnEnable()
    {
        // Integer Random.Range excludes the upper bound, so the drawn index always falls inside a
        // non-empty colour list.
        Color randomColor = _randomColors[UnityEngine.Random.Range(0, _randomColors.Length)];

        foreach (var particleSystem in _particleSystems)
        {
            var main = particleSystem.main;
            main.startColor = randomColor;
        }
    }
}

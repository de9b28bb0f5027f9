/*
 * On Start, instantiates the character menu prefab as a child of the spawn point.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuCommonScene : MonoBehaviour
{
    [SerializeField] private Transform _spawnPoint;
    [SerializeField] public GameObject _characterMenuPrefab;

    private void Start()
    {
        Instantiate(_characterMenuPrefab, _spawnPoint);
    }
}

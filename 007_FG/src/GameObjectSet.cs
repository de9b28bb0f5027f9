/*
 * Asset, created from the editor's create menu, that holds a plain list of GameObject references.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[CreateAssetMenu(fileName = "GameObjectSet", menuName = "Fall Guys/RandomGeneration/GameObjectSet", order = 0)]
public class GameObjectSet : ScriptableObject {
    public List<GameObject> GameObjects;
}

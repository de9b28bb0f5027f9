/*
 * Serializable string key and sprite pair, so it can be edited in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class StringSpriteKeyValuePair
{
    public string Key;
    public Sprite Value;
}

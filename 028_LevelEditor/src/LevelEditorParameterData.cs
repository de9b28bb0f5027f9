/*
 * A component that tags its GameObject with one level editor parameter category.
 */
using UnityEngine;

public class LevelEditorParameterData : MonoBehaviour
{
    public enum ParameterDataType
    {
        Colour,
        Size,
        Direction,
        Speed,
        Pattern,
        Ammo
    }

    public ParameterDataType _dataType;
}

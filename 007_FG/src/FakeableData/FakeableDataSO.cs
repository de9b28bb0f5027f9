/*
 * ScriptableObject asset that holds one serialized value of type T.
 */
using UnityEngine;

namespace FakeableData
{
  public class FakeableDataSO<T> : ScriptableObject
  {
    [SerializeField] private T data;

    public T GetScriptableObjectData()
    {
      return data;
    }
  }
}

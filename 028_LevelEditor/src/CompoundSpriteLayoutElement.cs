using UnityEngine;

/// <summary>
/// Marks one visual variant: the sprite is its colour option and the layout string names its
/// arrangement.
/// </summary>
public class CompoundSpriteLayoutElement : MonoBehaviour
{
  #region PUBLIC

  [SerializeField]
  private Sprite _sprite;

  [SerializeField]
  private string _layout;

  public Sprite Sprite { get => _sprite;}
  public string Layout { get => _layout; }

  /// <summary>
  /// The variant shown or hidden is this element's own GameObject.
  /// </summary>
  public GameObject Object { get => gameObject; }

  #endregion PUBLIC
}

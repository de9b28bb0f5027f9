/*
 * Carousel tab component that remembers which placeable category it stands for and shows a text
 * label for it. SetTabCategory sets both together.
 */
using TMPro;
using UnityEngine;

public class LevelEditorCarrouselCategoryTab : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _categoryLabel;

    private LevelEditorPlaceableObject.Category _category;

    public LevelEditorPlaceableObject.Category Category { get => _category; }

    public void SetTabCategory(LevelEditorPlaceableObject.Category category, string label)
    {
        _category = category;
        _categoryLabel.text = label;
    }
}

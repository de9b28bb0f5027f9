/*
 * Shows the description text for a chosen editor category and slides an arrow sideways to that
 * category's configured X position. Callers pass an index to SetCategoryIndex, which stores it and
 * then applies the matching entry's text and arrow offset through SetDescription.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Albenia.Framework;

public class LevelEditor_CategoryDescriptionController : MonoBehaviour
{

    [Header("CategoryDescriptions")]
    public List<LevelEditor_CategoryDescription> CategoryDescriptions = new();

    private int _currentCategoryIndex = 0;

    [SerializeField]
    private TextMeshProUGUI _descriptionText;

    [SerializeField]
    private GameObject _categoryArrow;

    private void Start()
    {

    }

    void Update()
    {

    }

    public void SetCategoryIndex(int index)
    {
        // An index equal to or past the list count is ignored, so the previous index and display
        // stay as they were.
        if (CategoryDescriptions.Count > 0 && CategoryDescriptions.Count > index)
        {

            _currentCategoryIndex = index;
            SetDescription();
        }
    }

    private void SetDescription()
    {
        // If either reference is unassigned, the index is still stored but nothing on screen
        // changes.
        if (Helpers.IsNotNull(_descriptionText) && Helpers.IsNotNull(_categoryArrow))
        {
            _descriptionText.text = CategoryDescriptions[_currentCategoryIndex]._DescriptionText;

            // Only X is replaced; the arrow keeps its current local Y and Z.
            var v = _categoryArrow.transform.localPosition;
            v = new Vector3(CategoryDescriptions[_currentCategoryIndex]._arrowXPosition, v.y, v.z);
            _categoryArrow.transform.localPosition = v;
        }
    }

    [System.Serializable]
    public class LevelEditor_CategoryDescription
    {
        public int _CategoryIndex;

        public string _DescriptionText;

        public float _arrowXPosition;

        public string _localisationKey;
    }
}

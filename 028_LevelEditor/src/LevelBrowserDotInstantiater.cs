/*
 * Keeps a row of page-indicator dots under this transform: one selected dot cloned in Awake, and a
 * list of unselected dot clones placed between a left and a right prompt. SetDotAmounts grows or
 * shrinks that list and reorders the siblings as left prompt, dots, right prompt. SetSelectedIndex
 * then moves the selected dot into that order by sibling index.
 */
using System.Collections.Generic;
using Events;
using UnityEngine;
using Albenia.Framework;

public class LevelBrowserDotInstantiater : MonoBehaviour
{
    [SerializeField] 
    private GameObject _selectedDotPrefab;
    private GameObject _selectedDot;
    [SerializeField] 
    private GameObject _unselectedDotPrefab;
    [SerializeField] 
    private Transform _leftPrompt;
    [SerializeField] 
    private Transform _rightPrompt;

    
    private GameObject[] _unselectedDots = new GameObject[0];

    private int _selectedIndex = 0;

    private void Awake()
    {
        _selectedDot = Instantiate(_selectedDotPrefab, transform);
        _selectedDot.SetActive(true);
        // Once the prefabs are switched off, clones made from them start inactive, which is why
        // SetDotAmounts activates each unselected dot explicitly.
        _selectedDotPrefab.SetActive(false);
        _unselectedDotPrefab.SetActive(false);
    }

    public void SetSelectedIndex(int index)
    {
        // Negative indices are ignored, and the last valid index is kept.
        if (index < 0)
            return;
        
        _selectedIndex = index;
        // Sibling 0 is the left prompt, so index 0 lands at sibling 1. The clamp stops it one past
        // the last unselected dot: index 9 with 4 dots gives sibling 5.
        _selectedDot.transform.SetSiblingIndex(Mathf.Clamp(_selectedIndex + 1, 1, _unselectedDots.Length + 1));
    }

    public void SetDotAmounts(int dotAmounts)
    {
        int diff = Helpers.IsNull(_unselectedDots) ? 0 : _unselectedDots.Length;
        List<GameObject> unDots = new List<GameObject>();
        unDots.AddRange(_unselectedDots);
        if (dotAmounts < diff)
        {
            // Shrinking destroys dots from the front of the list.
            int dif = dotAmounts < diff ? diff - dotAmounts : 0;
            while (dif > 0 && unDots.Count > 0)
            {
                Destroy(unDots[0]);
                unDots.RemoveAt(0);
                
                dif--;
            }
        }
        else if (dotAmounts > diff)
        {
            int dif = dotAmounts > diff ? dotAmounts - diff : 0;
            while (dif > 0)
            {
                unDots.Add(Instantiate(_unselectedDotPrefab, transform));
                
                dif--;
            }
        }
        
        
        _leftPrompt.SetSiblingIndex(0);
        for (int i = 0; i < unDots.Count; i++)
        {
            unDots[i].gameObject.SetActive(true);
            unDots[i].transform.SetSiblingIndex(i + 1);
        }
        _rightPrompt.SetSiblingIndex(unDots.Count + 1);
        
        _unselectedDots = unDots.ToArray();
        
        // Reapplies the stored index so the selected dot is clamped again against the new dot
        // count.
        SetSelectedIndex(_selectedIndex);
    }
    
}

/*
 * After the bound collection finishes building, packs the spawned instances' game objects into a
 * two-dimensional array sized from the layout group's constraint count, hands it to the grid
 * carousel, then runs the base finish.
 */
using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.UI;

public class GridCollectionBinding : CollectionBinding
{
    [SerializeField]
    private GridCarrouselInputHandler _gridCarrousel;
    [SerializeField]
    private GridLayoutGroup _layoutGroup;
    
    protected override void OnHandleFinish()
    {
        int count = _layoutGroup.constraintCount;
        // Rounds up the instance count divided by constraintCount, e.g. 7 instances over 3 gives 3.
        int rows = Mathf.CeilToInt(_instances.Count / (float)count);
        GameObject[,] options = new GameObject[count, rows];
        for (int i = 0; i < _instances.Count; i++)
        {
            // Instance i is stored at [i / rows, i % rows] using integer division; with 7
            // instances and a constraint of 3, rows is 3, so instance 4 goes to [1, 1].
            int col = i % rows;
            int row = Mathf.FloorToInt(i / rows);
            options[row, col] = _instances[i].gameObject;
        }
        _gridCarrousel.SetOptions(options);
        
        base.OnHandleFinish();
    }

}

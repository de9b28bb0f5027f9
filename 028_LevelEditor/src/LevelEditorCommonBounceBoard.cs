/*
 * Awake caches the required COMMON_BounceBoard. ResetActiveObject links the board to the editor's
 * active-object reset: it runs the base reset first, then returns the board to primed if one was
 * found.
 */
using Levels;
using UnityEngine;

[RequireComponent(typeof(COMMON_BounceBoard))]
public class LevelEditorCommonBounceBoard : LevelEditorActiveObjectBase
{
    public COMMON_BounceBoard BounceBoard => _bounceBoard;
    private COMMON_BounceBoard _bounceBoard = null;
    
    protected override void Awake()
    {
        _bounceBoard = GetComponent<COMMON_BounceBoard>();
    }
    
    public override void ResetActiveObject()
    {
        base.ResetActiveObject();
        if (_bounceBoard != null)
        {
            _bounceBoard.ResetToPrimed();
        }
    }
}

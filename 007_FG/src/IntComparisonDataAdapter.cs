/*
 * A data adapter that turns an int into a bool by comparing it with a serialized value, using the
 * configured equals, greater-than or less-than test.
 */
using Rennelor.Tools.MVVM;
using UnityEngine;

public class IntComparisonDataAdapter : DataAdapter<int, bool>
{
    public enum ComparisonType { Equals, GreaterThan, LessThan }

    [SerializeField]
    private ComparisonType _comparisonType = ComparisonType.Equals;

    [SerializeField]
    private int _comparisonValue = 0;

    /// <summary>
    /// The input is the left operand. With GreaterThan and a comparison value of 3, an input of 5
    /// gives true and 3 gives false.
    /// </summary>
    public override bool AdaptValueGeneric(int value)
    {
        bool result = false;
        switch (_comparisonType)
        {
            case ComparisonType.Equals:
                result = value == _comparisonValue;
                break;
            case ComparisonType.GreaterThan:
                result = value > _comparisonValue;
                break;
            case ComparisonType.LessThan:
                result = value < _comparisonValue;
                break;
        }
        return result;
    }
}

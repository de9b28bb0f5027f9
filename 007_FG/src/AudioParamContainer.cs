using FMOD.Studio;
using MIVAREX.Utility;
using System;

/// <summary>
/// Allows the user to chain together bools and floats, and have them applied to an event
/// </summary>

public struct AudioParamContainer
{
    /// <summary>
    /// Parallel arrays: the name at each index pairs with the value at the same index.
    /// </summary>
    string[] _floatNames;
    float[] _floatValues;
    int _boolCount;
    int _size;
    int _index;

    /// <summary>
    /// initialises storage for param names and values. Use -1 for size if you don't know the number of values you'ere going to have
    /// </summary>
    public AudioParamContainer(int size)
    {
        // Negative sizes, such as -1, become an empty container that grows on each add.
        size = Math.Max(size, 0);
        _floatNames = new string[size];
        _floatValues = new float[size];
        _boolCount = 0;
        _size = size;
        _index = 0;
    }

    /// <summary>
    /// Bools are renamed to float params, so they can be sent over with float params
    /// </summary>
    public void AddBool(bool value)
    {
        // Bools get sequential names from a prefix and index, e.g. prefix plus "0", then "1", in
        // the order they are added.
        string name = AudioManager.EventMasterData.BooleanParamPrefix + _boolCount;
        _boolCount++;
        // True is sent as 1 and false as 0.
        AddFloat(name, Convert.ToSingle(value));
    }

    /// <summary>
    /// Adds the fload param values to be added to the send event
    /// </summary>
    public void AddFloat(string name, float value)
    {
        if (_index < _size)
        {
            _floatNames[_index] = name;
            _floatValues[_index] = value;
        }
        else
        {
            // Past the preallocated size, every add copies both arrays, one element larger each
            // time.
            GDbg.DebugLogWarning("Appending AudioParamContainer array. Ideally, we should allocate first");
            AppendArray(ref _floatNames, name);
            AppendArray(ref _floatValues, value);
            // The size is incremented only after both arrays have grown, because AppendArray reads
            // _size for the old length.
            _size++;
        }

        _index++;
    }

    /// <summary>
    /// Help method to append a value to the end of an array
    /// </summary>
    void AppendArray<T>(ref T[] sourceArray, T value)
    {
        T[] arrayCopy = new T[_size + 1];
       
        if(sourceArray != null)
        {
            Array.Copy(sourceArray, arrayCopy, _size);
        }

        arrayCopy[_size] = value;
        sourceArray = arrayCopy;
    }

    /// <summary>
    /// Sets all the parameter names and associated values to the audio event
    /// </summary>
    public void SetParametersOnEvent(ref EventInstance instance)
    {
        // Iterates the whole array, so any preallocated slots that were never filled are sent with
        // null names and zero values.
        for (int i = 0; i < _floatValues.Length; i++)
        {
            instance.setParameterByName(_floatNames[i], _floatValues[i]);
        }
    }
}

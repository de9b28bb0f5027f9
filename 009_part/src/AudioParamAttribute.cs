/*
 * A field-marking PropertyAttribute with no state, built through a public constructor that takes
 * no arguments.
 */
using UnityEngine;


public class AudioParamAttribute : PropertyAttribute
{
    public AudioParamAttribute()
    {
    }


}

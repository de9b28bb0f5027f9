/*
 * Declares an empty marker attribute, derived from Unity's PropertyAttribute, that takes no
 * arguments.
 */
using UnityEngine;


public class AudioBankAttribute : PropertyAttribute
{

    public AudioBankAttribute()
    {
    }


}

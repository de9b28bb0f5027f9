/*
 * An empty PropertyAttribute subclass that can tag fields without carrying any data.
 */
using UnityEngine;


public class AudioEventAttribute : PropertyAttribute
{

    public AudioEventAttribute()
    {
    }


}

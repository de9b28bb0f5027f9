/*
 * ScriptableObject type that declares only empty Start and Update methods.
 */
using UnityEngine;

public class CarrouselTabsData : ScriptableObject
{
    private void Start()
    {

    
    }

    private void Update()
    {


    }
}

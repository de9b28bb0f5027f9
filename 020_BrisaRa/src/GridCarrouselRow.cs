/*
 * Serializable row of column GameObjects for use in a grid carousel.
 */
using System;
using UnityEngine;

[Serializable]
public struct GridCarrouselRow
{
	[SerializeField]
	public GameObject[] Columns;
}

/*
 * Empty MonoBehaviour; attaching it to a GameObject adds no behavior.
 */
using MIVAREX.Utility;
using UnityEngine;

public class Comment : MonoBehaviour
{
}

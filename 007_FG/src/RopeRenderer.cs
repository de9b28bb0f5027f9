/*
 * Every frame, moves the two ends of the assigned line renderer to the current world positions of
 * the start and end objects.
 */
using UnityEngine;

public class RopeRenderer : MonoBehaviour
{

    [SerializeField]
    public GameObject startPosition;

    [SerializeField]
    public GameObject endPosition;

    [SerializeField]
    public LineRenderer lineRenderer01;

    [SerializeField]
    public int numberOfPoints = 3;

    Vector3 posStart;

    Vector3 posMiddle;

    Vector3 posEnd;


    void Start()
    {

    }

    void Update()
    {
        posStart = startPosition.transform.position;
        posEnd = endPosition.transform.position;
        posMiddle = (posEnd - posStart) / 2;


        // Only indices 0 and 1 are written, so the line renderer needs a position count of at
        // least two.
        lineRenderer01.SetPosition(0, posStart);
        lineRenderer01.SetPosition(1, posEnd);

    }
}

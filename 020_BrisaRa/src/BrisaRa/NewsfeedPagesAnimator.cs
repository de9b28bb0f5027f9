/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

namespace BrisaRa
{

    public class NewsfeedPagesAnimator : MonoBehaviour
    {

    }
}

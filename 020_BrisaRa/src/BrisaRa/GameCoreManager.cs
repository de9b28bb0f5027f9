/*
 * Declares an empty Unity MonoBehaviour component with no fields or methods.
 */
using UnityEngine;

namespace BrisaRa
{
    public class GameCoreManager : MonoBehaviour
    {
    }
}

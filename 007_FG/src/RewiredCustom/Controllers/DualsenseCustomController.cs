/*
 * An empty Unity component that adds no fields or behaviour of its own.
 */
using UnityEngine;

namespace RewiredCustom.Controllers
{
    public class DualsenseCustomController : MonoBehaviour
    {
    }
}

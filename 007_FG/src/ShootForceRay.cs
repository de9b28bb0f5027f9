/*
 * Pushes the rigidbody under the mouse when the MouseButton0 input button is pressed, by
 * raycasting from the main camera up to 100 units.
 */
using UnityEngine;

public class ShootForceRay : MonoBehaviour
{
    public float ForceStrength = 10.0f;

    void Update()
    {
        if (Input.GetButtonDown("MouseButton0"))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out RaycastHit raycastHit, 100f))
            {
                if (raycastHit.rigidbody != null)
                {
                    Vector3 direction = ray.direction;
                    if (Input.GetKey(KeyCode.LeftShift))
                    {
                        // With left shift held, the push is horizontal, from the hit point toward
                        // the body's position; a hit straight above or below that position
                        // normalizes to zero and adds no force.
                        direction = raycastHit.rigidbody.position - raycastHit.point;
                        direction.y = 0;
                        direction.Normalize();
                    }
                    raycastHit.rigidbody.AddForceAtPosition(direction * ForceStrength, raycastHit.point, ForceMode.Acceleration);
                }
            }
        }
    }
}

/*
 * Keeps a UI object at the screen point its starting world position maps to through a camera found
 * by tag, recomputed every frame, then sets its local z to zero.
 */
using UnityEngine;

namespace BrisaRa
{
	public class QualificationUIPosition : MonoBehaviour
	{
		[SerializeField] private string cameraTag = "MainCamera";
		private Camera _levelCamera;
		private Vector3 _positionReference;

		private void Start()
		{
			// Captured once, so later moves of the object do not change the reference.
			_positionReference = transform.position;
			GameObject cameraGo = GameObject.FindGameObjectWithTag(cameraTag);
			if (cameraGo != null)
			{
				_levelCamera = cameraGo.GetComponent<Camera>();
			}
			else
			{
				// With no camera, Update does nothing and the object stays put.
				Debug.LogWarning("not camera found with tag=" + cameraTag);
			}
		}

		private void Update()
		{
			if (_levelCamera != null)
			{
				CalculatePosition();
			}
		}

		private void CalculatePosition()
		{
			Vector3 screenPoint = _levelCamera.WorldToScreenPoint(_positionReference);
			transform.position = _levelCamera.ScreenToWorldPoint(screenPoint);

			Vector3 localPos = transform.localPosition;
			// Zeroing local z places the object on its parent's plane after the world placement.
			localPos.z = 0;
			transform.localPosition = localPos;
		}
	}
}

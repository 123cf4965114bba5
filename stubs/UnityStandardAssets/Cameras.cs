// Stand-in for Unity Standard Assets' AutoCam camera rig (UnityStandardAssets.Cameras): each
// LateUpdate the rig moves toward its target and turns toward the target's level heading;
// ClampRotation (called when the rider is wrecked) levels the rig and stops it turning, so it does
// not tumble with the target.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
	public class AutoCam : MonoBehaviour
	{
		[SerializeField] Transform m_Target;
		[SerializeField] float m_MoveSpeed = 3f;
		[SerializeField] float m_TurnSpeed = 1f;

		bool isRotationClamped;

		public Transform Target
		{
			get { return m_Target; }
		}

		public void SetTarget(Transform newTransform)
		{
			m_Target = newTransform;
		}

		void LateUpdate()
		{
			if (m_Target == null)
				return;

			transform.position = Vector3.Lerp(transform.position, m_Target.position, Time.deltaTime * m_MoveSpeed);

			if (isRotationClamped)
				return;
			Vector3 heading = m_Target.forward;
			heading.y = 0f;
			if (heading.sqrMagnitude < 0.0001f)
				return;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(heading, Vector3.up), Time.deltaTime * m_TurnSpeed);
		}

		public void ClampRotation()
		{
			isRotationClamped = true;
			transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y, 0f);
		}
	}
}

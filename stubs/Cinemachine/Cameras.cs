// Stand-in for Cinemachine's virtual cameras, their pipeline components, the brain and target groups: each holds what is set on it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public int m_Priority = 10;

        public int Priority
        {
            get => m_Priority;
            set => m_Priority = value;
        }

        public abstract Transform LookAt { get; set; }

        public abstract Transform Follow { get; set; }
    }

    public abstract class CinemachineComponentBase : MonoBehaviour
    {
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public Transform m_LookAt;
        public Transform m_Follow;
        public LensSettings m_Lens = new LensSettings { FieldOfView = 40f, NearClipPlane = 0.1f, FarClipPlane = 5000f };

        private readonly List<CinemachineComponentBase> _components = new List<CinemachineComponentBase>();

        public override Transform LookAt
        {
            get => m_LookAt;
            set => m_LookAt = value;
        }

        public override Transform Follow
        {
            get => m_Follow;
            set => m_Follow = value;
        }

        /// <summary>The pipeline component of that type, or null when the camera has none.</summary>
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            foreach (CinemachineComponentBase component in _components)
            {
                if (component is T found) return found;
            }
            return null;
        }

        public T AddCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            // The component is added to the camera's own GameObject and appended without removing
            // an earlier one, whereas Cinemachine keeps pipeline components on a hidden child
            // object and replaces one of the same stage.
            T component = gameObject.AddComponent<T>();
            _components.Add(component);
            return component;
        }
    }

    public class CinemachineTransposer : CinemachineComponentBase
    {
        public enum BindingMode
        {
            LockToTargetOnAssign,
            LockToTargetWithWorldUp,
            LockToTargetNoRoll,
            LockToTarget,
            WorldSpace,
            SimpleFollowWithWorldUp,
        }

        public BindingMode m_BindingMode = BindingMode.LockToTargetWithWorldUp;
        public Vector3 m_FollowOffset = Vector3.back * 10f;
        public float m_XDamping = 1f;
        public float m_YDamping = 1f;
        public float m_ZDamping = 1f;
        public float m_YawDamping;
    }

    public class CinemachineOrbitalTransposer : CinemachineTransposer
    {
        [Serializable]
        public struct Heading
        {
            public enum HeadingDefinition
            {
                PositionDelta,
                Velocity,
                TargetForward,
                WorldForward,
            }

            public HeadingDefinition m_Definition;
        }

        public Heading m_Heading;
        public AxisState.Recentering m_RecenterToTargetHeading;
        public AxisState m_XAxis;
    }

    public class CinemachineFreeLook : CinemachineVirtualCameraBase
    {
        [Serializable]
        public struct Orbit
        {
            public float m_Height;
            public float m_Radius;
        }

        public Transform m_LookAt;
        public Transform m_Follow;
        public LensSettings m_Lens = new LensSettings { FieldOfView = 40f, NearClipPlane = 0.1f, FarClipPlane = 5000f };
        public AxisState m_XAxis = new AxisState { m_MaxSpeed = 300f };
        public AxisState m_YAxis = new AxisState { Value = 0.5f, m_MaxSpeed = 2f };
        public AxisState.Recentering m_RecenterToTargetHeading;
        public CinemachineOrbitalTransposer.Heading m_Heading;
        public CinemachineTransposer.BindingMode m_BindingMode = CinemachineTransposer.BindingMode.SimpleFollowWithWorldUp;
        public Orbit[] m_Orbits = { new Orbit { m_Height = 4.5f, m_Radius = 1.75f }, new Orbit { m_Height = 2.5f, m_Radius = 3f }, new Orbit { m_Height = 0.4f, m_Radius = 1.3f } };

        private CinemachineVirtualCamera[] _rigs;

        public override Transform LookAt
        {
            get => m_LookAt;
            set => m_LookAt = value;
        }

        public override Transform Follow
        {
            get => m_Follow;
            set => m_Follow = value;
        }

        /// <summary>The top (0), middle (1) and bottom (2) rigs.</summary>
        public CinemachineVirtualCamera GetRig(int i)
        {
            // Here the rigs are made on the first call, as plain children named Rig0 to Rig2,
            // whereas Cinemachine builds its three rigs itself when the camera is set up.
            if (_rigs == null)
            {
                _rigs = new CinemachineVirtualCamera[3];
                for (int r = 0; r < 3; r++)
                {
                    _rigs[r] = new GameObject("Rig" + r).AddComponent<CinemachineVirtualCamera>();
                    _rigs[r].transform.SetParent(transform, false);
                }
            }
            return i >= 0 && i < 3 ? _rigs[i] : null;
        }
    }

    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.EaseInOut, 2f);
    }

    public class CinemachineTargetGroup : MonoBehaviour
    {
        [Serializable]
        public struct Target
        {
            public Transform target;
            public float weight;
            public float radius;
        }

        public Target[] m_Targets = new Target[0];
    }
}

// Stand-in for Cinemachine's CinemachineVirtualCamera: priority, targets, lens and the stage components
// of its pipeline, kept on a hidden child as Cinemachine does (data only; no camera solving).
using UnityEngine;

namespace Cinemachine
{
    // The lens a virtual camera hands to the output camera; PreRot is the project's roll before aiming.
    [System.Serializable]
    public struct LensSettings
    {
        public float FieldOfView;
        public float NearClipPlane;
        public float FarClipPlane;
        public Vector3 PreRot;

        // The output screen's aspect.
        public float Aspect => (float)Screen.width / Screen.height;

        public static LensSettings Default => new LensSettings { FieldOfView = 40f, NearClipPlane = 0.1f, FarClipPlane = 5000f };
    }

    public interface ICinemachineCamera
    {
        Transform Follow { get; set; }
    }

    public class CinemachineVirtualCamera : MonoBehaviour, ICinemachineCamera
    {
        public int m_Priority = 10;
        public Transform m_Follow;
        public Transform m_LookAt;
        public LensSettings m_Lens = LensSettings.Default;

        Transform m_Pipeline;

        public int Priority { get => m_Priority; set => m_Priority = value; }
        public Transform Follow { get => m_Follow; set => m_Follow = value; }
        public Transform LookAt { get => m_LookAt; set => m_LookAt = value; }

        // The child that holds the stage components, made on first use.
        Transform Pipeline
        {
            get
            {
                if (m_Pipeline == null)
                {
                    m_Pipeline = transform.Find("cm");
                    if (m_Pipeline == null)
                    {
                        m_Pipeline = new GameObject("cm") { hideFlags = HideFlags.HideInHierarchy }.transform;
                        m_Pipeline.SetParent(transform, false);
                    }
                }
                return m_Pipeline;
            }
        }

        public CinemachineComponentBase GetCinemachineComponent(CinemachineCore.Stage stage)
        {
            foreach (CinemachineComponentBase c in Pipeline.GetComponents<CinemachineComponentBase>())
                if (c.Stage == stage)
                    return c;
            return null;
        }

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => Pipeline.GetComponent<T>();

        // The new component replaces whatever sits in its stage.
        public T AddCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            T added = Pipeline.gameObject.AddComponent<T>();
            foreach (CinemachineComponentBase c in Pipeline.GetComponents<CinemachineComponentBase>())
                if (c != added && c.Stage == added.Stage)
                    DestroyImmediate(c);
            return added;
        }

        public void DestroyCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            foreach (T c in Pipeline.GetComponents<T>())
                DestroyImmediate(c);
        }
    }
}

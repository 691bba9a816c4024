// Stand-in for the ProCamera2D asset (Com.LuisPedroFonseca.ProCamera2D): a camera rig that follows its targets
// each frame until it stands on them, and stays where it was put when it has none.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class CameraTarget
    {
        public Transform TargetTransform;
    }

    public class ProCamera2D : MonoBehaviour
    {
        public static ProCamera2D Instance;
        public float followSpeed = 8;
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();

        public Camera GameCamera { get { return GetComponent<Camera>(); } }

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The influence arguments are ignored, so every target counts equally in the followed
        /// average, while ProCamera2D weighs each target by its influence.
        /// </summary>
        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1, float targetInfluenceV = 1)
        {
            var target = new CameraTarget { TargetTransform = targetTransform };
            CameraTargets.Add(target);
            return target;
        }

        public void MoveCameraInstantlyToPosition(Vector2 cameraPos)
        {
            transform.position = new Vector3(cameraPos.x, cameraPos.y, transform.position.z);
        }

        public void Reset()
        {
            if (CameraTargets.Count > 0) MoveCameraInstantlyToPosition(TargetsCentre());
        }

        Vector2 TargetsCentre()
        {
            return new Vector2(CameraTargets.Average(t => t.TargetTransform.position.x), CameraTargets.Average(t => t.TargetTransform.position.y));
        }

        void LateUpdate()
        {
            if (CameraTargets.Count == 0) return;
            Vector2 position = transform.position, target = TargetsCentre();
            Vector2 next = position + (target - position) * Mathf.Clamp(Time.deltaTime * followSpeed, 0, 1);
            MoveCameraInstantlyToPosition(Vector2.Distance(next, target) < 0.01f ? target : next);
        }
    }
}

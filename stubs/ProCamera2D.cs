// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): only the members the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;
    }

    /// <summary>A plain follow: each frame the camera's x moves to the first target's x.</summary>
    public class ProCamera2D : MonoBehaviour
    {
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();

        void Update()
        {
            if (CameraTargets.Count == 0 || CameraTargets[0] == null || CameraTargets[0].TargetTransform == null)
            {
                return;
            }
            Vector3 p = transform.position;
            transform.position = new Vector3(CameraTargets[0].TargetTransform.position.x, p.y, p.z);
        }
    }

    [Serializable]
    public class ShakePreset
    {
        public string name;
    }

    /// <summary>Counts and prints the shakes asked for; the camera does not move.</summary>
    public class ProCamera2DShake : MonoBehaviour
    {
        public static ProCamera2DShake Instance;

        public List<ShakePreset> ShakePresets = new List<ShakePreset>();
        public int shakeCount;

        void Awake()
        {
            Instance = this;
        }

        public void Shake(ShakePreset preset)
        {
            shakeCount++;
            Debug.Log("[Shake] " + (preset != null ? preset.name : "none"));
        }
    }
}

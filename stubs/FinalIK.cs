// Stand-in for the Final IK plug-in: the solvers are not rebuilt; the components keep what the demo scripts give them, and GenericPoser blends a pose.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class IKSolverAim
    {
        public Transform transform;
        Vector3 aim;

        /// <summary>No solver: prints the aim it is given when it changes.</summary>
        public Vector3 IKPosition
        {
            get => aim;
            set { if (value != aim) Debug.Log("AimIK aims at " + value); aim = value; }
        }
    }

    public class AimIK : MonoBehaviour
    {
        public IKSolverAim solver = new IKSolverAim();
    }
}

namespace RootMotion.FinalIK.Demos
{
    public class SimpleAimingSystem : MonoBehaviour
    {
        Vector3 target;

        /// <summary>No solver: prints the aim it is given when it changes.</summary>
        public Vector3 targetPosition
        {
            get => target;
            set { if (value != target) Debug.Log("SimpleAimingSystem aims at " + value); target = value; }
        }
    }

    /// <summary>Pairs its bones with the pose's by name and turns them toward the pose by weight.</summary>
    public class GenericPoser : MonoBehaviour
    {
        public Transform poseRoot;
        public float weight;
        List<(Transform bone, Transform target)> maps = new List<(Transform, Transform)>();

        public void AutoMapping()
        {
            maps.Clear();
            if (poseRoot == null) return;
            var targets = poseRoot.GetComponentsInChildren<Transform>();
            foreach (var bone in GetComponentsInChildren<Transform>().Skip(1))
                if (targets.FirstOrDefault(t => t.name == bone.name && t != bone) is Transform target)
                    maps.Add((bone, target));
        }

        void LateUpdate()
        {
            foreach (var (bone, target) in maps)
                bone.localRotation = Quaternion.Slerp(bone.localRotation, target.localRotation, weight);
        }
    }
}

namespace RootMotion.Demos
{
    public class MechSpider : MonoBehaviour { }
}

// Stand-in for spine-unity's Spine.Unity.BoneFollower: keeps its GameObject at a bone of a skeleton.
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>
    /// SetBone accepts any name here, unlike spine-unity, which returns false for an unknown bone.
    /// </summary>
    public class BoneFollower : MonoBehaviour
    {
        public SkeletonRenderer skeletonRenderer;
        string boneName;

        public bool SetBone(string name)
        {
            boneName = name;
            return skeletonRenderer != null;
        }

        void LateUpdate()
        {
            if (skeletonRenderer == null || string.IsNullOrEmpty(boneName)) return;
            var bone = skeletonRenderer.Skeleton.FindBone(boneName);
            transform.position = skeletonRenderer.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0f));
        }
    }
}

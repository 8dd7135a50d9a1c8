// Stand-in for spine-csharp's Spine.Skeleton: the skin and bones of one skeleton instance.
using System.Collections.Generic;
using Spine.Unity;

namespace Spine
{
    public class Skeleton
    {
        readonly SkeletonDataAsset data;
        readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();

        internal Skeleton(SkeletonDataAsset data) { this.data = data; }

        // Skins only swap attachments, which are not simulated.
        public void SetSkin(string skinName) { }

        // Nothing is posed, so the setup pose is always the current one.
        public void SetToSetupPose() { }

        // A bone the data does not declare sits at the skeleton's origin.
        public Bone FindBone(string boneName)
        {
            if (!bones.TryGetValue(boneName, out var bone))
            {
                var p = SkeletonDataAsset.BonePosition(data, boneName);
                bones[boneName] = bone = new Bone(p.x, p.y);
            }
            return bone;
        }
    }
}

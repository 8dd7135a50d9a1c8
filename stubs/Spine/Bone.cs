// Stand-in for spine-csharp's Spine.Bone: a bone's position in skeleton space (no posing is simulated).
namespace Spine
{
    public class Bone
    {
        public float WorldX { get; }
        public float WorldY { get; }

        internal Bone(float x, float y)
        {
            WorldX = x;
            WorldY = y;
        }
    }
}

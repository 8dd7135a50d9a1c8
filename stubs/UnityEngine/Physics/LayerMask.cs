// Stand-in for Unity's UnityEngine.LayerMask, over one fixed table of the layer names the game uses.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        // Index = layer number. 0-5 are Unity's built-in layers; 12 and 13 are set by number in the game
        // (seek zone; spikes and grass) and have no name it asks for.
        static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "Player", "Enemy", "Waters", "Abyss", null, null, "Stone", "Tree",
            "Trap", "Bridge", "Ground", "DashTime", "ReSpawPos", null, null, null,
            null, null, null, null, null, null, null, null,
        };

        int mask;

        public int value
        {
            get => mask;
            set => mask = value;
        }

        public static int NameToLayer(string layerName) =>
            string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);

        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int v) => new LayerMask { mask = v };
    }
}

// Stand-in for the Unity engine: LayerMask and the project's layer names (a new name gets the next free layer from 8 on).

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] names = NewNames();

        private static string[] NewNames()
        {
            string[] n = new string[32];
            n[0] = "Default";
            n[1] = "TransparentFX";
            n[2] = "Ignore Raycast";
            n[4] = "Water";
            n[5] = "UI";
            return n;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
                return -1;
            int index = System.Array.IndexOf(names, layerName);
            if (index >= 0)
                return index;
            // Unity returns -1 for a name not defined in the project's layers; this stub instead
            // claims the first empty slot from 8 on.
            for (int n = 8; n < 32; n++)
            {
                if (names[n] == null)
                {
                    names[n] = layerName;
                    return n;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }
}

// Stand-in for Unity's terrain, physics, animation and camera components.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keeps the spacing per height sample: size sets it, a new resolution keeps it.</summary>
    public class TerrainData : Object
    {
        int resolution = 33;
        Vector3 spacing = new Vector3(1, 1, 1);
        float heightScale = 1;
        float[,] heights = new float[33, 33];

        public Vector3 size
        {
            get { return new Vector3(spacing.x * (resolution - 1), heightScale, spacing.z * (resolution - 1)); }
            set
            {
                spacing = new Vector3(value.x / (resolution - 1), 1, value.z / (resolution - 1));
                heightScale = value.y;
            }
        }

        public int heightmapResolution
        {
            get { return resolution; }
            set
            {
                resolution = value;
                heights = new float[value, value];
            }
        }
        public int heightmapWidth { get { return resolution; } }
        public int heightmapHeight { get { return resolution; } }
        public int baseMapResolution { get; set; }
        public int alphamapResolution { get; set; }
        public TreeInstance[] treeInstances { get; set; } = new TreeInstance[0];
        public TreePrototype[] treePrototypes { get; set; }
        public SplatPrototype[] splatPrototypes { get; set; }
        public DetailPrototype[] detailPrototypes { get; set; }
        public float wavingGrassAmount { get; set; }
        public float[,,] alphamaps { get; private set; }
        public Dictionary<int, int[,]> detailLayers { get; } = new Dictionary<int, int[,]>();

        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            for (int y = 0; y < values.GetLength(0) && yBase + y < resolution; y++)
            {
                for (int x = 0; x < values.GetLength(1) && xBase + x < resolution; x++)
                {
                    heights[yBase + y, xBase + x] = Mathf.Clamp01(values[y, x]);
                }
            }
        }

        /// <summary>
        /// The x and y offsets are ignored and the given array replaces the whole map, whereas
        /// Unity writes it into the existing alphamaps at that offset.
        /// </summary>
        public void SetAlphamaps(int x, int y, float[,,] map) { alphamaps = map; }
        /// <summary>
        /// Does nothing, whereas Unity sets the detail resolution.
        /// </summary>
        public void SetDetailResolution(int detailResolution, int resolutionPerPatch) { }
        /// <summary>
        /// The offsets are ignored and the layer is replaced by a copy, whereas Unity writes the
        /// patch at the offset.
        /// </summary>
        public void SetDetailLayer(int xBase, int yBase, int layer, int[,] details) { detailLayers[layer] = (int[,])details.Clone(); }

        internal float Sample(float x, float z)
        {
            float gx = Mathf.Clamp(x / spacing.x, 0, resolution - 1), gz = Mathf.Clamp(z / spacing.z, 0, resolution - 1);
            int x0 = (int)gx, z0 = (int)gz, x1 = System.Math.Min(x0 + 1, resolution - 1), z1 = System.Math.Min(z0 + 1, resolution - 1);
            float fx = gx - x0, fz = gz - z0;
            float h = heights[z0, x0] * (1 - fx) * (1 - fz) + heights[z0, x1] * fx * (1 - fz)
                + heights[z1, x0] * (1 - fx) * fz + heights[z1, x1] * fx * fz;
            return h * heightScale;
        }
    }

    public struct TreeInstance
    {
        public Vector3 position;
        public float widthScale;
        public float heightScale;
        public Color color;
        public Color lightmapColor;
        public int prototypeIndex;
    }

    public sealed class TreePrototype
    {
        public GameObject prefab { get; set; }
    }

    public sealed class SplatPrototype
    {
        public Texture2D texture { get; set; }
        public Vector2 tileSize { get; set; }
    }

    public sealed class DetailPrototype
    {
        public GameObject prototype { get; set; }
        public Texture2D prototypeTexture { get; set; }
        public float minWidth { get; set; }
        public float maxWidth { get; set; }
        public float minHeight { get; set; }
        public float maxHeight { get; set; }
        public float noiseSpread { get; set; }
        public Color healthyColor { get; set; }
        public Color dryColor { get; set; }
        public bool usePrototypeMesh { get; set; }
    }

    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }

        public static Terrain activeTerrain { get { return (Terrain)FindObjectOfType(typeof(Terrain)); } }

        public float SampleHeight(Vector3 worldPosition)
        {
            if (terrainData == null) return 0;
            Vector3 local = worldPosition - transform.position;
            return terrainData.Sample(local.x, local.z);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    public sealed class TerrainCollider : Collider
    {
        public TerrainData terrainData { get; set; }
    }

    public sealed class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    public sealed class AnimationClip : Object { }

    /// <summary>Stores its bools and the state it last faded to.</summary>
    public sealed class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string state { get; private set; } = "";

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }
        /// <summary>
        /// Switches the state at once and ignores the duration, whereas Unity blends over it.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { state = stateName; }
        /// <summary>
        /// Ignored, whereas Unity sets the layer's weight.
        /// </summary>
        public void SetLayerWeight(int layerIndex, float weight) { }
    }

    public sealed class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        // No projection: there is no renderer, so a screen point is taken as an offset from the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + position; }
    }
}

// Part of the plain stand-in for Unity (rendering): Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, SpriteRenderer.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        public bool enabled { get; set; } = true;

        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = (Material[])(value ?? new Material[0]).Clone(); }
        public Material sharedMaterial
        {
            get => mats.Length > 0 ? mats[0] : null;
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        public Material material { get => mats.Length > 0 ? Own(0) : null; set => sharedMaterial = value; }
        public Material[] materials
        {
            get { for (int i = 0; i < mats.Length; i++) Own(i); return sharedMaterials; }
            set => sharedMaterials = value;
        }

        Material Own(int i)
        {
            Material m = mats[i];
            if (m is not null && m.owner != this) mats[i] = m = new Material(m) { name = m.name + " (Instance)", owner = this };
            return m;
        }

        internal virtual Mesh BoundsMesh => null;

        public Bounds bounds
        {
            get
            {
                Mesh mesh = BoundsMesh;
                Bounds local = mesh is not null ? mesh.bounds : default;
                Vector3 a = local.min, s = local.size;
                Bounds world = new Bounds(World(a), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    world.Encapsulate(World(a + new Vector3((i & 1) * s.x, ((i >> 1) & 1) * s.y, ((i >> 2) & 1) * s.z)));
                return world;
            }
        }

        Vector3 World(Vector3 p)
        {
            for (Transform t = transform; t != null; t = t.parent) p = t.localRotation * Vector3.Scale(t.localScale, p) + t.localPosition;
            return p;
        }
    }

    public class MeshRenderer : Renderer
    {
        internal override Mesh BoundsMesh => GetComponent<MeshFilter>()?.sharedMesh;
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        internal override Mesh BoundsMesh => sharedMesh;
    }

    /// <summary>
    /// Without a BoundsMesh override, bounds here is a zero-size box at the object's world
    /// position, unlike Unity's, which spans the sprite.
    /// </summary>
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Returns the shared mesh itself, whereas Unity's mesh getter gives the filter its own
        /// copy on first use.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }
}

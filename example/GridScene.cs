using System.Collections.Generic;
using System.Linq;
using Unity.AI.Navigation;
using UnityEngine;
using UnityEngine.AI;
using static Example.Kit;

namespace Example
{
    public static class GridScene
    {
        private static Mesh Shape(string name, Vector3 center, Vector3 size) => new Mesh { name = name, bounds = new Bounds(center, size) };

        public static void Build()
        {
            Scenes.Managers();
            Camera("Main Camera", new Vector3(12f, 40f, 10f), new Vector3(90f, 0f, 0f));

            // Hex meshes lie in the tile's local XY plane with +Z up (the grid turns tiles -90 about X); the column hangs below its pivot.
            Mesh column = Shape("HexColumn", new Vector3(0f, 0f, -0.5f), new Vector3(1.5f, 1.3f, 1f));
            Mesh top = Shape("HexTop", new Vector3(0f, 0f, 0.05f), new Vector3(1.5f, 1.3f, 0.1f));
            Material side = Material("HexSide", new Color(0.45f, 0.35f, 0.25f));

            FloraTypeCollection floraTypes = Asset<FloraTypeCollection>("FloraTypes", ("Types", new List<FloraType>
            {
                Asset<FloraType>("Tree", ("Name", "Tree"), ("PoolKey", "TreeFlora"), ("Mesh", Shape("Tree", new Vector3(0f, 0f, 0.5f), new Vector3(0.3f, 0.3f, 1f))),
                    ("Materials", new[] { Material("TreeTrunk", new Color(0.4f, 0.25f, 0.1f)), Material("TreeLeaves", new Color(0.1f, 0.5f, 0.1f)) }),
                    ("Rotation", new Vector3(-90f, 0f, 0f)), ("Scale", new Vector3(0.5f, 0.5f, 0.5f)), ("NavObstacleActive", true),
                    ("NavObstacleShape", FloraType.Shape.Capsule), ("NavObstacleCenter", new Vector3(0f, 0.5f, 0f)), ("NavObstacleRadius", 0.15f),
                    ("NavObstacleHeight", 1f), ("NavObstacleSize", Vector3.zero)),
                Asset<FloraType>("Rock", ("Name", "Rock"), ("PoolKey", "RockFlora"), ("Mesh", Shape("Rock", Vector3.zero, new Vector3(0.3f, 0.2f, 0.3f))),
                    ("Materials", new[] { Material("FloraRock", Color.gray) }), ("Rotation", Vector3.zero), ("Scale", Vector3.one), ("NavObstacleActive", true),
                    ("NavObstacleShape", FloraType.Shape.Box), ("NavObstacleCenter", Vector3.zero), ("NavObstacleRadius", 0f), ("NavObstacleHeight", 0f),
                    ("NavObstacleSize", new Vector3(0.3f, 0.2f, 0.3f))),
                Asset<FloraType>("Flower", ("Name", "Flower"), ("PoolKey", "FlowerFlora"), ("Mesh", Shape("Flower", Vector3.zero, new Vector3(0.1f, 0.2f, 0.1f))),
                    ("Materials", new[] { Material("Flower", Color.yellow) }), ("Rotation", Vector3.zero), ("Scale", Vector3.one), ("NavObstacleActive", false),
                    ("NavObstacleShape", FloraType.Shape.Capsule), ("NavObstacleCenter", Vector3.zero), ("NavObstacleRadius", 0.05f), ("NavObstacleHeight", 0.2f),
                    ("NavObstacleSize", Vector3.zero)),
            }));

            GameObject floraChild = Prefab(() =>
            {
                GameObject f = Go("Flora", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(NavMeshObstacle));
                f.layer = LayerMask.NameToLayer("Flora");
                Box(f, new Vector3(0.3f, 0.3f, 0.3f), true);
                Add<FloraSetup>(f, ("meshFilter", f), ("meshRenderer", f), ("navMeshObstacle", f), ("FloraTypes", floraTypes));
                return f;
            });

            // Kept in the same order as their settings: GridSystem.RoadTileTypeIndex indexes the types and is used on the settings.
            (string name, string layer, Color color, bool flora)[] types = { ("Water", "Water", new Color(0.2f, 0.4f, 0.9f), false),
                ("Grass", "Tile", new Color(0.3f, 0.7f, 0.2f), true), ("Mountain", "Ground", new Color(0.5f, 0.5f, 0.5f), false), ("Road", "Road", new Color(0.8f, 0.7f, 0.5f), false) };
            TileTypeCollection tileTypes = Asset<TileTypeCollection>("TileTypes", ("Types", types.Select(t => Asset<TileType>(t.name, ("Name", t.name),
                ("PoolKey", t.name + "Tile"), ("LayerMask", (LayerMask)LayerMask.GetMask(t.layer)),
                ("TopMaterial", Material(t.name + "Top", t.color)), ("TopMesh", top), ("TopMeshColliderConvex", true), ("TopMeshColliderIsTrigger", false),
                ("BottomMaterial", side), ("BottomMesh", column), ("FloraParentActive", t.flora))).ToList()));
            List<TileTypeSettings> settings = new List<TileTypeSettings>
            {
                Set(new TileTypeSettings("Water"), ("KeepPosition", false), ("KeepTileType", false), ("HeightOffset", 0f), ("OuterGrid", true), ("InnerGrid", false), ("HeightPercentage", 0.6f), ("HeightThreshold", 0.3f)),
                Set(new TileTypeSettings("Grass"), ("KeepPosition", false), ("KeepTileType", false), ("HeightOffset", 0f), ("OuterGrid", true), ("InnerGrid", true), ("HeightPercentage", 1f), ("HeightThreshold", 0.7f)),
                Set(new TileTypeSettings("Mountain"), ("KeepPosition", false), ("KeepTileType", false), ("HeightOffset", 0.2f), ("OuterGrid", true), ("InnerGrid", true), ("HeightPercentage", 1.5f), ("HeightThreshold", 1f)),
                Set(new TileTypeSettings("Road"), ("KeepPosition", false), ("KeepTileType", true), ("HeightOffset", 1.1f), ("OuterGrid", true), ("InnerGrid", true), ("HeightPercentage", 0f), ("HeightThreshold", 1f)),
            };

            GameObject tileParent = Prefab(() =>
            {
                GameObject p = Go("HexTile");
                GameObject bottom = Go("Bottom", p, typeof(MeshFilter), typeof(MeshRenderer));
                bottom.GetComponent<MeshFilter>().sharedMesh = column;
                bottom.GetComponent<MeshRenderer>().sharedMaterial = side;
                GameObject cap = Go("Top", p, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
                GameObject floraParent = Ui("FloraParent", cap);
                floraParent.transform.localPosition = new Vector3(0f, 0f, 0.1f);
                ((RectTransform)floraParent.transform).sizeDelta = new Vector2(1.2f, 1.2f);
                Add<FloraParent>(floraParent, ("floraParentRectTransform", floraParent.transform), ("floraChildPrefab", floraChild), ("FloraTypes", floraTypes));
                Add<TileSetup>(p, ("topMeshFilter", cap), ("topMeshRenderer", cap), ("topMeshCollider", cap), ("bottomMeshFilter", bottom),
                    ("bottomMeshRenderer", bottom), ("floraParent", floraParent), ("TileTypes", tileTypes));
                return p;
            });
            foreach (TileType t in tileTypes.Types) t.Prefab = tileParent;

            GameObject grid = Go("Grid", null, typeof(NavMeshSurface));
            Add<ReposTile>(grid, ("gridLength", new Vector2(16f, 16f)), ("tileXSpaceCorrection", 1.5f), ("tileZSpaceCorrection", 1.3f), ("tileXOddOffset", 0.5f), ("repos", false));

            GameObject pools = Go("GridPools");
            Add<ObjectPooler>(pools, ("Pools", tileTypes.Types.Select(t => New<Pool>(("PoolParent", pools.transform), ("Key", t.PoolKey), ("Prefab", tileParent), ("Size", 2), ("GridGen", true)))
                .Concat(floraTypes.Types.Select(t => New<Pool>(("PoolParent", pools.transform), ("Key", t.PoolKey), ("Prefab", floraChild), ("Size", 2), ("GridGen", true)))).ToList()));

            List<Vector3> none() => new List<Vector3>();
            BezierCurve road = New<BezierCurve>(("ExtraCurvesOffset", 0.6f), ("ControlPointWeight", 0.4f),
                ("AnchorPointCoords", new List<Vector3> { new Vector3(0f, 0f, 7f), new Vector3(5f, 0f, 4f), new Vector3(10f, 0f, 11f), new Vector3(15f, 0f, 8f) }),
                ("AnchorPointPos", none()), ("AnchorPointUsedForBezierCurve", none()), ("ControlPointUsedForBezierCurve", none()),
                ("CurrentCurvePointPos", none()), ("CurrentCurvePointCoords", none()), ("CurrentCurvePointGridCoords", none()));
            PerlinNoiseSettings Noise(float scale, Vector2 offset, Vector2 inner, Vector2 outer) =>
                New<PerlinNoiseSettings>(("scale", scale), ("offset", offset), ("innerGridRange", inner), ("outerGridRange", outer));

            Add<GridSystem>(Go("GridSystem"), ("GridSystemHelper", new GridSystemHelper()), ("bezierCurve", new GridSystemBezierCurve()),
                ("gridParentTransform", grid.transform), ("gridSystemDB", Asset<GridSystemDB>("GridSystemDB")), ("tileParentPrefab", tileParent),
                ("TileTypes", tileTypes), ("TileTypeSettings", settings),
                ("OuterGridSettings", New<OuterGridSettings>(("GridXLength", 16), ("GridZLength", 16))),
                ("transitionSettings", New<TransitionSettings>(("Length", 3))),
                ("InnerGridSettings", New<InnerGridSettings>(("GridXLength", 6), ("GridZLength", 6))),
                ("perlinNoiseSettings", New<PerlinNoiseSettingsV2>(("TileHeight", Noise(0.2f, new Vector2(3.7f, 9.1f), new Vector2(1f, 1.2f), new Vector2(1f, 3.5f))),
                    ("TileType", Noise(0.25f, new Vector2(11.3f, 5.6f), new Vector2(0f, 1f), new Vector2(0f, 1f))))),
                ("FloraTypes", floraTypes), ("FloraMinAmountPerTile", 1), ("FloraMaxAmountPerTile", 4), ("FloraRndGenChance", 0.7f), ("FloraMaxRndRotation", 360f),
                ("RoadTileTypeName", "Road"), ("Curves", new[] { road }), ("CurvesCount", 1),
                ("tileXSpaceCorrection", 1.5f), ("tileZSpaceCorrection", 1.3f), ("tileXOddOffset", 0.5f), ("GizmoHeight", 1f));
        }
    }
}

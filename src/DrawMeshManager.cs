/*
 * Draws many copies of sprite meshes through GPU instancing instead of one game object per copy.
 * Each copy is a DrawMeshData holding a mesh, a material, a position and a transform matrix. The
 * manager keeps these copies in a flat list, grouped by mesh, and as per-mesh batches of matrices.
 * Every Update, each batch goes to one Graphics.DrawMeshInstanced call. Add(MapObject) turns each
 * active sprite child of a map object's prefab into a copy, sharing one mesh per sprite and one
 * material per texture, and Remove drops the copies whose Source is that object.
 */
using System.Collections.Generic;
using System.Linq;
using VALSAFEN;
using VALSAFEN.Map;
using ValsaFen.Map.Hexagons;
using UnityEngine;

[System.Serializable]
public class DrawMeshData
{
    public Mesh Mesh;
    public Material Material;
    public Vector3 Position;
    public Matrix4x4 PosMatrix;
    public object Source;

    /// <summary>
    /// Takes the mesh from the MeshFilter when a MeshRenderer is present, otherwise builds one from
    /// the sprite's geometry. With neither, Mesh and Material stay null, and PosMatrix keeps its
    /// all-zero default.
    /// </summary>
    public DrawMeshData(GameObject prefab)
    {
        var meshRenderer = prefab.GetComponent<MeshRenderer>();
        var spriteRenderer = prefab.GetComponent<SpriteRenderer>();

        if (meshRenderer)
        {
            Mesh = prefab.GetComponent<MeshFilter>().sharedMesh;
            Material = meshRenderer.sharedMaterial;
        }
        else if (spriteRenderer)
        {
            var sprite = spriteRenderer.sprite;

            // Sprite vertices are 2D points and its triangle indices are 16-bit, so both are
            // widened to the Vector3 and int arrays a Mesh takes.
            Mesh = new Mesh
            {
                vertices = System.Array.ConvertAll(sprite.vertices, x => (Vector3)x),
                triangles = System.Array.ConvertAll(sprite.triangles, x => (int)x),
                uv = sprite.uv
            };
            Material = spriteRenderer.sharedMaterial;
        }
    }

    public DrawMeshData(Mesh mesh, Material material)
    {
        this.Mesh = mesh;
        this.Material = material;
    }
}

public class DrawMeshManager : MonoBehaviour
{
    private readonly Quaternion _quaternion = Quaternion.identity;
    
    /// <summary>
    /// Each instance's scale factor is drawn from this value plus or minus
    /// SizeMultiplierRandomness, so 0.6 to 1.0 with the defaults.
    /// </summary>
    public float SizeMultiplier = .8f;
    public float SizeMultiplierRandomness = .2f;
    
    public float RandomOffestScale = 2f;
    
    public int TestCount = 100;

    public List<GameObject> Prefabs = new();
    public List<DrawMeshData> DrawMeshDatas = new();

    public Camera Camera;
    public Material SpriteMaterial;

    private Dictionary<Texture2D, Material> SpriteMaterials = new();

    private Dictionary<Sprite, Mesh> MeshBySpriteDict = new();
    private Dictionary<Mesh, List<DrawMeshData>> MeshDataByMeshDict = new();
    private Dictionary<Mesh, List<List<Matrix4x4>>> MatrixByMeshDict = new();
    
    /// <summary>
    /// Registers itself with GM.MapObjectsManager, then rebuilds both per-mesh lookups from the
    /// serialized instances, which are first sorted by descending y so larger-y instances come
    /// first in every batch.
    /// </summary>
    private void Awake()
    {
        GM.MapObjectsManager.DrawMeshManager = this;
        DrawMeshDatas = DrawMeshDatas
            .OrderByDescending(data => data.Position.y)
            .ToList();
        
        MeshDataByMeshDict = DrawMeshDatas
            .GroupBy(data => data.Mesh)
            .ToDictionary(d => d.Key, d => d.ToList());

        // Dividing the index by 1023 keeps each batch within the most matrices
        // Graphics.DrawMeshInstanced takes per call; for example, 2500 instances give batches of
        // 1023, 1023 and 454.
        MatrixByMeshDict = MeshDataByMeshDict.ToDictionary(
            d => d.Key,
            d => d.Value
                .Select((data, i) => new { data, i })
                .GroupBy(x => x.i / 1023)
                .Select(g => g.Select(x => x.data.PosMatrix).ToList())
                .ToList());
    }

    public void Add(MapObject mapObject)
    {
        var prefab = mapObject.Prefab;
        var position = (Vector3)mapObject.WorldPos;
        
        Material material = null;
        Mesh mesh = null;

        // Only direct children of the prefab root are visited, and inactive children or children
        // without a SpriteRenderer add nothing.
        foreach (Transform transform in prefab.transform)
        {
            if (transform.gameObject.activeSelf == false)
            {
                continue;
            }
            
            var spriteRenderer = transform.GetComponent<SpriteRenderer>();

            if (spriteRenderer)
            {
                material = GetMaterial(spriteRenderer);
                mesh = GetMesh(spriteRenderer);
            }
            else
            {
                continue;
            }

            var meshData = new DrawMeshData(mesh, material);
            meshData.Source = mapObject;
            meshData.Material = material;
            meshData.Mesh = mesh;

            // The child offset is scaled by HexMapView.Size, and z gains y/1000 plus x/2000, so a
            // world position of (100, 50) adds 0.05 + 0.05 = 0.1.
            meshData.Position = position + transform.localPosition * HexMapView.Size +
                                new Vector3(0, 0, (position.y / 1000) + (position.x / 2000));

            var scale = transform.transform.lossyScale;
            
            // The jitter has its y removed and is applied only to the matrix, leaving Position
            // unchanged.
            Vector3 offset = Random.insideUnitSphere * RandomOffestScale;
            offset.y = 0;

            // SetTRS is called on the field itself, so it fills the stored matrix rather than a
            // copy.
            meshData.PosMatrix.SetTRS(
                meshData.Position + offset,
                transform.transform.rotation,
                scale * (SizeMultiplier + Random.Range(-SizeMultiplierRandomness, SizeMultiplierRandomness)) * HexMapView.Size);
            
            AddDrawMeshData(meshData);
        }
    }

    /// <summary>
    /// Matrices are matched by value, so every equal matrix in that mesh's batches is removed, not
    /// only this instance's.
    /// </summary>
    private void RemoveDrawMeshData(DrawMeshData drawMeshData)
    {
        if (drawMeshData == null) return;

        if (MatrixByMeshDict.ContainsKey(drawMeshData.Mesh))
        {
            MatrixByMeshDict[drawMeshData.Mesh].ForEach(batch => batch.RemoveAll(matrix => matrix == drawMeshData.PosMatrix));
        }

        DrawMeshDatas.Remove(drawMeshData);
    }
    
    /// <summary>
    /// Appends to the mesh's last batch until it holds 1023 matrices, then opens a new batch. The
    /// MeshDataByMeshDict entry is what makes DrawMeshInstances draw the mesh, and its first
    /// element supplies the material.
    /// </summary>
    private void AddDrawMeshData(DrawMeshData drawMeshData)
    {
        if (!MatrixByMeshDict.ContainsKey(drawMeshData.Mesh))
        {
            List<Matrix4x4> batch = new List<Matrix4x4>();
            batch.Add(drawMeshData.PosMatrix);
            
            List<List<Matrix4x4>> batches = new List<List<Matrix4x4>>();
            batches.Add(batch);
            
            MatrixByMeshDict.Add(drawMeshData.Mesh, batches);
        }
        else
        {
            List<List<Matrix4x4>> batches = MatrixByMeshDict[drawMeshData.Mesh];
            
            if (batches[^1].Count < 1023)
            {
                batches[^1].Add(drawMeshData.PosMatrix);
            }
            else
            {
                List<Matrix4x4> batch = new List<Matrix4x4>();
                batch.Add(drawMeshData.PosMatrix);
                batches.Add(batch);
            }
        }

        DrawMeshDatas.Add(drawMeshData);

        if (!MeshDataByMeshDict.ContainsKey(drawMeshData.Mesh))
        {
            MeshDataByMeshDict.Add(drawMeshData.Mesh, new List<DrawMeshData>());
        }
        
        MeshDataByMeshDict[drawMeshData.Mesh].Add(drawMeshData);
    }
    
    /// <summary>
    /// Places the instance at a random point on a sphere around this transform whose radius is the
    /// current instance count over 5, so 50 instances give radius 10. The z value is then set to
    /// y/1000 and the scale is one.
    /// </summary>
    public void Add(Mesh mesh, Material material, Vector2 position, Vector3 scale)
    {
        DrawMeshData data = new DrawMeshData(mesh, material);
        data.Material = material;
        data.Mesh = mesh;

        data.Position = Random.onUnitSphere * DrawMeshDatas.Count / 5 + transform.position;
        data.Position.z = data.Position.y / 1000;
        
        data.PosMatrix.SetTRS(data.Position, _quaternion, Vector3.one);
        
        AddDrawMeshData(data);
    }
    
    /// <summary>
    /// Caches one Mesh per sprite, so all instances of a sprite share a mesh and therefore one
    /// batch group.
    /// </summary>
    private Mesh GetMesh(SpriteRenderer spriteRenderer)
    {
        var sprite = spriteRenderer.sprite;

        if (MeshBySpriteDict.ContainsKey(sprite))
        {
            return MeshBySpriteDict[sprite];
        }
        
        var mesh = new Mesh
        {
            vertices = System.Array.ConvertAll(sprite.vertices, x => (Vector3)x),
            triangles = System.Array.ConvertAll(sprite.triangles, x => (int)x),
            uv = sprite.uv
        };
        MeshBySpriteDict.Add(sprite, mesh);

        return mesh;
    }
    
    /// <summary>
    /// Caches one copy of SpriteMaterial per texture, so sprites cut from the same texture share a
    /// material.
    /// </summary>
    private Material GetMaterial(SpriteRenderer renderer)
    {
        if (renderer == null)
        {
            return null;
        }

        var texture = renderer.sprite.texture;
        Material result;

        if (SpriteMaterials.ContainsKey(texture))
        {
            result = SpriteMaterials[texture];
        } else 
        {
            result = new Material(SpriteMaterial);
            result.mainTexture = renderer.sprite.texture;
            SpriteMaterials.Add(texture, result);
        }
        
        return result;
    }

    private void Update()
    {
        DrawMeshInstances();
    }

    /// <summary>
    /// Issues one instanced draw per batch, using the group's first material, submesh 0, no
    /// shadows, layer 0 and only the assigned Camera. MatrixByMeshDict must hold every mesh key
    /// found here, which Awake and AddDrawMeshData keep true.
    /// </summary>
    private void DrawMeshInstances()
    {
        foreach (var meshDatasKeyValuePair in MeshDataByMeshDict)
        {
            var meshDataPair = meshDatasKeyValuePair.Value;
            var matrix4x4Pair = MatrixByMeshDict[meshDatasKeyValuePair.Key];

            for (int i = 0; i < matrix4x4Pair.Count; i++)
            {
                Graphics.DrawMeshInstanced(
                    meshDatasKeyValuePair.Key,
                    0,
                    meshDataPair[0].Material,
                    matrix4x4Pair[i],
                    new MaterialPropertyBlock(),
                    UnityEngine.Rendering.ShadowCastingMode.Off,
                    false,
                    0,
                    Camera
                );
            }
        }
    }

    /// <summary>
    /// SpriteMaterials is left intact, so texture materials survive a clear, while sprite meshes
    /// are rebuilt on the next Add.
    /// </summary>
    public void Clear()
    {
        DrawMeshDatas.Clear();
        MatrixByMeshDict.Clear();
        MeshBySpriteDict.Clear();
        MeshDataByMeshDict.Clear();
    }

    /// <summary>
    /// FindAll copies the matches first, so removing them from DrawMeshDatas during ForEach does
    /// not disturb the loop.
    /// </summary>
    public void Remove(MapObject mapObject)
    {
        DrawMeshDatas.FindAll(data => data.Source == mapObject).ForEach(RemoveDrawMeshData);
    }
}

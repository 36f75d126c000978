// Stand-in for the Mesh Baker asset: MB2_MeshBaker combines its objects' meshes into one mesh in
// world space on its own object. Packing texture atlases is a renderer's work, so
// MB2_TextureBaker.CreateAtlases only records the source materials in the results.
using System.Collections.Generic;
using UnityEngine;
using DigitalOpus.MB.Core;

namespace DigitalOpus.MB.Core
{
    public class MB2_TextureBakeResults : ScriptableObject
    {
        public List<Material> materials = new List<Material>();
    }

    public class MB2_TextureBaker : MonoBehaviour
    {
        public MB2_TextureBakeResults textureBakeResults;
        public Material resultMaterial;
        public List<GameObject> objsToMesh;

        public List<GameObject> GetObjectsToCombine()
        {
            return objsToMesh;
        }

        public void CreateAtlases()
        {
            foreach (GameObject go in objsToMesh)
                textureBakeResults.materials.Add(go.GetComponent<MeshRenderer>().material);
        }
    }
}

public class MB2_MeshBaker : MonoBehaviour
{
    public MB2_TextureBakeResults textureBakeResults;

    // The objects in the combined mesh, each with its vertices in world space as last read.
    readonly List<GameObject> objs = new List<GameObject>();
    readonly Dictionary<GameObject, Vector3[]> worldVertices = new Dictionary<GameObject, Vector3[]>();

    public void ClearMesh()
    {
        objs.Clear();
        worldVertices.Clear();
        Apply();
    }

    public void AddDeleteGameObjects(GameObject[] gos, GameObject[] deleteGOs, bool disableRendererInSource = true, bool fixOutOfBoundUVs = false)
    {
        if (deleteGOs != null)
        {
            var deleted = new HashSet<GameObject>(deleteGOs);
            objs.RemoveAll(deleted.Contains);
            foreach (GameObject go in deleteGOs) worldVertices.Remove(go);
        }
        if (gos != null)
        {
            foreach (GameObject go in gos)
                if (!worldVertices.ContainsKey(go)) objs.Add(go);
            UpdateGameObjects(gos, true, true, true, true);
        }
    }

    public void UpdateGameObjects(GameObject[] gos, bool updateBounds, bool updateVertices, bool updateNormals, bool updateTangents)
    {
        foreach (GameObject go in gos)
        {
            Vector3[] local = go.GetComponent<MeshFilter>().mesh.vertices;
            var world = new Vector3[local.Length];
            for (int i = 0; i < local.Length; i++) world[i] = go.transform.rotation * local[i] + go.transform.position;
            worldVertices[go] = world;
        }
    }

    /// <summary>Builds the combined mesh; without triangles, the old triangles stay.</summary>
    public void Apply(bool triangles = true, bool vertices = true, bool normals = true, bool tangents = true, bool uvs = true)
    {
        MeshFilter filter = GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>();
        Mesh mesh = filter.mesh ?? (filter.mesh = new Mesh { name = name + " combined" });
        var allVertices = new List<Vector3>();
        var allTriangles = new List<int>();
        foreach (GameObject go in objs)
        {
            Mesh source = go.GetComponent<MeshFilter>().mesh;
            foreach (int t in source.triangles) allTriangles.Add(allVertices.Count + t);
            allVertices.AddRange(worldVertices[go]);
        }
        if (vertices) mesh.vertices = allVertices.ToArray();
        if (triangles) mesh.triangles = allTriangles.ToArray();
    }
}

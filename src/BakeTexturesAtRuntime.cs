using UnityEngine;
using DigitalOpus.MB.Core;

/// <summary>
/// This example shows how to create texture atlases and assign the textures to 
/// a combined mesh. There is a considerable time cost in resizing and combining textures.
/// </summary>
public class BakeTexturesAtRuntime : MonoBehaviour 
{
    public GameObject target;
    private float elapsedTime;

    void OnGUI()
    {
        GUILayout.Label("Time to bake textures: " + elapsedTime);
        if (GUILayout.Button("Combine textures & build combined mesh"))
        {
            MB2_MeshBaker meshbaker = target.GetComponent<MB2_MeshBaker>();
            MB2_TextureBaker tbaker = target.GetComponent<MB2_TextureBaker>();
            // A fresh results asset and material are made on each click, so earlier atlases are
            // not reused.
            tbaker.textureBakeResults = ScriptableObject.CreateInstance<MB2_TextureBakeResults>();
            tbaker.resultMaterial = new Material(Shader.Find("Diffuse"));
            // Real time is used so the measured bake time does not depend on the time scale.
            float t = Time.realtimeSinceStartup;
            tbaker.CreateAtlases();  //<---- THIS IS THE SLOW BIT
            elapsedTime = Time.realtimeSinceStartup - t;
            // The mesh is cleared before the new objects are added, so each click rebuilds the
            // combined mesh from scratch.
            meshbaker.ClearMesh();
            meshbaker.textureBakeResults = tbaker.textureBakeResults;

            meshbaker.AddDeleteGameObjects(tbaker.GetObjectsToCombine().ToArray(), null, true,false);
            meshbaker.Apply();
        }
    }
}

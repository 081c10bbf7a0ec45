/*
 * Rebuilds a fan-shaped mesh from the eye rays' hit points every frame to draw the enemy's view
 * cone, and swaps between the normal and alert materials by status. Vertex 0 sits at this object's
 * origin. Each hit point, moved into local space, adds one rim vertex, and each pair of
 * neighbouring rim vertices forms a triangle with the origin. The vertex and triangle arrays are
 * reallocated only when the ray count no longer matches the mesh's vertex count.
 */
using UnityEngine;
using System.Collections.Generic;

public class TPSA_AI_VisionCone : MonoBehaviour
{  
    public enum Status
    {
        Normal, 
        Alert
    };
    
    public Status status;
    public Material normalMaterial; 
    public Material alertMaterial;
    
    private Vector3[] newVertices;
    private Vector2[] newUV;
    private int[] newTriangles;
    
    private Mesh mesh;

    private MeshRenderer meshRenderer;
 
    private TPSA_AI_Eyes eyes;
    
    private List<RaycastHit> hits;
    
    void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        meshRenderer = GetComponent<MeshRenderer>();
        eyes = gameObject.GetComponent<TPSA_AI_Eyes>(); 

        meshRenderer.material = normalMaterial; 
    }

    void LateUpdate()
    {
        if (status == Status.Normal && meshRenderer.sharedMaterial != normalMaterial)
        {
            meshRenderer.material = normalMaterial;
        }
        else if (status == Status.Alert && meshRenderer.sharedMaterial != alertMaterial)
        {
            meshRenderer.material = alertMaterial;
        }

        hits = eyes.frontHits;
        
        if (hits == null || hits.Count == 0)
        {
            return;
        }
        
        if (mesh.vertices.Length != hits.Count + 1)
        {
            newVertices = new Vector3[hits.Count + 1];
            newTriangles = new int[(hits.Count - 1) * 3];
            mesh.Clear();
            
            // Fan layout: N hits give N+1 vertices and N−1 triangles. For example, 3 hits give
            // indices (0,1,2) and (0,2,3). Only every third slot starts a triangle.
            for (int i = 0, v = 1; i < newTriangles.Length; i++)
            {
                if (i % 3 == 0)
                {
                    newTriangles[i] = 0;
                    newTriangles[i + 1] = v;
                    newTriangles[i + 2] = v + 1;
                    v++;
                }
            }
        }
        
        newVertices[0] = new Vector3(0, 0, 0); 

        for (int i = 1; i <= hits.Count; i++)                
        {
            newVertices[i] = transform.InverseTransformPoint(hits[i - 1].point); 
        }
        
        newUV = new Vector2[newVertices.Length];
        
        for (int i = 0; i < newUV.Length; i++)
        {
            // UVs reuse the local x and z, which projects the cone from above.
            newUV[i] = new Vector2(newVertices[i].x, newVertices[i].z);
        }
        
        mesh.vertices = newVertices;
        mesh.triangles = newTriangles;
        mesh.uv = newUV;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
    }
}

/*
 * Scrolls a mesh's texture coordinates by adding scrollVec to every UV on each fixed step; only
 * its x and y are applied, and the offsets keep accumulating without wrapping.
 */
using UnityEngine;

public class UVscroll : MonoBehaviour
{
    private void Start()
    {
        this.mesh = GetComponent<MeshFilter>().mesh;
        this.uvArray = this.mesh.uv;
    }

    private void FixedUpdate()
    {
        for (int i = 0; i < this.uvArray.Length; i++)
        {
            this.uvArray[i].x += this.scrollVec.x;
            this.uvArray[i].y += this.scrollVec.y;
        }
        this.mesh.uv = this.uvArray;
    }

    private Vector2[] uvArray;

    private Mesh mesh;

    public Vector3 scrollVec = default(Vector3);
}

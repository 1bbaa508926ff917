using UnityEngine;

public class UVscroll : MonoBehaviour
{
    public UVscroll()
    {
    }

    private void Start()
    {
        // MeshFilter.mesh gives this object its own mesh instance, so scrolling here leaves other
        // users of the shared mesh untouched.
        this.meshy = (base.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
        this.uvArray = this.meshy.uv;
    }

    /// <summary>
    /// Runs per physics step, so the scroll speed follows the fixed timestep rather than the frame
    /// rate; scrollVec.z is ignored.
    /// </summary>
    private void FixedUpdate()
    {
        for (int i = 0; i < this.uvArray.Length; i++)
        {
            ref UnityEngine.Vector2 ptr = ref this.uvArray[i];
            ptr.x += this.scrollVec.x;
            ref UnityEngine.Vector2 ptr2 = ref this.uvArray[i];
            ptr2.y += this.scrollVec.y;
        }
        // The uv getter returns a copy, so the edited array must be assigned back before the
        // change shows.
        this.meshy.uv = this.uvArray;
    }

    private Vector2[] uvArray;

    private Mesh meshy;

    public Vector3 scrollVec = default(Vector3);
}

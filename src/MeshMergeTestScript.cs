using UnityEngine;

public class MeshMergeTestScript : MonoBehaviour
{
    public Transform platform;
    private CombineInstance[] combines = new CombineInstance[200];

    void Start()
    {
        for (int i = 1; i <= 10; i++)
        {
            for (int j = 1; j <= 10; j++)
            {
                // Draws of 11..49 pass, so each cell is filled with a 39/50 = 78% chance.
                if (Random.Range(0, 50) > 10)
                {
                    // i*10+j spans 11..110, which fits inside the 200-slot array.
                    combines[i * 10 + j].mesh = platform.GetComponent<MeshFilter>().sharedMesh;
                    // The object's own transform serves as a scratch matrix. It is put back at the
                    // origin below, so the merged cells are drawn where they were placed.
                    transform.position = new Vector3(i, j, 0f);
                    combines[i * 10 + j].transform = transform.localToWorldMatrix;
                }
            }
        }
        transform.position = new Vector3(0f, 0f, 0f);
        Mesh combined = new Mesh();
        // Only filled slots are passed to CombineMeshes.
        combined.CombineMeshes(System.Array.FindAll(combines, combine => combine.mesh != null));
        GetComponent<MeshFilter>().sharedMesh = combined;
    }
    // Update is called once per frame
    void Update()
    {

    }
}

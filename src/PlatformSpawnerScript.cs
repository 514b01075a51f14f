/*
 * Streams a procedural city of building blocks around the roller ball. The ground is divided into
 * chunks of Merge_Size by Merge_Size cells, each cell_Size units wide, so 40 units per chunk.
 * hasMergeSpawned maps each chunk's coordinates to its GameObject. On each Update the script finds
 * the ball's chunk and destroys chunks that fall outside the window. If the ball has passed z
 * 10000, it shifts the ball and every chunk back toward the origin. It then builds any chunk
 * missing from the window as one combined mesh, with one box collider per building and light
 * objects on the tall buildings.
 */
using UnityEngine;
using System.Collections.Generic;
public class PlatformSpawnerScript : MonoBehaviour
{
    GameObject rollerBall;
    public Transform platform;
    public Transform bigPlatform;
    public Transform lightOnBuilding;

    GameObject garbageTank;
    public int cell_Size;
    /// <summary>
    /// Keys are chunk coordinates (x, 0, z) measured in whole chunks, not world units.
    /// </summary>
    Dictionary<Vector3, GameObject> hasMergeSpawned = new Dictionary<Vector3, GameObject>();
    public Material[] OnBuildingLights = new Material[3];
    int Merge_Size = 10;
    float XOffSet;
    
    void Awake()
    {

    }
    // Start is called before the first frame update
    void Start()
    {
        // This overrides any value set in the inspector; the 40-unit chunk size depends on it.
        cell_Size = 4;
        rollerBall = GameObject.Find("RollerBall");
        
    }

    private bool HasMergeSpawned(Vector3 checkPosition)
    {
        GameObject mergeObject;
        // Only the presence of the key matters here; the object that comes back is ignored.
        if (hasMergeSpawned.TryGetValue(checkPosition, out mergeObject)) {
            return true;
        }
        return false;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 vec3 = rollerBall.transform.position;
        // The (int) cast truncates toward zero. For example, z 130 divided by 40 is 3.25, which
        // gives chunk 3, and x -30 gives chunk 0, the same as x 30.
        Vector3 curMergePosition = new Vector3((int)(vec3.x / (Merge_Size * cell_Size)), 0, (int)(vec3.z / (Merge_Size * cell_Size)));

        // Keys are collected first and removed in a second loop, because a Dictionary cannot be
        // changed while it is being enumerated.
        List<Vector3> destroyPosition = new List<Vector3>();
        foreach (KeyValuePair<Vector3, GameObject> kvp in hasMergeSpawned)
        {
            Vector3 curVec3 = kvp.Key;
            // The window keeps chunks within 10 on x and from 2 behind to 15 ahead on z. These
            // match the spawn loop's ranges, so a newly built chunk is not removed on the next
            // frame.
            if (Mathf.Abs(curVec3.x - curMergePosition.x) > Merge_Size ||
                curVec3.z - curMergePosition.z > 15 || curVec3.z - curMergePosition.z < -2)
            {
                destroyPosition.Add(curVec3);
            }
        }
        foreach (Vector3 position in destroyPosition) {
            GameObject deleteObject;
            hasMergeSpawned.TryGetValue(position, out deleteObject);
            hasMergeSpawned.Remove(position);
            // The merged mesh was made at runtime, so it goes with its chunk.
            Destroy(deleteObject.GetComponent<MeshFilter>().sharedMesh);
            Destroy(deleteObject);
        }

        int Long = 10000;
        if (rollerBall.transform.position.z > Long)
        {

            Dictionary<Vector3, GameObject> mergeWrap = new Dictionary<Vector3, GameObject>();
            // XOffSet is the ball's x within its own chunk. For example, at x 95 the chunk is 2,
            // so XOffSet is 95 - 80 = 15.
            XOffSet = vec3.x - curMergePosition.x * Merge_Size * cell_Size;
            foreach (KeyValuePair<Vector3, GameObject> kvp in hasMergeSpawned)
            {
                Vector3 curVec3 = kvp.Key;
                GameObject mergeObject = kvp.Value;

                // Keys move by minus the ball's chunk x and by minus 250 on z, because 10000 / 40
                // with integer division is 250. Each object is then placed at its new key times
                // 40. Since 250 × 40 is exactly 10000, the ball and the chunks keep their relative
                // positions.
                curVec3.x -= curMergePosition.x;
                curVec3.z -= Long / (cell_Size * Merge_Size);
                mergeObject.transform.position = new Vector3(curVec3.x * Merge_Size * cell_Size,
                 curVec3.y * Merge_Size * cell_Size,
                  curVec3.z * Merge_Size * cell_Size);

                mergeWrap.Add(curVec3, mergeObject);

            }
            // The ball moves by the same amounts as the chunks: its chunk's x times 40 on x, and
            // 10000 on z.
            rollerBall.transform.position = new Vector3(XOffSet, rollerBall.transform.position.y, rollerBall.transform.position.z - Long);

            // The dictionary is replaced rather than edited, because its keys changed during the
            // loop above.
            hasMergeSpawned = mergeWrap;
            // The spawn loop below works from the ball's chunk after the shift.
            curMergePosition = new Vector3(0, 0, curMergePosition.z - Long / (cell_Size * Merge_Size));
        }


        // This covers 21 by 18 chunk slots around the ball, and builds only the ones not already
        // present.
        for (int i = -Merge_Size; i <= Merge_Size; i++)
        {
            for (int j = -2; j <= 15; j++)
            {
                Vector3 spawnPosition = new Vector3(curMergePosition.x + i, 0, curMergePosition.z + j);

                if (!HasMergeSpawned(spawnPosition))
                {
                    // At most Merge_Size × Merge_Size, so 100, entries are filled, one per cell;
                    // the rest of the array stays empty.
                    CombineInstance[] curCombines = new CombineInstance[Merge_Size * Merge_Size * Merge_Size];
                    int curCombineIndex = 0;

                    // The chunk object is placed at its chunk coordinates times 40 world units.
                    GameObject curPlatform = Instantiate(bigPlatform, spawnPosition * Merge_Size * cell_Size, Quaternion.identity).gameObject;



                    // One roll per chunk chooses its height profile. The three blocks below run in
                    // order, and each reassigns curHeight from scratch. Seeds 60 to 99 keep the
                    // first table (heights up to 2), seeds 20 to 59 end on the second (up to 8),
                    // and seeds 0 to 19 end on the third (up to 15).
                    int seed = Random.Range(0, 100);

                    for (int buildingX = 0; buildingX < Merge_Size; buildingX++)
                    {
                        for (int buildingZ = 0; buildingZ < Merge_Size; buildingZ++)
                        {
                            // For example, in the first table a roll of 1500 is below 2000 but not
                            // below 500, so curHeight is 1. That table gives height 2 with a 5%
                            // chance, height 1 with 15%, and empty ground with the rest.
                            int height = Random.Range(0, 10000);
                            int curHeight = 0;

                            // ~ 2
                            if (seed < 100)
                            {
                                // Every chunk starts from this table, and every roll is below
                                // 10000, so curHeight is first reset to 0.
                                if (height < 10000)
                                {
                                    curHeight = 0;
                                }

                                if (height < 2000)
                                {
                                    curHeight = 1;
                                }

                                if (height < 500)
                                {
                                    curHeight = 2;
                                }
                            }
                            // ~ 8
                            if (seed < 60)
                            {
                                if (height < 10000)
                                {
                                    curHeight = 0;
                                }

                                if (height < 4000)
                                {
                                    curHeight = 1;
                                }

                                if (height < 2000)
                                {
                                    curHeight = 2;
                                }

                                if (height < 1000)
                                {
                                    curHeight = 3;
                                }

                                if (height < 500)
                                {
                                    curHeight = 4;
                                }

                                if (height < 100)
                                {
                                    curHeight = 5;
                                }

                                if (height < 25)
                                {
                                    curHeight = 6;
                                }

                                if (height < 10)
                                {
                                    curHeight = 7;
                                }

                                if (height < 5)
                                {
                                    curHeight = 8;
                                }
                            }

                            // ~ 15
                            if (seed < 20)
                            {
                                if (height < 10000)
                                {
                                    curHeight = 0;
                                }

                                if (height < 4000)
                                {
                                    curHeight = 1;
                                }

                                if (height < 3000)
                                {
                                    curHeight = 2;
                                }


                                if (height < 2000)
                                {
                                    curHeight = 3;
                                }

                                if (height < 1000)
                                {
                                    curHeight = 4;
                                }

                                if (height < 500)
                                {
                                    curHeight = 5;
                                }

                                if (height < 200)
                                {
                                    curHeight = 6;
                                }

                                if (height < 100)
                                {
                                    curHeight = 7;
                                }

                                if (height < 50)
                                {
                                    curHeight = 8;
                                }

                                if (height < 30)
                                {
                                    curHeight = 9;
                                }

                                if (height < 20)
                                {
                                    curHeight = 10;
                                }

                                if (height < 10)
                                {
                                    curHeight = 11;
                                }

                                if (height < 5)
                                {
                                    curHeight = 12;
                                }

                                if (height < 3)
                                {
                                    curHeight = 13;
                                }

                                if (height < 2)
                                {
                                    curHeight = 14;
                                }

                                if (height < 1)
                                {
                                    curHeight = 15;
                                }
                            }

                            if (curHeight != 0)
                            {
                                // The cell's y is half its height in cells, so a block scaled
                                // curHeight times in y is centred at curHeight / 2.
                                Vector3 newVec3 = new Vector3(buildingX, curHeight / 2f, buildingZ);
                                curCombines[curCombineIndex].mesh = platform.GetComponent<MeshFilter>().sharedMesh;
                                Vector3 curPosition = newVec3 * cell_Size;

                                // The spawner's own transform serves as a scratch matrix that
                                // holds each building's local position and height scale. It is
                                // left at the last building's values.
                                transform.position = curPosition;
                                transform.localScale = new Vector3(1f, curHeight, 1f);
                                curCombines[curCombineIndex].transform = transform.localToWorldMatrix;

                                // Each building gets its own collider on the chunk. Its center is
                                // the same local offset used for the mesh.
                                BoxCollider newBoxCollider = curPlatform.AddComponent<BoxCollider>();
                                newBoxCollider.size = new Vector3(cell_Size, cell_Size * curHeight, cell_Size);
                                newBoxCollider.center = transform.position;

                                curCombineIndex++;

                                // Only heights 6 and up get a light; the first table cannot reach
                                // that height.
                                if (curHeight >= 6)
                                {
                                    Vector3 lightPosition = newVec3 * cell_Size;
                                    // Doubling y moves the light from mid-height to the top. For
                                    // example, curHeight 6 gives y 12, which becomes 24, that is 6
                                    // × 4.
                                    lightPosition.y *= 2;
                                    lightPosition = curPlatform.transform.position + lightPosition;
                                    GameObject curLight = Instantiate(lightOnBuilding, lightPosition, Quaternion.identity).gameObject;
                                    // Parenting the light makes it move with the chunk during the
                                    // z 10000 shift.
                                    curLight.transform.parent = curPlatform.transform;
                                    // Integer Random.Range excludes its upper bound, so any
                                    // index of OnBuildingLights is drawn.
                                    int materialRandom = Random.Range(0, OnBuildingLights.Length);
                                    foreach (Renderer lightRenderer in curLight.transform.GetComponentsInChildren<Renderer>())
                                    {
                                        lightRenderer.material = OnBuildingLights[materialRandom];
                                    }
                                }
                            }
                        }
                    }

                    // Only the filled entries are combined. A chunk that rolled no buildings gets
                    // an empty mesh.
                    CombineInstance[] filledCombines = new CombineInstance[curCombineIndex];
                    for (int k = 0; k < curCombineIndex; k++)
                    {
                        filledCombines[k] = curCombines[k];
                    }
                    Mesh combined = new Mesh();
                    combined.CombineMeshes(filledCombines);
                    curPlatform.GetComponent<MeshFilter>().sharedMesh = combined;

                    // Recording the chunk stops the loop from building the same slot again on
                    // later frames.
                    hasMergeSpawned.Add(spawnPosition, curPlatform);
                }
            }
        }
    }
}

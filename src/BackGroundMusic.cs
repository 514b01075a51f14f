using UnityEngine;

public class BackGroundMusic : MonoBehaviour
{
    private AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // Starts at a random point in the clip, so a clip must be assigned.
        audioSource.time = Random.Range(0.0f, audioSource.clip.length);
        audioSource.Play();
    }

    // Update is called once per frame
    void Update()
    {
        // A time scale of zero counts as paused, and any other scale resumes.
        if (Time.timeScale == 0)
        {
            audioSource.Pause();
        }
        else
        {
            audioSource.UnPause();
        }
    }
}

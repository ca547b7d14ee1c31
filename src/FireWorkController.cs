/*
 * Replays a firework particle system and its sound every time more than maxTimeSpawn seconds pass,
 * and optionally once on enable; OnEnable restarts the timer.
 */
using ObjectPool;
using UnityEngine;

public class FireWorkController : MonoBehaviour
{
    public GameObject fireWork1;
    AudioSource audio;
    [SerializeField] bool isPlayOnFirst;
    float curTime;

    [SerializeField] float maxTimeSpawn;
    bool isSpawn;
    private void Awake()
    {
        audio = GetComponent<AudioSource>();
    }
    private void OnEnable()
    {
        if (isPlayOnFirst)
        {
            fireWork1.GetComponent<ParticleSystem>().Play();
            audio.Play();
        }
        curTime = 0;
    }
    private void Update()
    {
        curTime += Time.deltaTime;
        if (curTime > maxTimeSpawn)
        {
            fireWork1.GetComponent<ParticleSystem>().Play();
            audio.Play();
            // Resetting to zero drops the overshoot, so intervals run slightly longer than
            // maxTimeSpawn.
            curTime = 0;
        }
    }
}

/*
 * Keeps one sound player alive across scene loads and plays effect clips on a pool of AudioSources
 * it adds to its own object in Awake. PlaySingle plays a given clip, RandomizeSfx a random clip at
 * a slightly varied pitch; both use the first source not already playing and drop the clip if all
 * are busy.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;
    public AudioSource[] efxSources;
    public AudioSource musicSource;

    public int audioSourcesCount = 1;

    public float lowPitchRange = 0.95f;
    public float highPitchRange = 1.05f;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // Keeps the object through reloads started by GameManager.resetGame.
        DontDestroyOnLoad(gameObject);

        // With the default count of 1, a sound started while another plays is dropped.
        efxSources = new AudioSource[audioSourcesCount];
        for (int i = 0; i < audioSourcesCount; i++)
        {
            efxSources[i] = gameObject.AddComponent<AudioSource>();
            efxSources[i].playOnAwake = false;
            efxSources[i].loop = false;
        }
    }

    public void PlaySingle(AudioClip clip)
    {
        for (int i = 0; i < audioSourcesCount; i++)
        {
            if (!efxSources[i].isPlaying)
            {
                efxSources[i].clip = clip;
                efxSources[i].Play();
                break;
            }
        }
    }

    public void RandomizeSfx(params AudioClip[] clips)
    {
        // The int overload excludes the top, so any index of clips can be picked.
        int randomIndex = Random.Range(0, clips.Length);
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        AudioSource idle = System.Array.Find(efxSources, source => !source.isPlaying);
        if (idle == null)
            return;

        idle.pitch = randomPitch;
        idle.clip = clips[randomIndex];
        idle.Play();
    }
}

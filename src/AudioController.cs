using UnityEngine;

public class AudioController : MonoBehaviour
{
    static AudioController _instance;
    public static AudioController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AudioController>();
            }
            return _instance;
        }
    }
    
    public Music CurrentMusic { get; set; }
    public static bool MusicEnabled;
    public static bool SoundEnabled;
    
    [Header("Musics")]
    public Music[] Musics;
    
    [Header("SFX")]
    public SFX SFX_Click;
    
    public SFX[] SFX_PositiveFeedback;
    public SFX[] SFX_NegativeFeedback;
	
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        
#if UNITY_EDITOR
        MusicEnabled = true;
        SoundEnabled = true;
#else
        MusicEnabled = true;
        SoundEnabled = true;
#endif
    }

    // Use this for initialization
    void Start ()
    {
        
    }
	
    // Update is called once per frame
    void Update ()
    {

    }

    public void PlaySceneMusic()
    {
        if (!MusicEnabled)
            return;

        for (int i = 0; i < Musics.Length; i++)
        {
            Musics[i].PlayOnSceneStart();
        }
    }
    
    public void StopCurrentMusic()
    {
        if (CurrentMusic != null)
            CurrentMusic.StopWithFade();
    }

    public SFX GetPositiveFeedback()
    {
        int random = Random.Range(0, SFX_PositiveFeedback.Length);
        return SFX_PositiveFeedback[random];
    }

    public SFX GetNegativeFeedback()
    {
        int random = Random.Range(0, SFX_NegativeFeedback.Length);
        return SFX_NegativeFeedback[random];
    }
}

/*
 * Tallies correct and incorrect answers during a match, then turns the net score into three star
 * flags by comparing it with thresholds set in the inspector. Answer callbacks must all arrive
 * before OnMatchCompleted, which sets the flags that other code reads afterwards.
 */
using UnityEngine;

public class GamesPointsController : MonoBehaviour
{
    private static GamesPointsController _instance;

    public int StarOnePointsToUnlock;
    public int StarTwoPointsToUnlock;
    public int StarThreePointsToUnlock;
    public bool StarThreePerfectMatch;

    private int _correctAnswers;
    private int _incorrectAnswers;
    private bool _perfectMatch;

    public static GamesPointsController Instance
    {
        get
        {
            // Looks up the first GamesPointsController in the scene on first access and caches it;
            // the result stays null if none exists.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GamesPointsController>();
            }
            return _instance;
        }
    }

    public bool StarOneUnlocked { get; set; }

    public bool StarTwoUnlocked { get; set; }

    public bool StarThreeUnlocked { get; set; }

    void Start()
    {
        _perfectMatch = true;
    }

    void Update()
    {

    }

    public void OnCorrectAnswer()
    {
        _correctAnswers++;
    }

    public void OnIncorrectAnswer()
    {
        _incorrectAnswers++;
        _perfectMatch = false;
    }

    public void OnMatchCompleted()
    {
        // Net score can be negative; for example, 5 correct and 2 incorrect give 3, which unlocks
        // star one when its threshold is 3 or less.
        var answers = _correctAnswers - _incorrectAnswers;

        StarOneUnlocked = answers >= StarOnePointsToUnlock;
        StarTwoUnlocked = answers >= StarTwoPointsToUnlock;

        // In perfect-match mode, star three ignores points and depends only on there being no
        // incorrect answer since Start.
        if (StarThreePerfectMatch)
        {
            StarThreeUnlocked = _perfectMatch;
        }
        else
        {
            StarThreeUnlocked = answers >= StarThreePointsToUnlock;
        }
    }
}

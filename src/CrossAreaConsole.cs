using UnityEngine;

/// <summary>
/// Debug console of the battle and co-op test scenes and of the offline server: the team of
/// heroes (partner data ids) the tests fight with, their level, and whether a friend hero joins.
/// </summary>
public class CrossAreaConsole : MonoBehaviour
{
    /// <summary>
    /// Heroes selectable in the console, by partner data id.
    /// </summary>
    public enum TeamHero
    {
        Char_001_妮雅 = 2101000001,
    }

    private static CrossAreaConsole instance;

    /// <summary>
    /// The console in the scene; one is created with its defaults when the scene has none.
    /// </summary>
    public static CrossAreaConsole Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CrossAreaConsole>();
                if (instance == null)
                {
                    instance = new GameObject("CrossAreaConsole").AddComponent<CrossAreaConsole>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// The team: the first three fight, the fourth is the friend hero; co-op tests give one to
    /// each of four players.
    /// </summary>
    public TeamHero[] vs_teamHero = new TeamHero[]
    {
        TeamHero.Char_001_妮雅,
        TeamHero.Char_001_妮雅,
        TeamHero.Char_001_妮雅,
        TeamHero.Char_001_妮雅,
    };

    public int charLv = 1;

    public bool HaveFriend = false;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }
}

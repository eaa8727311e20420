using UnityEngine;

/// <summary>
/// Which AudioManager.music track each scene plays: sceneNames[i] plays sceneTracks[i].
/// </summary>
public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;
    public string[] sceneNames;
    public int[] sceneTracks;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A scene that is not in the table gets AudioManager's levelMusicToPlay.
    /// </summary>
    public int GetCurrentLevelMusic(string sceneName)
    {
        int index = System.Array.IndexOf(sceneNames, sceneName);
        if (index < 0)
            return AudioManager.instance.levelMusicToPlay;
        return sceneTracks[index];
    }
}

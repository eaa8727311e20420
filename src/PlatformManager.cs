using System.Collections;
using UnityEngine;

/// <summary>
/// The level's beat platforms, each switched on or off at every beat while they are managed.
/// </summary>
public class PlatformManager : MonoBehaviour
{
    public GameObject[] platforms;
    private bool managingPlatforms;

    public IEnumerator StartManagingPlatforms()
    {
        managingPlatforms = true;
        while (managingPlatforms)
        {
            yield return new WaitForSeconds(BPMManager.instance.beatSeconds);
            if (!managingPlatforms)
                yield break;
            foreach (GameObject platform in platforms)
                platform.SetActive(!platform.activeSelf);
        }
    }

    public IEnumerator StopManagingPlatforms()
    {
        managingPlatforms = false;
        yield return null;
    }

    public void ResetPlatforms()
    {
        managingPlatforms = false;
        foreach (GameObject platform in platforms)
            platform.SetActive(true);
    }
}

using System.Collections;
using UnityEngine;

/// <summary>
/// The level's beat platforms, each switched on or off at every beat of the playing track while
/// they are managed.
/// </summary>
public class PlatformManager : AudioSyncer
{
    public GameObject[] platforms;
    private bool managingPlatforms;

    public override void OnBeat()
    {
        base.OnBeat();
        if (!managingPlatforms)
            return;
        foreach (GameObject platform in platforms)
            platform.SetActive(!platform.activeSelf);
    }

    public IEnumerator StartManagingPlatforms()
    {
        managingPlatforms = true;
        yield return null;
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

/*
 * Lets the player pick an audio file from disk through a native file dialog and makes it the
 * current track. Start caches every AudioSource on the object of music entry 2. A button click
 * opens the dialog, and OutputRoutine loads the chosen file and hands the clip to those sources
 * and to BPMManager. It then switches to track 2 and recomputes the beat timing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SFB;
using System;

[RequireComponent(typeof(Button))]
public class AudioFileManager : MonoBehaviour, IPointerDownHandler
{
    private Component[] audioSource;

    public void OpenExporer()
    {
    }

    public void LoadSong()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
        audioSource = AudioManager.instance.music[2].gameObject.GetComponents(typeof(AudioSource));
    }

    private void OnClick()
    {
        var path = StandaloneFileBrowser.OpenFilePanel("Title", "", "", false);

        if (path.Length != 0)
        {
            // Only the first selected path is used, and converting it to a Uri turns the plain
            // path into a file URL for the loader.
            StartCoroutine(OutputRoutine(new System.Uri(path[0]).AbsoluteUri));
        }


    }

    private IEnumerator OutputRoutine(string url)
    {
        var loader = new WWW(url);
        yield return loader;
        var text = loader.text;
        Debug.Log(loader);
        Debug.Log(text);

        if (text != "")
        {
            Debug.Log(text);

            foreach (AudioSource source in audioSource)
            {
                source.clip = loader.GetAudioClip();
                BPMManager.instance.targetClip = source.clip;
            }

            AudioManager.instance.SetCurrentMusic(2);

            BPMManager.instance.BpmToSeconds();
        }
        loader.Dispose();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }
}

/*
 * When active is set, the F key switches between two music tracks, muting the other track and
 * showing the matching musicT object.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ChangeMusic : MonoBehaviour
{
    public AudioSource[] musics;
    public GameObject[] musicT;
    bool musicPlaying;
    public bool active;
    void Start()
    {
        if(!active){
            return;
        }
        // A MusicToggle of 1 keeps the track muted. Any other value lets it sound, including an
        // unset key, which reads as 0.
        musics[0].mute = PlayerPrefs.GetInt("MusicToggle") == 1;
        musics[1].mute = true;
        musicT[0].SetActive(true);
        musicT[1].SetActive(false);
    }

    void ChangeMusicM(){
        if(!active){
            return;
        }
        // musicPlaying starts false, so the first press switches to the second track.
        if(musicPlaying){
            musicPlaying = false;
            musics[0].mute = PlayerPrefs.GetInt("MusicToggle") == 1;
            musics[1].mute = true;
            musicT[0].SetActive(true);
            musicT[1].SetActive(false);
        } else{
            musicPlaying = true;
            musics[0].mute = true;
            musics[1].mute = PlayerPrefs.GetInt("MusicToggle") == 1;
            musicT[0].SetActive(false);
            musicT[1].SetActive(true);
        }
    }

    void Update()
    {
        if(!active){
            return;
        }
        if(Input.GetKeyDown(KeyCode.F)){
             ChangeMusicM();
        }
    }
}

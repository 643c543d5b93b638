/*
 * Plays named clips from a registered clip list as sound effects or music, each on a new
 * GameObject with its own AudioSource, and tracks them in two lists of SoundClip entries. A single
 * instance is kept across scene loads and is created on demand from a Resources prefab. Every
 * frame, Update reapplies mute and the saved per-category volume to each tracked source, then runs
 * fades. Every two seconds it also drops entries whose source has been destroyed. Callers address
 * a playing sound by its GameObject name, which the play methods build from the owner or parent
 * name and the clip name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class SoundManager : MonoBehaviour {
	private AudioListener listener;

    public float soundVolume;
    public float musicVolume;
    public bool soundsMuted;

    float volumeMod;
    float volumeMin;

    /// <summary>
    /// Shared scratch buffer for building object names; each play method empties it after use, so
    /// it is empty at the start of the next call.
    /// </summary>
    StringBuilder stringBuilder = new StringBuilder();
    /// <summary>
    /// Seconds since the last purge of dead entries; reset to zero once it reaches 2.
    /// </summary>
    float cleanupTimer;
    /// <summary>
    /// Clips searched by AudioClip name, in order, by every play method; the first match wins and
    /// null entries are skipped. Set from the Inspector or through RegisterSoundRepository.
    /// </summary>
    public List<AudioClip> soundEffectList;

    /// <summary>
    /// Sound effects, the list that the fade, adjust and remove methods walk; entries can outlive
    /// their source, because a destroyed AudioSource then compares equal to null.
    /// </summary>
    private List<SoundClip> soundsPlaying = new List<SoundClip>();
    /// <summary>
    /// Music entries, scaled by musicVolume instead of soundVolume.
    /// </summary>
    private List<SoundClip> musicPlaying = new List<SoundClip>();

    /// <summary>
    /// Pairs a source with the level the caller asked for, before category volume, and its fade
    /// state; fadeMultiplier runs from 0 to 1 over half a second while fade is true.
    /// </summary>
    public class SoundClip {
        public AudioSource source;
        public float originalVolume;
        public bool fade;
        public bool fadeOut;
        public float fadeMultiplier;

    }
    bool isPaused;

    private static SoundManager instance = null;

    /// <summary>
    /// Returns the existing instance, or instantiates the "SoundManager" prefab from Resources and
    /// takes its component, so that prefab must carry a SoundManager.
    /// </summary>
    public static SoundManager Instance {
        get { 
            if (instance == null ) {
                GameObject managerObject = (GameObject)Instantiate(Resources.Load("SoundManager"));
                instance = managerObject.GetComponent<SoundManager>();
            }

            return instance; 
        }
    }

    /// <summary>
    /// Claims the static slot only if it is empty, so a lazily created or first scene instance
    /// wins; any later copy is removed in Start.
    /// </summary>
    private void Awake() { 

		if(instance == null) {
			instance = this;
		}
	}

	// Use this for initialization
	void Start () {
        // A second manager destroys its own object so that only the first one stays.
        if (instance != this) {
            Destroy(gameObject);
        }

        cleanupTimer = 0f;
        // Restores saved settings, defaulting to unmuted and both volumes at 0.5.
        soundsMuted = PlayerPrefsX.GetBool("MuteSounds", false);
        soundVolume = PlayerPrefs.GetFloat("SoundVolume", 0.5f);
        musicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);

        // Keeps this object across scene loads; the sound objects it creates are separate roots or
        // children of other objects, so this call does not keep them.
        DontDestroyOnLoad(this);
        UpdateVolume();

	}

    public void RegisterSoundRepository(List<AudioClip> sounds) {
        this.soundEffectList = sounds;
    }

    public void RegisterAudioListener(AudioListener l)
    {
        this.listener = l;
    }

    // Update is called once per frame
    void Update () {
        // The timer resets to zero rather than subtracting 2, so the purge runs about every 2 s
        // plus up to one frame.
        cleanupTimer += Time.deltaTime;

        if (cleanupTimer >= 2f) {
            CleanSoundsPlaying();
            cleanupTimer = 0f;
        }
        // Order matters: UpdateVolume sets each source to its full scaled level, then
        // UpdateSoundFade overwrites the fading ones for this frame; in the reverse order, fades
        // would be flattened.
        UpdateVolume();
        UpdateSoundFade();


    }
    public void SetSoundVolume(float volume) {
        // Clamped to 0..1, e.g. 1.4 becomes 1; the new level reaches every tracked source at once.
        soundVolume = Mathf.Clamp01(volume);
        UpdateVolume();
    }
     
    public void SetMusicVolume(float volume) {
        musicVolume = Mathf.Clamp01(volume);
        UpdateVolume();

    }

    public void SetMute(bool muted) {
        soundsMuted = muted;
        UpdateVolume();
    }
    /// <summary>
    /// Recomputes each live source from its stored request, e.g. originalVolume 0.6 with
    /// soundVolume 0.5 gives 0.3, and reapplies mute; music uses musicVolume. Because Update calls
    /// this every frame, a volume set directly on a tracked source is overwritten unless it is
    /// stored in originalVolume.
    /// </summary>
    public void UpdateVolume() {
        if (soundsPlaying != null) {
            for (int i=0;i<soundsPlaying.Count;i++){
                if (soundsPlaying[i].source != null)
                {
                    soundsPlaying[i].source.mute = soundsMuted;
                    soundsPlaying[i].source.volume = soundsPlaying[i].originalVolume * soundVolume;
                }
            }
        }
        if (musicPlaying != null)
        {
            for (int i = 0; i < musicPlaying.Count; i++)
            {
                if (musicPlaying[i].source != null)
                {
                    musicPlaying[i].source.mute = soundsMuted;
                    musicPlaying[i].source.volume = musicPlaying[i].originalVolume * musicVolume;
                }
            }
        }
    }

    /// <summary>
    /// Walks backward so that RemoveAt does not shift unvisited entries. The multiplier grows by
    /// twice the frame time, so a fade lasts 0.5 s: with originalVolume 0.8 and soundVolume 0.5, a
    /// fade-in at 0.25 s gives 0.8 × 0.5 × 0.5 = 0.2.
    /// </summary>
    void UpdateSoundFade() {
        if (soundsPlaying == null)
        {
            return;
        }
        for (int i = soundsPlaying.Count - 1; i >= 0; i--) {
            if (soundsPlaying[i] != null) {
                if (soundsPlaying[i].source != null && soundsPlaying[i].fade) {
                    soundsPlaying[i].fadeMultiplier += Time.deltaTime*2f;
                    if (soundsPlaying[i].fadeOut) {
                        soundsPlaying[i].source.volume = soundsPlaying[i].originalVolume * (1f -soundsPlaying[i].fadeMultiplier) * soundVolume;
                        // The fade-out ends when the multiplier reaches 1; the object is destroyed
                        // and the entry dropped, so the sound can no longer be found by name.
                        if ((1 - soundsPlaying[i].fadeMultiplier) <= 0)
                        {
                            Destroy(soundsPlaying[i].source.gameObject);
                            soundsPlaying.RemoveAt(i);
                        }

                    } else {
                        soundsPlaying[i].source.volume = soundsPlaying[i].originalVolume * soundsPlaying[i].fadeMultiplier * soundVolume;
                        if (soundsPlaying[i].fadeMultiplier >= 1f) {
                            // The fade-in finishes by clearing fade, so the entry falls back to
                            // the plain scaled level from UpdateVolume and AdjustVolume can change
                            // it again.
                            soundsPlaying[i].fade = false;
                        }

                    }
                }


            }
            else
            {
                soundsPlaying.RemoveAt(i);
            }

        }


    }
    /// <summary>
    /// Plays a clip on a new child of parentObject, so the sound follows it. The object is named
    /// "&lt;parent name&gt; &lt;clipName&gt;", which is the name the adjust, fade and remove
    /// methods match. Looping sounds are never scheduled for destruction and last until they are
    /// removed, faded out or destroyed with the parent.
    /// </summary>
    public void PlayClip(string clipName, Transform parentObject, bool looping, float volume, float pitch, bool fade = false, bool fadeOut = false) {

        stringBuilder.Insert(stringBuilder.Length, parentObject.name );
        stringBuilder.Insert(stringBuilder.Length, " ");
        stringBuilder.Insert(stringBuilder.Length, clipName );
        GameObject gameObject = new GameObject(stringBuilder.ToString());
        stringBuilder.Remove(0, stringBuilder.Length);
        gameObject.transform.position = parentObject.position;
        gameObject.transform.parent = parentObject;

        AudioSource source = gameObject.AddComponent<AudioSource>();
        SoundClip soundClip = new SoundClip();
        soundClip.source = source;
        soundClip.originalVolume = volume;
        soundClip.source.mute = soundsMuted;
        soundClip.fade = fade;
        soundClip.fadeOut = fadeOut;
        // The entry is tracked only once a matching clip is found below.
        soundClip.fadeMultiplier = 0f;
        for (int i = 0; i < soundEffectList.Count; i++) {
            if (soundEffectList[i] != null) {
                if (soundEffectList[i].name.Equals(clipName)) {
                    source.clip = soundEffectList[i];
                    source.volume = volume * soundVolume;
                    source.mute = soundsMuted;
                    source.pitch = pitch;
                    source.loop = looping;
                    source.rolloffMode = AudioRolloffMode.Logarithmic;
                    // Logarithmic rolloff keeps full level within 8 units and stops lowering it
                    // past 500.
                    source.minDistance = 8f;
                    source.maxDistance = 500f;
                    source.spread = 90;
                    source.panLevel = 0.9f;
                    source.Play();

                    soundsPlaying.Add(soundClip);
                    if (looping == false) {
                        // One-shot objects are destroyed after the clip length in seconds; the
                        // entry stays until its null source is purged.
                        Destroy(gameObject, source.clip.length);
                    }

                    break;
                }
            }
        }

        // With no clip matched, the empty object is destroyed at once, as in Play and Play2DSound.
        if (source.clip == null) {
            Destroy(gameObject);
        }
        // Also reapplies levels to all tracked sounds, so a sound set to fade starts at its full
        // scaled level until the next Update applies the fade.
        UpdateVolume();
    }

    /// <summary>
    /// Plays once at a fixed world position with no parent. Unlike PlayClip there is no loop
    /// option, and the object, named "&lt;ownerName&gt; &lt;clipName&gt;", is always scheduled for
    /// destruction after the clip length.
    /// </summary>
    public void Play(string clipName, Vector3 soundOrigin, float volume, float pitch, string ownerName, bool fade = false, bool fadeOut = false) {
        stringBuilder.Insert(stringBuilder.Length, ownerName);
        stringBuilder.Insert(stringBuilder.Length, " ");
        stringBuilder.Insert(stringBuilder.Length, clipName );
        GameObject gameObject = new GameObject(stringBuilder.ToString());
        stringBuilder.Remove(0, stringBuilder.Length);
        gameObject.transform.position = soundOrigin;

        AudioSource source = gameObject.AddComponent<AudioSource>();
        SoundClip soundClip = new SoundClip();
        soundClip.source = source;
        soundClip.originalVolume = volume;
        soundClip.fade = fade;
        soundClip.fadeOut = fadeOut;
        soundClip.fadeMultiplier = 0f;
        for (int i = 0; i < soundEffectList.Count; i++) {
            if (soundEffectList[i] != null) {
                if (soundEffectList[i].name == clipName) {
                    source.clip = soundEffectList[i];
                    source.volume = volume * soundVolume;
                    source.mute = soundsMuted;
                    source.pitch = pitch;

                    source.rolloffMode = AudioRolloffMode.Logarithmic;
                    source.minDistance = 8f;
                    source.maxDistance = 500f;
                    source.spread = 90;
                    source.panLevel = 0.95f;
                    source.Play();

                    soundsPlaying.Add(soundClip);
                    Destroy(gameObject, source.clip.length);
                    break;
                }
            }
        }

        if (source.clip == null) {
            Destroy(gameObject);
        }
        UpdateVolume();
    }

    /// <summary>
    /// Replaces current music with a looping clip on an object named "Audio: &lt;clipName&gt;",
    /// scaled by musicVolume; it is never scheduled for destruction.
    /// </summary>
    public void PlayMusic (string clipName, float volume, float pitch
      ) {
          


        // Existing music objects are destroyed before the new one is made.
        if (musicPlaying != null&&musicPlaying.Count>0) {
            for (int i =0;i<musicPlaying.Count;i++){
                if(musicPlaying[i].source != null){
                    Destroy(musicPlaying[i].source.gameObject);
                    musicPlaying.RemoveAt(i);
                }
            }


        }

        GameObject gameObject = new GameObject("Audio: " + clipName);

        AudioSource source = gameObject.AddComponent<AudioSource>();
        SoundClip soundClip = new SoundClip();
        soundClip.source = source;
        soundClip.originalVolume = volume;
        soundClip.fadeMultiplier = 0f;
        soundClip.fade = false;
        soundClip.fadeOut = false;
        soundClip.fadeMultiplier = 0f;
        for (int i = 0; i < soundEffectList.Count; i++) {
            if (soundEffectList[i] != null) {
                if (soundEffectList[i].name == clipName) {
                    source.clip = soundEffectList[i];
                    source.volume = volume * musicVolume;
                    source.mute = soundsMuted;
                    source.pitch = pitch;
                    


                    source.loop = true;

                    source.Play();

                    if(musicPlaying == null){
                        musicPlaying = new List<SoundClip>();
                    }
                    musicPlaying.Add(soundClip);


                    break;
                }
            }
        }

        UpdateVolume();
    }

    /// <summary>
    /// Plays once with no rolloff, distance or pan settings, leaving the AudioSource defaults; the
    /// object is named "Audio: &lt;clipName&gt;".
    /// </summary>
    public void Play2DSound(string clipName, float volume, float pitch, bool fade = false, bool fadeOut = false) {
        GameObject gameObject = new GameObject("Audio: " + clipName);
        // Since the name holds the clip name, a clip whose name contains "Menu" keeps playing
        // across scene loads.
        if (gameObject.name.Contains("Menu"))
        {
            DontDestroyOnLoad(gameObject);
        }

        AudioSource source = gameObject.AddComponent<AudioSource>();
        SoundClip soundClip = new SoundClip();
        soundClip.source = source;
        soundClip.originalVolume = volume;
        soundClip.fade = fade;
        soundClip.fadeOut = fadeOut;
        soundClip.fadeMultiplier = 0f;
        for (int i = 0; i < soundEffectList.Count; i++) {
            if (soundEffectList[i] != null) {
                if (soundEffectList[i].name == clipName) {
                    source.clip = soundEffectList[i];
                    source.volume = volume * soundVolume;
                    source.mute = soundsMuted;
                    source.pitch = pitch;
                    


                    source.loop = false;

                    source.Play();

                    soundsPlaying.Add(soundClip);
                    Destroy(gameObject, source.clip.length);
                    break;
                }
            }
        }

        if (source.clip == null) {
            Destroy(gameObject);
        }
        UpdateVolume();
    }

    /// <summary>
    /// Matches the full object name, e.g. "Audio: X" for a Play2DSound clip X, and sets every
    /// match; entries still fading are skipped because UpdateSoundFade would overwrite their level.
    /// </summary>
    public void AdjustVolume(string clipName, float volume) {
        for (int i=0;i<soundsPlaying.Count;i++){
            if(soundsPlaying[i].source != null){
                if(clipName == soundsPlaying[i].source.name && soundsPlaying[i].fade == false){
                    // Kept as the asked level, so UpdateVolume goes on applying it.
                    soundsPlaying[i].originalVolume = volume;
                    soundsPlaying[i].source.volume = volume * soundVolume;
                }
            }
        }

    }

    /// <summary>
    /// Sets the pitch on every tracked sound whose object name equals clipName, fading or not;
    /// UpdateVolume never touches pitch, so the value holds until changed again.
    /// </summary>
    public void AdjustPitch(string clipName, float pitch) {
        for (int i=0;i<soundsPlaying.Count;i++){
            if(soundsPlaying[i].source != null){
                if(clipName == soundsPlaying[i].source.name){
                    soundsPlaying[i].source.pitch = pitch;
                }
            }
        }
    }

    /// <summary>
    /// Uses the same name match as AdjustPitch, for the spread angle that 3D play methods set to
    /// 90.
    /// </summary>
    public void AdjustSpread(string clipName, float spread) {
        for (int i = 0; i < soundsPlaying.Count; i++) {
            if (soundsPlaying[i].source != null) {
                if (clipName == soundsPlaying[i].source.name) {
                    soundsPlaying[i].source.spread = spread;
                }
            }
        }
    }

    /// <summary>
    /// Starts a 0.5 s fade-out for every match; resetting the multiplier makes it begin from the
    /// full level even mid fade-in, and UpdateSoundFade destroys the object at the end.
    /// </summary>
    public void FadeOut(string clipName) {
        for (int i=0;i<soundsPlaying.Count;i++){
            if(soundsPlaying[i].source != null){
                if(clipName == soundsPlaying[i].source.name){
                    soundsPlaying[i].fade = true;
                    soundsPlaying[i].fadeOut = true;
                    soundsPlaying[i].fadeMultiplier = 0f;
                }
            }
        }

    }


    /// <summary>
    /// Destroys only the first live match and returns true; dead entries met on the way are purged,
    /// with i-- so the next entry is not skipped. Returns false when nothing matches.
    /// </summary>
    public bool RemoveSoundEffect(string clipName) {
        for (int i = 0; i < soundsPlaying.Count; i++) {
            if (soundsPlaying[i].source != null) {
                if (clipName == soundsPlaying[i].source.name) {
                    if (soundsPlaying[i].source.gameObject != null) {
                        Destroy(soundsPlaying[i].source.gameObject);
                        soundsPlaying.RemoveAt(i);
                        return true;
                    } else {
                        return false;
                    }
                }

            } else {
                soundsPlaying.RemoveAt(i);
                i--;
            }

        }

        return false;
    }

    /// <summary>
    /// Clears every tracked sound effect and leaves music alone; DestroyImmediate removes the
    /// objects within this call rather than at the end of the frame.
    /// </summary>
    public void RemoveAllSoundEffects() {
        Debug.Log("soundsPlaying count = " + soundsPlaying.Count);
        for (int i = 0; i < soundsPlaying.Count; i++) {
            if (soundsPlaying[i].source != null)
            {
                if (soundsPlaying[i].source.gameObject != null) {

                    if(soundsPlaying[i].source.gameObject.GetComponentInChildren<AudioSource>() != null) {
                        soundsPlaying[i].source.gameObject.GetComponentInChildren<AudioSource>().enabled = false;
                        DestroyImmediate(soundsPlaying[i].source.gameObject.GetComponentInChildren<AudioSource>().gameObject);
                    }
                    // The lookup above finds the source itself, so its object may be gone already.
                    if (soundsPlaying[i].source != null) {
                        DestroyImmediate(soundsPlaying[i].source.gameObject);
                    }

                    soundsPlaying.RemoveAt(i);
                    Debug.Log("soundsPlaying id remove = " + i);
                    // Steps back so that the entry shifted into slot i is visited next.
                    i--;
                }

            }else{
                soundsPlaying.RemoveAt(i);
                Debug.Log("soundsPlaying id remove = " + i);
                i--;
            }

        }

    }

    /// <summary>
    /// Drops entries whose source has been destroyed, mostly one-shots after their scheduled
    /// Destroy; Update runs this every 2 s.
    /// </summary>
    void CleanSoundsPlaying() {
        if (soundsPlaying == null)
        {
            return;
        }
        for (int i = 0; i < soundsPlaying.Count;i++ ) {
            if (soundsPlaying[i].source == null) {
                soundsPlaying.RemoveAt(i);
            }
        
        }
    
    }

}

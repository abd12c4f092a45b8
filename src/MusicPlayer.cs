/*
 * Changes the background clip whenever PlayerManager adds or removes a player, and keeps the
 * playback position across the change.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour {
    public AudioClip[] clips;
    public PlayerManager manager;
    public AudioSource source;
    void Start() {
        manager.newPlayerAdded.AddListener(UpdateMusic);
        manager.playerRemoved.AddListener(UpdateMusic);
    }

    private void UpdateMusic() {
        // The clip index is the player count minus one: two players play clips[1], and higher
        // counts keep the last clip.
        var clip = clips[Mathf.Clamp(manager.players.Count - 1, 0, clips.Length - 1)];
        var time = source.time;
        if (source.clip != clip) {
            source.clip = clip;
            source.Play();
            source.time = time;
        }
    }
}

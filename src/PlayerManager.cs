/*
 * Spawns a player at the boat every spawnTime seconds until maxPlayers is reached, chaining the
 * players with spring joints. Each new player joins to the boat, and the previous newest player is
 * relinked to it, so index 0 always holds the player nearest the boat. Each player also gets two
 * random keys taken from availableKeys, a random colour and a camera target entry. When a joint
 * breaks, RemovePlayer drops the first jointless player and every player after it, returns their
 * keys and raises playerRemoved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PlayerManager : MonoBehaviour {
    public GameObject boat;
    public GameObject playerPrefab;

    public CameraControl camControl;

    public UnityEvent newPlayerAdded;
    public UnityEvent playerRemoved;

    [HideInInspector] public List<GameObject> players;

    public List<KeyCode> availableKeys;
    /// <summary>
    /// Read from PlayerPrefs on every access, with 10 as the default.
    /// </summary>
    public int maxPlayers => PlayerPrefs.GetInt("max-players", 10);
    public float spawnForce = 2f;
    public float destroyPlayerTime = 5f;

    public float spawnTime = 5f;

    [ContextMenu("Fill Available Keys")]
    public void FillAvailableKeys() {
        availableKeys = new List<KeyCode>();
        foreach (var key in System.Enum.GetValues(typeof(KeyCode)))
            availableKeys.Add((KeyCode) key);
    }

    private IEnumerator Start() {
        players = new List<GameObject>();
        while (Application.isPlaying) {
            AddNewPlayer();
            yield return new WaitForSeconds(spawnTime);
        }
    }

    [ContextMenu("Add New Player")]
    public void AddNewPlayer() {
        if (players.Count >= maxPlayers)
            return;
        var newPlayer = Instantiate(playerPrefab, boat.transform.position, Quaternion.identity);
        var joint = newPlayer.GetComponent<SpringJoint2D>();
        joint.connectedBody = boat.GetComponent<Rigidbody2D>();
        joint.GetComponent<Rigidbody2D>().AddForce(Vector2.down * spawnForce, ForceMode2D.Impulse);
        // The former newest player at index 0 now hangs from the new player instead of from the
        // boat.
        if (players.Count > 0) {
            var lastJoint = players[0].GetComponent<SpringJoint2D>();
            lastJoint.connectedBody = newPlayer.GetComponent<Rigidbody2D>();
        }

        var playerControls = newPlayer.GetComponent<PlayerControls>();
        // The integer Random.Range excludes its upper bound, and availableKeys must hold at least
        // two keys here, one for each direction.
        var leftKey = Random.Range(0, availableKeys.Count);
        playerControls.left = availableKeys[leftKey];
        availableKeys.RemoveAt(leftKey);
        var rightKey = Random.Range(0, availableKeys.Count);
        playerControls.right = availableKeys[rightKey];
        availableKeys.RemoveAt(rightKey);
        Debug.Log($"New player with keys {playerControls.left}-{playerControls.right}");
        players.Insert(0, newPlayer);
        camControl.m_Targets.Add(newPlayer.transform);

        var connection = newPlayer.GetComponent<PlayerConnection>();
        connection.jointBroke.AddListener(RemovePlayer);
        connection.playerColor = Random.ColorHSV();
        
        newPlayerAdded.Invoke();
    }

    public void RemovePlayer() {
        var removeFromHere = false;
        var removeFromThisIndex = -1;
        // Players after the first jointless one hang from it through the chain, so they are cut
        // loose as well.
        for (var i = 0; i < players.Count; i++) {
            var joint = players[i].GetComponent<SpringJoint2D>();
            if (joint == null && !removeFromHere) {
                removeFromThisIndex = i;
                removeFromHere = true;
            }

            if (removeFromHere) {
                var playerControls = players[i].GetComponent<PlayerControls>();


                playerControls.enabled = false;
                // Destroy waits destroyPlayerTime seconds, but the camera target and the keys are
                // released at once.
                Destroy(players[i], destroyPlayerTime);
                camControl.m_Targets.Remove(players[i].transform);
                availableKeys.Add(playerControls.left);
                availableKeys.Add(playerControls.right);
            }
        }

        if (removeFromThisIndex > -1) {
            Debug.Log($"Removing players {removeFromThisIndex} count {players.Count - removeFromThisIndex}");
            // With five players and the first missing joint at index 2, indices 2 to 4 are
            // removed, which leaves two players.
            players.RemoveRange(removeFromThisIndex, players.Count - removeFromThisIndex);
            playerRemoved.Invoke();
        }
    }
}

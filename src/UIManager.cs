/*
 * Rebuilds a rich-text list of the players whenever PlayerManager adds or removes one, showing
 * each in its own colour along with its left and right keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
    public PlayerManager playerManager;
    public Text playerText;
    // Start is called before the first frame update
    void Start() {
        playerManager.newPlayerAdded.AddListener(UpdateUI);
        playerManager.playerRemoved.AddListener(UpdateUI);
    }

    void UpdateUI() {
        var st = string.Empty;
        // Index 0 is the newest player, so each existing player's label number goes up by one when
        // a player joins.
        for (int i = 0; i < playerManager.players.Count; i++) {
            var connection = playerManager.players[i].GetComponent<PlayerConnection>();
            var controls = playerManager.players[i].GetComponent<PlayerControls>();
            st += $"<color=#{ColorUtility.ToHtmlStringRGB(connection.playerColor)}>Player {i}</color>\n <b>{controls.left} - {controls.right}</b>\n\n";
        }
        playerText.text = st;
    }

}

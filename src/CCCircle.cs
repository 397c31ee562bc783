/*
 * A clickable circle that reports clicks to ColorConqueror.instance.switchCircle and shows its
 * owning player's color.
 */
using UnityEngine;
using UnityEngine.UI;

public class CCCircle : MonoBehaviour {

	//circle player
	private CYF.Player player = CYF.Player.NONE;

	private Image imageComponent;
	private Button buttonComponent;

	// Use this for initialization
	void Awake () {

		imageComponent = this.GetComponent<Image> ();
		buttonComponent = this.GetComponent<Button> ();

		buttonComponent.onClick.AddListener (onClicked);


	}

	void onClicked() {
        ColorConqueror.instance.switchCircle(this);
	}

	public void setPlayer(CYF.Player player) {
		this.player = player;

		if (player == CYF.Player.BLUE) {
			imageComponent.color = CYF.BlueColor;
		} else if (player == CYF.Player.RED) {
			// Setting NONE records the player but keeps the previous color.
			imageComponent.color = CYF.RedColor;
		}
	}

	public CYF.Player getPlayer() {
		return player;
	}
}

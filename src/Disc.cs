/*
 * Checkers piece that stores its owner and board cell, colours itself by owner and forwards clicks
 * to the shared Checkers controller. possibleDirections lists the diagonal (i, j) steps the piece
 * may take. It starts with the two forward steps and gains the two backward ones when the piece
 * becomes a queen.
 */
using static CYF;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Disc : MonoBehaviour {
	private Image imageComponent;
	public Image queenImage;

	public Player player;
	public int i;
	public int j;

	public List<IntPair> possibleDirections;
	private bool queen;

	private void Awake() {
		imageComponent = GetComponent<Image>();
		GetComponent<Button>().onClick.AddListener(onClick);
		possibleDirections = new List<IntPair>();
	}

	private void onClick() {
		Checkers.instance.onDiscClick(this);
	}

	public void setPlayer(Player player) {
		this.player = player;
		// Blue steps toward increasing j and red toward decreasing j; i may go either way.
		if (player == Player.BLUE) {
			imageComponent.color = BlueColor;
			possibleDirections.Add(new IntPair(-1, 1));
			possibleDirections.Add(new IntPair(1, 1));
		} else {
			imageComponent.color = RedColor;
			possibleDirections.Add(new IntPair(-1, -1));
			possibleDirections.Add(new IntPair(1, -1));

		}
	}

	public void makeQueen() {
		// The flag is set before the 0.5 s delay, so calls during the wait don't queue a second
		// promotion.
		if (queen)
			return;
		queen = true;
		jjAction.Add(gameObject, jjAction.Wait(0.5f).setOnComplete(transformToQueen));
	}

	private void transformToQueen() {
		AudioManager.Instance.playSound("correct");

		queenImage.gameObject.SetActive(true);
		if (player == Player.BLUE) {
			possibleDirections.Add(new IntPair(-1, -1));
			possibleDirections.Add(new IntPair(1, -1));
			queenImage.transform.Rotate(new Vector3(0, 0, 270));
		} else {
			possibleDirections.Add(new IntPair(-1, 1));
			possibleDirections.Add(new IntPair(1, 1));
		    queenImage.transform.Rotate(new Vector3(0, 0, 90));
        }		
	}
}

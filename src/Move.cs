/*
 * A clickable marker for one checkers move that pulses in scale; setSimple or setAttack stores the
 * move and wires its button to the matching Checkers call.
 */
using UnityEngine;
using UnityEngine.UI;

public class Move : MonoBehaviour {
	public Disc d;
	public Disc enemy; //enemy to be destroyed if attack move
	public IntPair to;
	public Move previousMove;

	void Start(){
		jjAction.Add (gameObject, jjAction.ScaleTo (new Vector3 (0.9f, 0.9f, 1), 0.5f, jjAction.EaseType.SinInOut)
			.setRepeatType (jjAction.RepeatType.InfinitePingPong));
	}

	public void setSimple(Disc d, IntPair to){
		GetComponent<Button> ().onClick.AddListener (simpleMove);
		this.d = d;
		this.to = to;
	}

	public void setAttack(Disc d, Disc enemy, IntPair to, Move previousMove){
		GetComponent<Button> ().onClick.AddListener (attackMove);
		this.d = d;
		this.enemy = enemy;
		this.to = to;
		// Kept for Checkers.attackMove, which receives this whole object rather than single
		// fields.
		this.previousMove = previousMove;
	}

	void simpleMove(){
		Checkers.instance.simpleMove (d, to);
	}

	void attackMove(){
		Checkers.instance.attackMove (this);
	}

}

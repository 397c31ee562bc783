/*
 * Runs a two-player runner in which platforms scroll down and players jump between them. onAwake
 * reads the canvas size, derives jump force, gravity and scroll speed from the jump settings, and
 * sorts the platform prefabs by difficulty. Each spawn goes through GetPlatformIndex, which raises
 * the difficulty and shortens the jump over time. A fall runs Die, which takes a life and, after a
 * pause, either declares a winner or resets the board. gameActive stays false in between, which
 * stops the platforms moving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; 
using System.Collections;

public class PlatformsController : CYFGame {
	public static PlatformsController instance;

	public Transform PlatformsParent;

	//Platforms Controller
	public float JumpHeight;
	public float JumpPeakTime;
	public float JumpDistance;

	public float FallGravityMultiplier; 

	private float platformsSpeed;

	private float gravityAcceleration;
	private float jumpForce;

	private int currentDifficultyLevel = 1;

	public PlatformsPlayer BluePlayer;
	public PlatformsPlayer RedPlayer;

	public PlatformLives BlueLives;
	public PlatformLives RedLives;

	public GameObject StartingPlatforms;
	public Platform[] PlatformsArray;

	private int maxDifficultyLevel;
	private int[] difficultyLimitIndices;

	private bool gameActive = true; 

	private int bluePlayerLives = 3;
	private int redPlayerLives = 3;

	private const int startLives = 3;

	public float CanvasWidth;
	public float CanvasHeight;

	public ParticleSystem Clouds1;
	public ParticleSystem Clouds2;
	public ParticleSystem RedTrail;
	public ParticleSystem BlueTrail;

	int spawnCount = 0;

	protected override void onAwake() {
		if (instance != null) {
			Destroy (instance);
		}
		instance = this;

		GetCanvasWidth ();
		ComputePhysicsVars ();
		InitPlatformsArray ();
	}


	protected override void onPlay(){
		StartParticles ();
	}

	protected override void onPause(){
		StopParticles ();
	}

	protected override void onResume(){
		StartParticles ();
	}

	
	void GetCanvasWidth(){
		RectTransform rt = PlatformsParent.GetComponent<RectTransform> ();
		CanvasWidth = rt.rect.width;
		CanvasHeight = rt.rect.height;
	}
	

	void ComputePhysicsVars() {
		// With jump height h and time to peak t, take-off speed is 2h/t and gravity is 2h/t^2; the
		// fall uses gravity times FallGravityMultiplier. For example, h 300, t 0.5 and multiplier
		// 2 give force 1200, gravity 2400 and a fall of about 0.354 s, so a JumpDistance of 600
		// gives a speed near 703.
		jumpForce = 2.0f * JumpHeight / JumpPeakTime;
		gravityAcceleration =  2.0f * JumpHeight / (JumpPeakTime * JumpPeakTime);
		float JumpTime = JumpPeakTime + Mathf.Sqrt (2.0f * JumpHeight / (FallGravityMultiplier * gravityAcceleration));
		platformsSpeed = JumpDistance / JumpTime;
	}
	

	void InitPlatformsArray() {
		System.Array.Sort(PlatformsArray, new Platform.DifficultyComparer()
		);
		for (int i = 0; i < PlatformsArray.Length; i++) {
			PlatformsArray [i].IndexInArray = i;
		}
		maxDifficultyLevel = PlatformsArray [PlatformsArray.Length - 1].DifficultyLevel;
		// Records the last index of each difficulty level. The level counter steps by one, so
		// levels are expected to run 1, 2, 3 without gaps; for example, levels 1,1,2,2,2,3 record
		// 1, 4 and 5.
		difficultyLimitIndices = new int[maxDifficultyLevel + 1];
		int difficultyVar = 1;
		for (int i = 0; i < PlatformsArray.Length; i++) {
			if (PlatformsArray [i].DifficultyLevel != difficultyVar) {
				difficultyVar++;
			}

			difficultyLimitIndices [difficultyVar] = i;
		}
	}

	public int GetPlatformIndex(int IndexInArray) {
		spawnCount++;
		// The sixth call since the last increase raises the level, until the maximum level is
		// reached.
		if (spawnCount > 5) {
			if (currentDifficultyLevel < maxDifficultyLevel) {
				spawnCount = 0;
				currentDifficultyLevel++;
			}
		} 


		// Each spawn shortens the time to peak by 0.5% while it is above 0.23, which speeds up
		// scrolling.
		if (JumpPeakTime > 0.23f) {
			JumpPeakTime = JumpPeakTime * 0.995f;
			ComputePhysicsVars ();
		}


		int Max = difficultyLimitIndices [currentDifficultyLevel];
		int randIdx = UnityEngine.Random.Range (1, Max);
		// randIdx runs from 1 to Max - 1, so for a current index within 0 to Max, the same
		// platform is never picked twice in a row; for example, Max 4, index 3 and offset 2 give
		// 0.
		return (IndexInArray + randIdx) % (Max + 1);
	}

	public IEnumerator Die(CYF.Player player) {
		// If the other player is already dead, this death costs no life.
		if (player == CYF.Player.BLUE && RedPlayer.IsDead()) {
			yield break;
		}
		if (player == CYF.Player.RED && BluePlayer.IsDead()) {
			yield break;
		}

		yield return new WaitForSeconds (0.15f);
		gameActive = false;
		if (player == CYF.Player.BLUE && RedPlayer.IsDead() == false) {
			bluePlayerLives -= 1;
			BlueLives.RemoveLife (bluePlayerLives);
		} else if (player == CYF.Player.RED && BluePlayer.IsDead() == false) {
			redPlayerLives -= 1;
			RedLives.RemoveLife (redPlayerLives);
		}
		StopParticles ();
		StartCoroutine (WaitAndReset ());
		yield break;
	}

	IEnumerator WaitAndReset() {
		yield return new WaitForSeconds (1.5f);
		if (bluePlayerLives == 0) {
			Win (CYF.Player.RED, 2);
		} else if (redPlayerLives == 0) {
			Win (CYF.Player.BLUE, 2);
		} else {
			Reset ();
		}
		yield break;
	}

	private void StartParticles() {
		Clouds1.Play ();
		Clouds2.Play ();
		RedTrail.Play ();
		BlueTrail.Play ();
	}

	private void StopParticles() {
		Clouds1.Pause ();
		Clouds2.Pause ();
		RedTrail.Stop ();
		BlueTrail.Stop ();
	}

	private void Reset() {
		BluePlayer.Reset ();
		RedPlayer.Reset ();
		foreach (Transform child in PlatformsParent) {
			Destroy (child.gameObject);
		}

		Instantiate (StartingPlatforms, PlatformsParent);
		StartParticles ();
		gameActive = true;
		
	}

	public float GetPlatformsSpeed () {
		return platformsSpeed;
	}

	public float GetGravityAcceleration() {
		return gravityAcceleration;
	}

	public float GetJumpForce() {
		return jumpForce;
	}



	public bool IsGameActive() {
		return gameActive;
	}

}

/*
 * Each frame until the game is over, scales this bar on x to the ratio of remaining player health
 * to full health. Once the scale reaches 0.01 or below, the bar stops updating.
 */
using UnityEngine;

public class HealthBarManagerhostage : MonoBehaviour {

	Renderer renderer;
	float newWidth;
	void Start() {
		renderer = gameObject.GetComponent<Renderer>();

	}

	void Update() {

		if (!Constants.isGameOver) {

			ManageHealthBar();
		}

	}
	public void ManageHealthBar()
	{
		newWidth = (Constants.playerTotalHealth / Constants.PlayerHealth);
		
				
		if (gameObject.transform.localScale.x > 0.01f)
		gameObject.transform.localScale = new Vector3(newWidth, 1, 0);
		
	}
	void LevelFailed()
	{
		Application.LoadLevel("LevelEndAnim");
	}

}

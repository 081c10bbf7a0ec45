/*
 * Shrinks a health bar whenever a soldier bullet hits the player, through a static event joined in
 * OnEnable and left in OnDestroy; Update snaps this object back to full scale while health is
 * full, and a hit after game over hides this object instead.
 */
using UnityEngine;

public class HealthBarManager : MonoBehaviour {

	private Renderer renderer;
	public GameObject HealthBar;
	private ENEMY_TYPE enemyType;
	void Start () {
		renderer = gameObject.GetComponent<Renderer> ();
	}

	void OnEnable() {
		EventBroadcaster.SoldierBulletCollidingPlayerEvent += ManageHealthBarSoldierBullet;
	}
	void OnDestroy() {
		EventBroadcaster.SoldierBulletCollidingPlayerEvent -= ManageHealthBarSoldierBullet;
	}
	void Update() {

		if (Constants.PlayerHealth == Constants.playerTotalHealth) {
			gameObject.transform.localScale = (new Vector3(1 , 1 , 1)) ;
		}
	}

	void ManageHealthBarSoldierBullet() {
		enemyType = ENEMY_TYPE.ENEMY_SOLDIER;
		ManageHealthBar ();
	}

	public void ManageHealthBar() {
		float factor = 0f;

		// The x scale drops by the hit factor divided by total health, so each hit removes the
		// same share of width.
		factor = Constants.SoldierBulletHitPlayerHealthFactor/Constants.playerTotalHealth;

		if (!Constants.isGameOver) {
			HealthBar.transform.localScale +=  new Vector3( -factor , 0 , 0) ;
		} else {
			gameObject.SetActive(false);
		}
	}
}

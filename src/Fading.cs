/*
 * Plays a level intro: it hides the play buttons and enables that level's flyover camera,
 * disabling the main camera except on levels 1 and 9. It then fades this object's materials to
 * clear over 5 s and waits timeArray[levelid-1] seconds. It fades back to opaque over 3 s, then
 * shows the objective screen and that level's objective child. Finally it hides itself and sets
 * the time scale to 0, which LevelUnlocking.Start resets to 1. Every array is indexed by
 * levelid-1, so level 1 uses index 0.
 */
using UnityEngine;

public class Fading : MonoBehaviour 
{
		public GameObject ObjScreen;
		public GameObject playButtons;
		public GameObject Objective;
		public GameObject[] AnimCamera;
		public float[] timeArray;
		bool LerpActive;


	// Use this for initialization
		void Start ()
		{
		playButtons.SetActive (false);
		AnimCamera[Constants.levelid-1].SetActive (true);
	if (Constants.levelid != 1 && Constants.levelid != 9) {
						GameObject.FindWithTag ("MainCamera").GetComponent<Camera> ().enabled = false;
				} 
		FadeOut();

		}
		
		public void FadeOut()
		{
				iTween.ValueTo(this.gameObject, iTween.Hash("from", 1F, "to", 0F, "time", 5F, "easetype", "linear", "onupdate", "setAlpha", "oncomplete","AnimationCamera"));
		
		}
		
		public void FadeIn()
		{
				iTween.ValueTo(this.gameObject, iTween.Hash("from", 0F,"to", 1F, "time", 3F, "easetype", "linear", "onupdate", "setAlpha", "oncomplete", "FadeOutNow"));
		}
		public void setAlpha(float newAlpha)
		{
				// Every material on the renderer gets the new alpha, so a multi-material screen
				// fades as one.
				Material[] mats = this.renderer.materials;
				foreach(Material m in mats)
				{
						m.color = new Color(m.color.r, m.color.g, m.color.b, newAlpha);
				}
		}
		private void AnimationCamera()
		{
				LerpActive = true;
		
				Invoke("FadeIn",timeArray[Constants.levelid-1]);
		}
		private void FadeOutNow()
		{
		AnimCamera[Constants.levelid-1].SetActive (false);
				ObjScreen.SetActive (true);
		Objective.transform.GetChild(Constants.levelid-1).gameObject.SetActive (true);
				gameObject.SetActive (false);
		Time.timeScale = 0;
		}
	private void ToiletImageoff()
	{
	}
		// Update is called once per frame
		void Update () 
		{
		
		}
}

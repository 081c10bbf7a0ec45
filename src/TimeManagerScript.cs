/*
 * Runs the level clock. Once a level has started, each frame subtracts the frame time from the
 * shared Constants.targetTime when the level is timed. It then writes the value to a text mesh as
 * minutes and seconds.
 */
using UnityEngine;

public class TimeManagerScript : MonoBehaviour {

	public TextMesh TimeText;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Constants.NowlevelStarted) {
			if (Constants.isTimeLevel) {
				Constants.targetTime -= Time.deltaTime;
			}
			
			TimeText.text = ToClockMinutesSeconds (Constants.targetTime);
		}	
	}

	/// <summary>
	/// Gives whole minutes and seconds, for example 125.7 becomes "02:05": 125.7 % 60 is 5.7, and
	/// (int)125.7 / 60 is 2, because the cast applies before the division.
	/// </summary>
	string ToClockMinutesSeconds(float seconds){
		float secondsPart = (seconds ) %60;
		int minutes = (int)seconds / 60;
		return ToDualDigit(minutes) + ":" + ToDualDigit ((int)secondsPart);
	}

	/// <summary>
	/// Returns text such as "02Min, 05Sec", or "02Minutes" when the seconds part is zero; for
	/// example 120 gives "02Minutes".
	/// </summary>
	string ToMinutesSeconds(float seconds){
		float secondsPart = (seconds) %60;
		int minutes = (int)seconds / 60;
		if(!(ToDualDigit ((int)secondsPart)).Equals("00")) {
			return ToDualDigit(minutes) + "Min, " + ToDualDigit ((int)secondsPart) + "Sec";   
		}
		return ToDualDigit(minutes) + "Minutes";
	}

	// ToDualDigit function transforms 5 in 05, and prevent to transform 15 in 015
	string ToDualDigit(int value)
	{
		// Only values below 10 are padded, so 100 minutes or more show three digits.
		if (value < 10)
		{
			return "0" + value;
		}
		return string.Empty + value;
	}
}

/*
 * Measures level time from Time.timeSinceLevelLoad minus a start mark and total paused time;
 * StartTimer must run first, pause and resume must pair up, and Toggle acts as a repeating
 * interval check against SetTimeDuration.
 */
using UnityEngine;
using System.Threading;

public class Timer : MonoBehaviour 
{
	double start = -1;
	double startTime = -1;
	double seconds = -1;
	public bool isStarted = false;
	public bool isPaused = false;
	double start_paused_seconds = -1;
	double paused_seconds = -1;
	float timeDelay = 0;
	
	public void reset() {
		this.isStarted = false;
		start_paused_seconds = 0;
		paused_seconds = 0;
		this.isPaused = false;
		start = Time.timeSinceLevelLoad;
		startTime = 0;
	}
	
	public void Stop() {
		this.reset();
		this.isPaused = false;
		this.isStarted = false;
	}
	public void StartTimer() {
		if(this.isStarted == true) {
			return;
		}
		this.reset();
		this.startTime = 0;
		start = Time.timeSinceLevelLoad;
		this.isStarted = true;
		this.isPaused = false;
	}
	
	public void pause() 
	{
		this.start_paused_seconds = Time.timeSinceLevelLoad;
		this.isPaused = true;
	}
	public void resume(){
		this.isPaused = false;
		this.paused_seconds +=  Time.timeSinceLevelLoad - this.start_paused_seconds;

	}
	
	public void SetTimeDuration(float duration) {
		timeDelay = duration;
	}
	/// <summary>
	/// Moves the start mark later, shortening elapsed time; once it passes the current time, the
	/// timer resets and stops.
	/// </summary>
	public void Increment(float amount)
	{
		this.start += amount;
		if(this.start > Time.timeSinceLevelLoad)
			this.reset();
	}
	public void Decrement(float amount)
	{
		this.start -= amount;
		if(this.start < 0)
			this.reset();
	}
	public int GetElapsedTime() 
	{
		// While paused or stopped the last computed value is returned, which stays -1 until a
		// running read has happened.
		if (this.isPaused || !this.isStarted ) {
			return (int)seconds;
		}
		
		seconds = Time.timeSinceLevelLoad - this.start - paused_seconds;
		
		
		return (int) seconds;
	}
	
	public float GetElapsedSeconds() 
	{
		if (this.isPaused || ! this.isStarted) {
			return (float)seconds;
		}
		
		seconds = Time.timeSinceLevelLoad - this.start - paused_seconds;
		
		
		return (float)seconds;
	}
	
	public bool Toggle()
	{
		if (this.isPaused || ! this.isStarted) {
			return false;
		}
		
		seconds = Time.timeSinceLevelLoad - start - paused_seconds;
		
		// Fires once per interval: with delay 2, startTime 3 and seconds 5.3, the gap 2.3 passes,
		// so it returns true and the next interval counts from 5.3.
		if(seconds - startTime >= timeDelay) {
			startTime = seconds;
			return true;
		}
		else {
			return false;
		}
	}
}

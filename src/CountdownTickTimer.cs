using UnityEngine;

/// <summary>
/// Counts TimeLeft down from StartTime and fires OnComplete when it reaches zero. It restarts from
/// StartTime for each further loop.
/// </summary>
public class CountdownTickTimer : TickTimer {

	public CountdownTickTimer(float startTime, int numLoops) {
		StartTime = TimeLeft = startTime;
		NumLoops = numLoops;
		CurrentLoop = 0;
	}

	public float StartTime { get; set; }

	public float TimeLeft { get; set; }

	//update that needs to be called every frame
	override public void Update(float deltaTime) {
		//run internal update procedure
		base.Update(deltaTime);

		// A paused timer does not count down, as in TickTimer.Update.
		if(IsPlaying == false) {
			return;
		}
		TimeLeft -= deltaTime;
		if(TimeLeft <= 0.0f) {
			// Paused before notifying, so complete handlers see IsPlaying false.
			Pause();
			//notify listeners that the timer has exhausted
			//will remove automatically if AutoRemove == true
			InvokeOnComplete();
			//if there are more loops, restart the timer and launch the event again
			if(NumLoops <= 0 || (NumLoops > 0 && CurrentLoop < NumLoops)) {
				CurrentLoop += 1;
				// Any overshoot below zero is discarded, not carried into the next loop.
				// TimeElapsed is not reset.
				SetTime(StartTime);
				Resume();
			}
		}
	}

	//reset the time to the specified start time
	public void ResetTime() {
		TimeLeft = StartTime;
	}

	//set the timer to a specific time
	public override void SetTime(float time) {
		TimeLeft = time;
	}

	//add to timer
	public override void AddTime(float time) {
		TimeLeft += time;
	}

	//subtract from timer
	public override void SubtractTime(float time) {
		TimeLeft -= time;
	}
}

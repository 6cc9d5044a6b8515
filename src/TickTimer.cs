using System;
using UnityEngine;

public class TickTimer {

	public event EventHandler OnUpdate;
	public event EventHandler OnTick;
	public event EventHandler OnComplete;

	public string Name { get; set; }

	public bool AutoRemove { get; set; }

	public bool IsPlaying { get; set; }

	public float Speed { get; set; }

	public float TimeElapsed { get; set; }

	public int NumLoops { get; set; }

	public int CurrentLoop { get; set; }

	public TickTimer() {
		IsPlaying = true;
		Speed = 1.0f;
		TimeElapsed = 0.0f;
	}

	//update that needs to be called every frame
	virtual public void Update(float deltaTime) {
		// A paused timer neither advances TimeElapsed nor raises events.
		if(IsPlaying == false) {
			return;
		}
		// A tick fires when TimeElapsed crosses a whole second, e.g. 0.9 to 1.1. A step from 0.5
		// to 2.7 still fires only one tick.
		int t1 = Mathf.FloorToInt(TimeElapsed);
		TimeElapsed += deltaTime;
		int t2 = Mathf.FloorToInt(TimeElapsed);

		// OnUpdate always fires before OnTick within a frame.
		if(OnUpdate != null) {
			OnUpdate(this, EventArgs.Empty);
		}
		if(t1 != t2 && OnTick != null) {
			OnTick(this, EventArgs.Empty);
		}
	}

	//used internally if additional updates are required
	protected void InvokeOnComplete() {
		//notify subscribers that the timer has completed
		if(OnComplete != null) {
			OnComplete(this, EventArgs.Empty);
		}
	}

	//set the timer to a specific time
	public virtual void SetTime(float time) {
		TimeElapsed = time;
	}

	//add to timer
	public virtual void AddTime(float time) {
		TimeElapsed += time;
	}

	//subtract from timer
	public virtual void SubtractTime(float time) {
		TimeElapsed -= time;
	}

	//start playback
	public void Resume() {
		IsPlaying = true;
	}

	//stop playback
	public void Pause() {
		IsPlaying = false;
	}
}

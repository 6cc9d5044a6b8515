using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Initialize must run before AddTimer or RemoveTimer, because the lists are only created there.
/// Update and OnDestroy do nothing until then.
/// </summary>
public class TimerManager : MonoBehaviour {

	private bool _isInitialized;

	private List<TickTimer> _timers;
	/// <summary>
	/// Keeps the exact delegates subscribed per timer, so RemoveTimer can unsubscribe those same
	/// handlers.
	/// </summary>
	private Dictionary<TickTimer, Dictionary<string, EventHandler>> _eventHandlers; 

	public bool IsPlaying { get; set; }

	public float Speed { get; set; }

	public void Initialize() {
		_isInitialized = true;

		_timers = new List<TickTimer>();
		_eventHandlers = new Dictionary<TickTimer, Dictionary<string, EventHandler>>();

		IsPlaying = true;
		Speed = 1.0f;
	}

	public void Update() {
		if(_isInitialized == false) {
			return;
		}

		if(IsPlaying == false) {
			return;
		}

		if(_timers != null) {
			//create a copy of the list, so we can modify timers within the update() method
			List<TickTimer> t = new List<TickTimer>(_timers);
			foreach(TickTimer timer in t) {
				//update the timer
				timer.Update(Time.deltaTime * timer.Speed * Speed);
			}
		}
	}

	//adds a timer to track, with update, tick and complete function handlers, specifying if the timer should auto remove
	//all returns the timer for use by calee
	//note: please make sure to always remove a timer, otherwise event handlers will still fire during destroyed objects, which is bad!
	public TickTimer AddTimer(TickTimer timer, EventHandler OnUpdateHandler, EventHandler OnTickHandler, EventHandler OnCompleteHandler, bool autoRemove) {
		_timers.Add(timer);

		//add all provided event handlers
		if(OnUpdateHandler != null || OnTickHandler != null || OnCompleteHandler != null) {
			Dictionary<string, EventHandler> eventHandlers = new Dictionary<string, EventHandler>();
			if(OnUpdateHandler != null) {
				eventHandlers.Add(TickTimerEvent.UPDATE, OnUpdateHandler);
				timer.OnUpdate += OnUpdateHandler;
			}
			if(OnTickHandler != null) {
				eventHandlers.Add(TickTimerEvent.TICK, OnTickHandler);
				timer.OnTick += OnTickHandler;
			}
			if(OnCompleteHandler != null) {
				eventHandlers.Add(TickTimerEvent.COMPLETE, OnCompleteHandler);
				timer.OnComplete += OnCompleteHandler;
			}
			_eventHandlers.Add(timer, eventHandlers);
		}

		//add own auto remove handler, which removes the timer after its last loop if AutoRemove is set
		timer.OnComplete += OnTimerComplete;
		timer.AutoRemove = autoRemove;

		return timer;
	}

	private void OnTimerComplete(object sender, EventArgs e) {
		TickTimer timer = sender as TickTimer;
		// NumLoops is compared before CountdownTickTimer increments CurrentLoop. With NumLoops 2,
		// removal happens on the third completion. Negative NumLoops never auto-removes.
		if(timer.AutoRemove == true && timer.NumLoops >= 0 && timer.CurrentLoop >= timer.NumLoops) {
			RemoveTimer(timer);
		}
	}

	//removes a timer
	public void RemoveTimer(TickTimer timer) {
		//remove own auto remove handler
		timer.OnComplete -= OnTimerComplete;
		//make sure we are actually tracking this timer, and that it was given handlers
		if(_timers.Remove(timer) == true && _eventHandlers.ContainsKey(timer)) {
			//remove all event handlers
			foreach(string eventType in _eventHandlers[timer].Keys) {
				if(eventType == TickTimerEvent.UPDATE) {
					timer.OnUpdate -= _eventHandlers[timer][eventType];
				} else if(eventType == TickTimerEvent.TICK) {
					timer.OnTick -= _eventHandlers[timer][eventType];
				} else if(eventType == TickTimerEvent.COMPLETE) {
					timer.OnComplete -= _eventHandlers[timer][eventType];
				}
			}
			_eventHandlers.Remove(timer);
		}
	}

	//start playback
	public void Resume() {
		SetAllTimersPlaying(true);
	}

	//stop playback
	public void Pause() {
		SetAllTimersPlaying(false);
	}

	/// <summary>
	/// Overrides every timer's own IsPlaying, so Resume also restarts timers that were paused one
	/// by one.
	/// </summary>
	private void SetAllTimersPlaying(bool isPlaying) {
		IsPlaying = isPlaying;

		//update all timers
		foreach(TickTimer timer in _timers) {
			timer.IsPlaying = isPlaying;
		}
	}

	private void OnDestroy() {
		if(_isInitialized == false) {
			return;
		}
		//remove all of the timers (and event handlers)
		for(int i = _timers.Count - 1; i >= 0; i--) {
			RemoveTimer(_timers[i]);
		}

		_timers.Clear();
		_eventHandlers.Clear();
	}
}

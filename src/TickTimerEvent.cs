/// <summary>
/// CustomEvent subtype whose static strings also key TimerManager's stored update, tick and
/// complete handlers.
/// </summary>
public class TickTimerEvent : CustomEvent {

	public TickTimerEvent(string eventType) : base(eventType) {}

	public static string SET = "on_timer_set";

	public static string UPDATE = "on_timer_update";
	public static string TICK = "on_timer_tick";
	public static string COMPLETE = "on_timer_complete";
}

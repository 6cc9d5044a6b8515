/// <summary>
/// Base class of the game's events. It keeps the event type it was made with.
/// </summary>
public class CustomEvent {

	public CustomEvent(string eventType) {
		EventType = eventType;
	}

	public string EventType { get; set; }
}

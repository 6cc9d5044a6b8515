// Stand-in for the GamepadInput gamepad library: no device is read. Whatever plays the frames
// (the host, a test) sets the left stick and releases buttons.
using System.Collections.Generic;
using UnityEngine;

namespace GamepadInput
{
	public static class GamePad
	{
		public enum Axis { LeftStick }
		public enum Button { A, Start }
		public enum Index { One }

		private static Dictionary<Button, int> _releaseFrames = new Dictionary<Button, int>();

		// the stick as the next frames read it
		public static Vector2 LeftStick { get; set; }

		public static Vector2 GetAxis(Axis axis, Index index)
		{
			return LeftStick;
		}

		// releases the button in the next frame played
		public static void Release(Button button)
		{
			_releaseFrames[button] = Engine.FrameCount + 1;
		}

		// true in the one frame in which the button is released
		public static bool GetButtonUp(Button button, Index index)
		{
			return _releaseFrames.TryGetValue(button, out int frame) && frame == Engine.FrameCount;
		}
	}
}

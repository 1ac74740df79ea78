// A small working replacement for the on-screen joystick package, not the package: an axis is the value that the
// engine stand-in's Input holds, which the host's stick command sets.
namespace CnControls
{
	public static class CnInputManager
	{
		public static float GetAxis(string axisName) => UnityEngine.Input.GetAxis(axisName);
	}
}

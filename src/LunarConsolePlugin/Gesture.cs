/*
 * Lists the gestures: None, the default zero value, or SwipeDown.
 */
namespace LunarConsolePlugin
{
public enum Gesture
{
	None,
	SwipeDown
}

}

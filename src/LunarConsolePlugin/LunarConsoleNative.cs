/*
 * Declares internal callback shapes: one receives key-value message data, the other a single
 * string.
 */
using System.Collections.Generic;

namespace LunarConsolePlugin
{

internal delegate void LunarConsoleNativeMessageHandler( IDictionary<string, string> data );
internal delegate void LunarConsoleNativeMessageCallback( string message );

}

/*
 * Declares the CVarType value kinds and a callback receiving a changed CVar.
 */
namespace LunarConsolePlugin
{

public enum CVarType
{
	Boolean,
	Integer,
	Float,
	String
}

public delegate void CVarChangedDelegate( CVar cvar );

}

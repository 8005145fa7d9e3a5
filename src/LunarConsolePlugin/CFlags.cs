/*
 * Combinable bit flags: None is zero, Hidden is 2, NoArchive is 4.
 */
namespace LunarConsolePlugin
{
public enum CFlags
{
	None = 0,
	Hidden = 1 << 1,
	NoArchive = 1 << 2
}

}

/*
 * Declares a predicate delegate that returns a bool for each CAction.
 */
namespace LunarConsolePluginInternal
{
internal delegate bool CActionFilter( CAction action );

}

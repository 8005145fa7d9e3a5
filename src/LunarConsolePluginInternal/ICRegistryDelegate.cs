/*
 * Observer callbacks for CRegistry: actions registered or unregistered, variables registered, each
 * passing the registry.
 */
namespace LunarConsolePluginInternal
{

	public interface ICRegistryDelegate
	{
		void OnActionRegistered( CRegistry registry, CAction action );
		void OnActionUnregistered( CRegistry registry, CAction action );
		void OnVariableRegistered( CRegistry registry, LunarConsolePlugin.CVar cvar );
	}

}

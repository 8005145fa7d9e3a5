// Stand-in for the Lunar Console plug-in's CVar, CAction and CRegistry: the game's fragment of the
// plug-in names these types, and nothing calls a member of them.
namespace LunarConsolePlugin
{
    public class CVar { }
}

namespace LunarConsolePluginInternal
{
    public class CAction { }

    public class CRegistry { }
}

/*
 * Declares reflection predicates that return a bool for a MethodInfo or a Type.
 */
using System;
using System.Reflection;

namespace LunarConsolePluginInternal
{

public delegate bool ListMethodsFilter( MethodInfo method );
public delegate bool ReflectionTypeFilter( Type type );

}

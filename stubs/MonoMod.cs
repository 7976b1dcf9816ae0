// Stand-in for MonoMod's HookGen: HookEndpointManager.Add and Remove for the one shape that the
// plug-in uses, a void instance method with no parameters hooked by an Action<Action<T>, T>.
// The detouring itself is done by Lib.Harmony.
using System;
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;

namespace MonoMod.RuntimeDetour.HookGen
{
    public static class HookEndpointManager
    {
        private static readonly Harmony harmony = new Harmony("MonoMod.RuntimeDetour.HookGen");
        // Each hooked method's hook, and the orig that is handed to it.
        private static readonly Dictionary<MethodBase, (Delegate hook, object orig)> hooks = new Dictionary<MethodBase, (Delegate hook, object orig)>();

        // Set by orig just before it calls the method, so that the prefix lets the method's own body
        // run that once.
        [ThreadStatic]
        private static MethodBase passThrough;

        public static void Add(MethodBase method, Delegate hook)
        {
            object orig = typeof(HookEndpointManager).GetMethod(nameof(Orig), BindingFlags.NonPublic | BindingFlags.Static)
                .MakeGenericMethod(method.DeclaringType).Invoke(null, new object[] { method });
            hooks[method] = (hook, orig);
            harmony.Patch(method, new HarmonyMethod(typeof(HookEndpointManager).GetMethod(nameof(Prefix), BindingFlags.NonPublic | BindingFlags.Static)));
        }

        // The hook is found by equality, so a new delegate of the same method removes it.
        public static void Remove(MethodBase method, Delegate hook)
        {
            if (hooks.TryGetValue(method, out var added) && added.hook.Equals(hook))
            {
                hooks.Remove(method);
                harmony.Unpatch(method, HarmonyPatchType.Prefix, harmony.Id);
            }
        }

        // Runs before the hooked method's body: calls hook(orig, self) and skips the body, unless
        // orig is the caller.
        private static bool Prefix(MethodBase __originalMethod, object __instance)
        {
            if (passThrough == __originalMethod)
            {
                passThrough = null;
                return true;
            }
            var (hook, orig) = hooks[__originalMethod];
            hook.Method.Invoke(hook.Target, BindingFlags.DoNotWrapExceptions, null, new object[] { orig, __instance }, null);
            return false;
        }

        private static Action<T> Orig<T>(MethodBase method) => self =>
        {
            passThrough = method;
            method.Invoke(self, BindingFlags.DoNotWrapExceptions, null, null, null);
        };
    }
}

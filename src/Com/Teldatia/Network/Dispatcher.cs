/*
 * Routes each incoming packet to registered hooks, each pairing a filter with a typed callback and
 * a use count. Dispatch gives every packet to globalHook, then walks the hooks in the order they
 * were added, starts the callback of the first hook whose filter accepts the packet, and drops
 * hooks whose count is used up. Callbacks are started as coroutines through TeldatiaThread rather
 * than called inline.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Com.Teldatia.Network
{
    public class Dispatcher
    {
        public enum HookMode { Once, Loop, Count }

        public Action<object> globalHook;

        private List<Hook> hooks = new List<Hook>();

        public abstract class Hook
        {
            public IFilter filter;
            public HookMode mode;
            /// <summary>
            /// Uses left for a Count hook; -1 marks a Loop hook, which Dispatch never removes.
            /// </summary>
            public int remnant = 1;

            public virtual void Invoke(object packet)
            {

            }
        }

        public class Hook<T> : Hook
        {
            public Action<T> callback;

            public override void Invoke(object packet)
            {
                callback((T)packet);
            }
        }

        public Dispatcher()
        {
        }

        public void AddHook<T>(IFilter filter, Action<T> callback, int count = 1)
        {
            Hook<T> hook = new Hook<T>();
            hook.filter = filter;
            hook.callback = callback;
            // Example: count 2 makes a Count hook that fires on two matching packets and is
            // removed after the second; count -1 makes a Loop hook that stays until removed by key
            // or by RemoveAll.
            hook.remnant = count == -1 ? -1 : count;
            hook.mode = count == -1 ? HookMode.Loop : HookMode.Count;
            hooks.Add(hook);
        }

        public bool Dispatch(object packet)
        {
            List<Hook> removeList = new List<Hook>();
            bool isHandled = false;

            if (globalHook != null) globalHook(packet);

            // Removals are collected and applied after the loop so the indexed walk over hooks is
            // not disturbed.
            for (int i = 0, size = hooks.Count; i < size; i++)
            {
                Hook hook = hooks[i];

                if (Equals(hook.mode, HookMode.Count) && hook.remnant < 0)
                {
                    removeList.Add(hook);
                    continue;
                }

                if (hook.filter.DoFilter(packet))
                {
                    TeldatiaThread.Start(InvokeCallback(hook, packet));

                    if (Equals(hook.mode, HookMode.Count))
                        hook.remnant--;

                    isHandled = true;
                }

                // A Count hook at zero is dropped even when its filter did not match, so a hook
                // added with count 0 is removed by the first packet of any type.
                if (!Equals(hook.mode, HookMode.Loop) && hook.remnant <= 0)
                {
                    removeList.Add(hook);
                }

                // Only the first accepting hook gets the packet; later hooks that would also match
                // wait for another packet.
                if (isHandled) break;
            }

            Remove(removeList);

            if (!isHandled)
            {
                PacketType pktType = GamePacket.GetPacketType(packet);
                TeldatiaDebug.LogWarning("Packet not receiver:" + pktType);
            }

            return isHandled;
        }

        protected void Remove(List<Hook> collection)
        {
            foreach (Hook hook in collection)
            {
                hooks.Remove(hook);
            }
        }

        protected bool Remove(Hook hook)
        {
            hooks.Remove(hook);
            return true;
        }

        public void Remove(string packetTypeName)
        {
            for (int i = 0; i < hooks.Count; i++)
            {
                Hook hook = hooks[i];

                // Only the first hook with this key is removed.
                if (hook.filter.Key == packetTypeName)
                {
                    Remove(hook);
                    return;
                }
            }
        }

        public List<Hook> GetAllHooks()
        {
            // This is the live list, so changes made through it change the dispatcher's hooks.
            return hooks;
        }

        private IEnumerator InvokeCallback(Hook hook, object packet)
        {
            hook.Invoke(packet);
            yield return null;
        }

        public void RemoveAll()
        {
            hooks.Clear();
        }
    }
}

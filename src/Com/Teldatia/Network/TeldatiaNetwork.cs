/*
 * Adds packet routing and a one-shot connect callback to AbstractNetwork: received packets go to a
 * Dispatcher, and hook calls are forwarded to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Com.Teldatia.Network
{
    public abstract class TeldatiaNetwork : AbstractNetwork
    {
        public Action<bool> ConnectResponse { get; set; }

        /// <summary>
        /// A subclass must assign this before hooks are added or packets arrive, since the methods
        /// here use it with no null check.
        /// </summary>
        public Dispatcher dispatcher { get; protected set; }

        protected TeldatiaNetwork() : base()
        {

        }

        public void AddHook<T>(IFilter filter, Action<T> callback, int count = 1)
        {
            dispatcher.AddHook(filter, callback, count);
        }

        public void RemoveHook(string packetTypeName)
        {
            dispatcher.Remove(packetTypeName);
        }

        public void RemoveAllHooks()
        {
            dispatcher.RemoveAll();
        }

        protected override void Connect2Server()
        {
            base.Connect2Server();
            // Runs after the base attempt on the connect thread, so ConnectResponse gets the final
            // outcome.
            TeldatiaThread.Start(SendConnectResponce(IsConnected));
        }

        protected override void Dispatch(object packet)
        {
            dispatcher.Dispatch(packet);
        }

        private IEnumerator SendConnectResponce(bool isConnected)
        {
            if (ConnectResponse != null) ConnectResponse(isConnected);
            // Cleared after one call, so a caller must set ConnectResponse again before each
            // Connect; it is never called when Connect returns early on a bad address.
            ConnectResponse = null;

            yield break;
        }

        public List<Dispatcher.Hook> GetAllHooks()
        {
            return dispatcher.GetAllHooks();
        }
    }
}

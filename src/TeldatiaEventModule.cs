using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Event bus between the game's parts: handlers register for a TeldatiaEventType and Boardcast calls
/// them. A handler registered with count n is dropped after its n-th call; a count of 0 or less keeps
/// it until it is removed.
/// </summary>
public class TeldatiaEventModule : TeldatiaModule, ITeldatiaEventModule
{
    private class Handler
    {
        public int id;
        public TeldatiaEventType type;
        public Action<object[]> action;
        public int count;
    }

    private List<Handler> handlers = new List<Handler>();

    /// <summary>Ids start at 1, so an id field left at 0 never matches a handler.</summary>
    private int lastId = 0;

    public int RegisterHandler(TeldatiaEventType type, Action<object[]> handler, int count = 1)
    {
        Handler entry = new Handler();
        entry.id = ++lastId;
        entry.type = type;
        entry.action = handler;
        entry.count = count;
        handlers.Add(entry);
        return entry.id;
    }

    public void RemoveHandler(TeldatiaEventType type)
    {
        handlers.RemoveAll(h => h.type == type);
    }

    public void RemoveHandler(int id)
    {
        handlers.RemoveAll(h => h.id == id);
    }

    public void Boardcast(TeldatiaEventType type, params object[] args)
    {
        // A copy, because a handler may register or remove handlers while it runs.
        foreach (Handler h in handlers.ToArray())
        {
            if (h.type != type || !handlers.Contains(h))
            {
                continue;
            }

            if (h.count > 0 && --h.count == 0)
            {
                handlers.Remove(h);
            }

            if (h.action != null)
            {
                h.action(args);
            }
        }
    }
}

using System;

using UnityEngine;

/// <summary>
/// Event bus keyed by TeldatiaEventType.
/// </summary>
public interface ITeldatiaEventModule
{
    /// <summary>
    /// The handler runs at most count times. The returned id is used with RemoveHandler(int).
    /// </summary>
    int RegisterHandler(TeldatiaEventType type, Action<object[]> handler, int count = 1);

    /// <summary>
    /// Removes every handler for this type.
    /// </summary>
    void RemoveHandler(TeldatiaEventType type);

    void RemoveHandler(int id);

    void Boardcast(TeldatiaEventType type, params object[] args);
}

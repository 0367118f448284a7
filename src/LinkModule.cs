using UnityEngine;

/// <summary>
/// Declares no members of its own; all behaviour comes from TeldatiaModule.
/// </summary>
public class LinkModule : TeldatiaModule, ILinkModule {
}

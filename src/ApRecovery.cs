/*
 * Declares ApRecoveryHandler, a delegate taking no arguments and returning nothing.
 */
using UnityEngine;

public delegate void ApRecoveryHandler();

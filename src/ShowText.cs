/*
 * Empty component that requires a UILabel on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class ShowText : MonoBehaviour 
{
    
}

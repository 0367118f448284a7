// Stand-in for SWP Time Control: a time group controller; src only creates and holds it.
using UnityEngine;

public class SWP_TimeGroupController : MonoBehaviour
{
}

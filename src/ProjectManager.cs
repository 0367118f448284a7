/*
 * Holds a prefab and shared materials, published as instance by whichever ProjectManager woke
 * last.
 */
using UnityEngine;

public class ProjectManager : MonoBehaviour
{
    public GameObject cube;
    public Material[] materials;

    public static ProjectManager instance { get; private set; }

    void Awake()
    {
        instance = this;
    }
}

/*
 * A job's name and description, with normal and dead icons and their atlases.
 */
using UnityEngine;

public class JobData
{
    public long id;
    public string name;
    public string desc;
    public string iconAtlas;
    public string icon;
    public string deadIconAtlas;
    public string deadIcon;
}

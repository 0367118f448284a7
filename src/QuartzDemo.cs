/*
 * Drives a Quartz from Update with Time.deltaTime, and uses OnGUI to list the jobs and offer
 * buttons that create, remove or start the current job.
 */
using UnityEngine;

public class QuartzDemo : MonoBehaviour
{
    public Quartz quartz;
    private Quartz.Job job;

    private void Start()
    {
        this.quartz = new Quartz();
        // The job starts Sleeping, so SayHello does not run until start is pressed.
        this.job = this.quartz.Create(5f, new System.Action(this.SayHello), null);
    }

    private void Update()
    {
        this.quartz.Update(Time.deltaTime);
    }

    private void OnGUI()
    {
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Label("Count:" + this.quartz.Count, new GUILayoutOption[0]);
        GUILayout.EndHorizontal();
        foreach (var current in quartz.JobList)
        {
            GUILayout.Label(current.ToString());
        }
        if (GUILayout.Button("add"))
        {
            this.job = this.quartz.Create(2f, null);
            Debug.Log(this.job.ToString());
        }
        if (GUILayout.Button("remove"))
        {
            this.quartz.Remove(this.job.id);
        }
        if (GUILayout.Button("start"))
        {
            // For the first job this fires after 2 seconds, then after its 5-second period, and
            // then the job sleeps.
            this.job.Start(2f, 2, false);
        }
    }

    private void SayHello()
    {
        Debug.Log("hello");
    }
}

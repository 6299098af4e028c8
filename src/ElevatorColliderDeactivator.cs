/*
 * Switches off each tagged object that enters the trigger area for duration seconds, then switches
 * it back on. Each entry is tracked as a Job in a queue. Disabling the component stops the timers
 * and keeps each job's remaining time, and enabling it restarts every queued job with that
 * remaining time.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ElevatorColliderDeactivator : BasicGenericTriggerArea<Tag>
{
    public float duration;

    Queue<Job> jobs = new Queue<Job>();

	[Serializable]
    private class Job
    {
        public float start;

        public float duration;

        public GameObject target;

        public Coroutine routine;

        public Job(GameObject t, ElevatorColliderDeactivator d)
        {
            // Marks when the current timer run began, so that StoreSpentTime can subtract the time
            // already elapsed.
            start = Time.time;
            duration = d.duration;
            target = t;
        }

        /// <summary>
        /// Keeps the remaining time across a disable, since the job coroutines are stopped when the
        /// behaviour is disabled.
        /// </summary>
        public void StoreSpentTime()
        {
            duration -= Time.time - start;
        }

        public void LoadSpentTime()
        {
            start = Time.time;
        }
    }

    public override void OnEnter(Tag t)
    {
        var job = new Job(t.gameObject, this);
        jobs.Enqueue(job);
        StartJob(job);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        foreach (var item in jobs)
        {
            if (item.routine != null)
                StopCoroutine(item.routine);
            item.StoreSpentTime();
        }
    }
    public void OnEnable()
    {
        foreach (var item in jobs)
        {
            item.LoadSpentTime();
            StartJob(item);
        }
    }

    private void StartJob(Job job)
    {
        job.routine = StartCoroutine(DeactivateForAWhile(job));
    }

    IEnumerator DeactivateForAWhile(Job job)
    {
        job.target.SetActive(false);
        yield return new WaitForSeconds(job.duration);
        // Removes the head of the queue, which is this job only if jobs finish in the order they
        // were queued.
        jobs.Dequeue();
        job.target.SetActive(true);
    }
}

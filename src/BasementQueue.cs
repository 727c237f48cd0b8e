/*
 * Keeps an ordered list of IQueueble items and tells each one its index through QueuePosChanged
 * whenever that index may have changed; removing an item also calls its OnDequeue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BasementQueue {
    List<IQueueble> queue;

    public BasementQueue() {
        queue = new List<IQueueble>();
    }

    public void DispQueue() {
        Debug.Log("Queue length is :" + queue.Count);
    }

    /// <summary>
    /// Inserting at index 0 moves every existing item back by one, so all positions are sent again
    /// after the new item is placed.
    /// </summary>
    public void EnqueueFront(IQueueble o) {
        queue.Insert(0, o);
        MoveInQueue(o);

        UpdateQueueblePositions();
    }

    /// <summary>
    /// Appending leaves earlier indices unchanged, so only the new item is notified.
    /// </summary>
    public void Enqueue(IQueueble o) {
        queue.Add(o);
        MoveInQueue(o);
    }

    public void OnQueueActionDone(IQueueble o) {
        Dequeue(o);
    }

    void MoveInQueue(IQueueble o) {
        int pos = queue.IndexOf(o);

        o.QueuePosChanged(pos);
    }

    /// <summary>
    /// OnDequeue and the renumbering run even when the item was not in the list; removing B from
    /// [A, B, C] tells A 0 and C 1.
    /// </summary>
    public void Dequeue(IQueueble o) {
        if (queue.Contains(o))
            queue.Remove(o);

        o.OnDequeue();

        UpdateQueueblePositions();
    }

    void UpdateQueueblePositions() {
        foreach (IQueueble junkie in queue) {
            MoveInQueue(junkie);
        }
    }

    /// <summary>
    /// Each Dequeue shrinks the list, so the loop ends when it is empty.
    /// </summary>
    public void Clear () {
		while (queue.Count > 0) {
            Dequeue(queue[0]);
        }
	}

    public void Print() {
        Debug.Log("Queue Count" + queue.Count);
        for (int i = 0; i < queue.Count; i++) {
            JunkieData jData = (queue[i] as Junkie).GetJunkieData();
            Debug.Log(i + ":" +  "?" + (queue[i] == null) + " : " + jData.characterSkin + " " + jData.nameID, (queue[i] as Junkie));
        }
    }
}

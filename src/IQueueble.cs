/// <summary>
/// Something waiting in a BasementQueue.
/// </summary>
public interface IQueueble
{
	/// <summary> Called with the new place in the queue, 0 being the front. </summary>
	void QueuePosChanged(int pos);
	void OnDequeue();
}

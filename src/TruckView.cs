using System;
using UnityEngine;

/// <summary>
/// A truck on the street: drives along x to where it is sent, shows on the navigation bar and can
/// be selected with a click.
/// </summary>
public class TruckView : MonoBehaviour, ISelectable, ITouchable
{
	/// <summary> Raised each time the truck arrives where MoveTo sent it. </summary>
	public event Action OnTargetReached;

	private Truck truck;
	private float targetX;
	private bool isMoving;

	/// <summary>
	/// Hands the truck this view and puts its marker on the navigation bar.
	/// </summary>
	public void Setup(Truck truck)
	{
		this.truck = truck;
		truck.truckView = this;
		NavigationBar.Instance.CreateTruckView(this);
	}

	public Truck GetTruck()
	{
		return truck;
	}

	/// <summary>
	/// Drives along the street to x; arrival is reported in a later frame, so subscribing after
	/// this call is fine.
	/// </summary>
	public void MoveTo(float x)
	{
		targetX = x;
		isMoving = true;
	}

	private void Update()
	{
		if (!isMoving || TimeManager.IsTimeFrozen())
		{
			return;
		}

		// Arrives when the rest of the way is within one frame's step, like Character.
		float step = truck.speed * Time.deltaTime;
		Vector3 position = transform.position;
		if (Mathf.Abs(targetX - position.x) <= step)
		{
			transform.position = new Vector3(targetX, position.y, position.z);
			isMoving = false;
			if (OnTargetReached != null)
			{
				OnTargetReached();
			}
		}
		else
		{
			transform.position = position + Vector3.right * Mathf.Sign(targetX - position.x) * step;
		}
	}

	/// <summary>
	/// Takes the truck off the street and the navigation bar.
	/// </summary>
	public void Remove()
	{
		if (SelectionManager.GetCurrentSelection() == this)
		{
			SelectionManager.ResetCurrentSelection();
		}
		NavigationBar.Instance.RemoveTruckView(this);
		Destroy(gameObject);
	}

	/// <summary>
	/// Dismisses a delivery truck: it stops its work and drives out of the city.
	/// </summary>
	public void Fire()
	{
		SelectionManager.ResetCurrentSelection();
		GetComponent<DeliveryBehaviour>().Fire();
	}

	/// <summary>
	/// Touching the selected truck clears the selection; otherwise it becomes the selection.
	/// </summary>
	public void ProcessTouch()
	{
		if (SelectionManager.GetCurrentSelection() == this)
		{
			SelectionManager.ResetCurrentSelection();
		}
		else
		{
			SelectionManager.RegisterSelection(this);
		}
	}

	public bool TryRespond(ITouchable touchable)
	{
		return false;
	}

	public void OnSelect()
	{
	}

	public void OnDeselect()
	{
	}
}

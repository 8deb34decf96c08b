/*
 * Moves the object's local position along one axis at speed units per second, and jumps it back by
 * the offset each time it reaches the target, so the motion repeats. Start caches the transform
 * and picks the direction and target once. After that, Update sends each frame to the matching
 * mover.
 */
using UnityEngine;

public class AFArrowTween : MonoBehaviour {

	public int speed = 30;
	
	public float up = 0f;
	public float down = 0f;
	public float left = 0f;
	public float right = 0f;
	
	/// <summary>
	/// Set only by InitDirection. It stays empty when all four offsets are zero, and then Update
	/// moves nothing.
	/// </summary>
	private string direction = string.Empty;
	
	private Transform selfTran;
	
	private float targetUp;
	private float targetDown;
	private float targetLeft;
	private float targetRight;

	// Use this for initialization
	void Start () {
		selfTran = transform;
		InitDirection();
	}
	
	// Update is called once per frame
	void Update () {
		switch (direction)
		{
			case "up":
				ToUp();
				break;
			
			case "down":
				ToDown();
				break;
			
			case "left":
				ToLeft();
				break;
			
			case "right":
				ToRight();
				break;
		}
	}
	
	/// <summary>
	/// Only the first nonzero offset is used, checked in the order up, down, left, right. The
	/// target is the start position plus or minus that offset.
	/// </summary>
	private void InitDirection()
	{
		if (up != 0)
		{
			direction = "up";
			targetUp = selfTran.localPosition.y + up;
		}
		else if (down != 0)
		{
			direction = "down";
			targetDown = selfTran.localPosition.y - down;
		}
		else if (left != 0)
		{
			direction = "left";
			targetLeft = selfTran.localPosition.x - left;
		}
		else if (right != 0)
		{
			direction = "right";
			targetRight = selfTran.localPosition.x + right;
		}
	}
	
	private void ToUp()
	{
		Vector3 pos = selfTran.localPosition;
		if (pos.y < targetUp)
		{
			pos.y += speed * Time.deltaTime;
			// Example: start y 0, up 10, target 10. A frame that lands at 10.3 wraps to 0.3, which
			// keeps the overshoot.
			if (pos.y >= targetUp)
				pos.y -= up;
		}
		
		selfTran.localPosition = pos;
	}
	
	private void ToDown()
	{
		Vector3 pos = selfTran.localPosition;
		if (pos.y > targetDown)
		{
			pos.y -= speed * Time.deltaTime;
			if (pos.y <= targetDown)
				pos.y += down;
		}
		
		selfTran.localPosition = pos;
	}
	
	private void ToLeft()
	{
		Vector3 pos = selfTran.localPosition;
		if (pos.x > targetLeft)
		{
			pos.x -= speed * Time.deltaTime;
			if (pos.x <= targetLeft)
				pos.x += left;
		}
		
		selfTran.localPosition = pos;
	}
	
	private void ToRight()
	{
		Vector3 pos = selfTran.localPosition;
		if (pos.x < targetRight)
		{
			pos.x += speed * Time.deltaTime;
			if (pos.x >= targetRight)
				pos.x -= right;
		}
		
		selfTran.localPosition = pos;
	}
}

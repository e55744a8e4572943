/*
 * Turns a click or tap on this object into a roll of the player cube in each direction whose flag
 * is set. OnMouseDown picks a touch or mouse check by platform. Both checks skip input that is
 * over UI and call RollTo, which hands the full direction name to Player.Roll.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MobileController : MonoBehaviour {

	public bool north, south, west, east;

	void OnMouseDown()
	{
		// WebGL builds use the mouse path even when touch is reported as supported.
		if (Input.touchSupported && Application.platform != RuntimePlatform.WebGLPlayer)
		{
			HandleTouch();
		}
		else
		{
			HandleMouse();
		}
	}

	private void HandleTouch()
	{
		// A tap counts only when exactly one finger is down.
		if (Input.touchCount == 1 && !EventSystem.current.IsPointerOverGameObject())
		{
			if (north)
				RollTo("N");
			if (south)
				RollTo("S");
			if (west)
				RollTo("W");
			if (east)
				RollTo("E");
		}
	}

	private void HandleMouse()
	{
		if (Input.GetMouseButton(0) && !EventSystem.current.IsPointerOverGameObject())
		{
			if (north)
				RollTo("N");
			if (south)
				RollTo("S");
			if (west)
				RollTo("W");
			if (east)
				RollTo("E");
		}
	}

	/// <summary>
	/// Uses the first Player found; with no Player, or a letter other than N, S, W or E, nothing
	/// happens.
	/// </summary>
	public void RollTo(string direction)
	{
		var player = FindObjectOfType<Player>();
		
		if (player != null)
		{
			switch (direction)
			{
				case "N":
					player.Roll("NORTH");
					break;
				case "S":
					player.Roll("SOUTH");
					break;
				case "W":
					player.Roll("WEST");
					break;
				case "E":
					player.Roll("EAST");
					break;
			}
		}
	}
}

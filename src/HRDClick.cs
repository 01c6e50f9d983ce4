/*
 * Turns a press and release on a tile into a one-step move request. The pointer travel between
 * down and up picks the larger axis and its sign, and the HuaRongDao parent given to Sets performs
 * the move. SetBeginPos and ReturnToBegin store and restore the tile's position together with its
 * posUsing list.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DG;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
public class HRDClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	HuaRongDao _parent;
	public List<HRDPos> posUsing;
	List<HRDPos> beginPosUsing;
	Vector3 rawPos;
	Vector3 endPos;
	Vector3 beginPos;
	public void Sets(HuaRongDao p, List<HRDPos> p2)
	{
		_parent = p;
		posUsing = p2;
		// Both fields receive the same list object.
		beginPosUsing = p2;
	}
	public void OnPointerDown(PointerEventData eventData)
	{
		rawPos = Input.mousePosition;
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		ClickUp();

	}
	void ClickUp()
	{
		if (_parent == null)
		{
			return;
		}
		// Example: down at (100, 100) and up at (130, 110) give 30 and 10, so the move is (1, 0);
		// equal values, including no movement, fall to the vertical branch, and no movement gives
		// (0, -1).
		float chax = Input.mousePosition.x - rawPos.x;
		float chay = Input.mousePosition.y - rawPos.y;
		if (Mathf.Abs(chax) > Mathf.Abs(chay))
		{
			if (chax > 0)
			{
				_parent.Move(this, 1, 0);
			}
			else
			{
				_parent.Move(this, -1, 0);
			}
		}
		else
		{
			if (chay > 0)
			{
				_parent.Move(this, 0, 1);
			}
			else
			{
				_parent.Move(this, 0, -1);
			}
		}
	}
	public void SetBeginPos()
	{
		beginPos = transform.position;
	}
	public void ReturnToBegin()
	{
		transform.position = beginPos;
		posUsing = beginPosUsing;
	}
}

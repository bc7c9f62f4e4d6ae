using UnityEngine;

/// <summary>
/// Scroll view over its object's local position, from its origin over size.
/// The content lies below and to the right of the origin, so the object moves up and left to show
/// it: y stays in [origin.y, origin.y + size.y] and x in [origin.x - size.x, origin.x].
/// </summary>
[System.Serializable]
public class MUI_Scroll : MonoBehaviour
{
	public Vector2 size;

	protected Vector3 orgPos;

	public virtual void ResetOrgPos(Vector3 localPos)
	{
		orgPos = localPos;
		transform.localPosition = localPos;
	}

	public virtual void SetSize(Vector2 newSize)
	{
		size = newSize;
	}

	public virtual void SetSizeMinY(float minY)
	{
		size.y = Mathf.Max(size.y, minY);
	}

	public virtual void ResetScroll()
	{
		transform.localPosition = orgPos;
	}

	public virtual void Clamp()
	{
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Clamp(pos.x, orgPos.x - size.x, orgPos.x);
		pos.y = Mathf.Clamp(pos.y, orgPos.y, orgPos.y + size.y);
		transform.localPosition = pos;
	}

	// message
	public virtual void UpdateScale()
	{
		transform.localScale = Vector3.one * MUI_data.scale;
	}
}

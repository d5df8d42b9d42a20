/*
 * Extension setters for a Transform's world or local position, Euler angles and scale that change
 * only the named axes and keep the rest. Transform's position, rotation and scale properties
 * return Vector3 copies, so each helper reads the vector, edits the axes and assigns it back.
 * Assigning a single component such as transform.position.x directly does not compile.
 */
using UnityEngine;

public static class TransformExtensions
{
	#region Position

	#region Vector3 Local

	public static void SetPositionXY(this Transform transform, float newX, float newY)
	{
		// World x and y are replaced while world z stays, e.g. (1,2,3) with (5,7) becomes (5,7,3).
		transform.position = new Vector3(newX, newY, transform.position.z);
	}

	public static void SetPositionXY(this Transform transform, Vector3 newPos)
	{
		transform.position = new Vector3(newPos.x, newPos.y, transform.position.z);
	}

	public static void SetLocalPositionXY(this Transform transform, Vector3 newPos)
	{
		transform.localPosition = new Vector3(newPos.x, newPos.y, transform.localPosition.z);
	}

	public static void SetLocalPositionXY(this Transform transform, Transform otherTransform)
	{
		// Copies the other transform's local x and y, so the two line up in world space only if
		// their parents do.
		transform.localPosition = new Vector3(otherTransform.localPosition.x, otherTransform.localPosition.y,
		                                      transform.localPosition.z);
	}

	public static void SetLocalPositionXZ(this Transform transform, Vector3 newPos)
	{
		// Local x and z come from newPos; its y is ignored.
		transform.localPosition = new Vector3(newPos.x, transform.localPosition.y, newPos.z);
	}
	
	#endregion
	
	#region Vector3 World
	
	public static void SetPositionXZ(this Transform transform, float newX, float newZ)
	{
		// Keeps world y, e.g. (1,2,3) with (5,7) becomes (5,2,7).
		transform.position = new Vector3(newX, transform.position.y, newZ);
	}
	
	public static void SetPositionXZ(this Transform transform, Vector3 newPos)
	{
		transform.position = new Vector3(newPos.x, transform.position.y, newPos.z);
	}

	public static void SetPositionXZ(this Transform transform, Transform otherTransform)
	{
		transform.position = new Vector3(otherTransform.position.x, transform.position.y, otherTransform.position.z);
	}

	#endregion

	#region Values

	public static void SetLocalPositionX(this Transform transform, float newX)
	{
		Vector3 pos = transform.localPosition;
		pos.x = newX;
		transform.localPosition = pos;
	}
	
	public static void SetLocalPositionY(this Transform transform, float newY)
	{
		Vector3 pos = transform.localPosition;
		pos.y = newY;
		transform.localPosition = pos;
	}
	
	public static void SetLocalPositionZ(this Transform transform, float newZ)
	{
		Vector3 pos = transform.localPosition;
		pos.z = newZ;
		transform.localPosition = pos;
	}
	
	public static void SetPositionX(this Transform transform, float newX)
	{
		Vector3 pos = transform.position;
		pos.x = newX;
		transform.position = pos;
	}
	
	public static void SetPositionY(this Transform transform, float newY)
	{
		Vector3 pos = transform.position;
		pos.y = newY;
		transform.position = pos;
	}
	
	public static void SetPositionZ(this Transform transform, float newZ)
	{
		Vector3 pos = transform.position;
		pos.z = newZ;
		transform.position = pos;
	}

	#endregion
	
	#endregion

	#region Angles

	public static void SetEulerY(this Transform transform, float newY)
	{
		// eulerAngles is read back from the stored rotation, so the untouched axes may come back
		// as different but equivalent angles before being reassigned.
		Vector3 angle = transform.eulerAngles;
		angle.y = newY;
		transform.eulerAngles = angle;
	}

	public static void SetLocalEulerX(this Transform transform, float newX)
	{
		Vector3 angle = transform.localEulerAngles;
		angle.x = newX;
		transform.localEulerAngles = angle;
	}

	public static void SetLocalEulerY(this Transform transform, float newY)
	{
		Vector3 angle = transform.localEulerAngles;
		angle.y = newY;
		transform.localEulerAngles = angle;
	}

	public static void SetLocalEulerZ(this Transform transform, float newZ)
	{
		Vector3 angle = transform.localEulerAngles;
		angle.z = newZ;
		transform.localEulerAngles = angle;
	}

	#endregion

	#region Scale

	public static void SetScaleX(this Transform transform, float newX)
	{
		// Transform has no world scale setter, so this edits localScale.
		Vector3 scale = transform.localScale;
		scale.x = newX;
		transform.localScale = scale;
	}

	#endregion
	
	#region Position On target

	public static void CopyPosRotFrom(this Transform transform, Transform otherTransform)
	{
		// Copies world position and rotation only; scale and parent stay.
		transform.position = otherTransform.position;
		transform.rotation = otherTransform.rotation;
	}

	#endregion

	#region Reset

	public static void Reset(this Transform transform)
	{
		// Resets world position and rotation, but because scale has no world setter, localScale is
		// set to one.
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	public static void ResetLocal(this Transform transform)
	{
		// The local counterpart: under a parent, the object sits at the parent's origin with the
		// parent's orientation.
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	#endregion
}

/*
 * Turns pointer input on a UI element into a direction vector. The EventTrigger callbacks record
 * whether a drag is under way and where the pointer is. Update moves the stick toward that
 * position, within a radius around the centre object, and derives currentDir from the offset.
 * Release, cancel, deselect, drop and end-drag all recentre the stick through ResetStickPosition,
 * and other code reads the result through GetDirection.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class GSJoystick : EventTrigger
{
		public Image imageTensionTop;
		public Image imageTensionBottom;
		public Image imageTensionLeft;
		public Image imageTensionRight;
		public GameObject objectStick;
		public GameObject objectCenter;
		public Color colorTension;
		private Vector2 currentDir = new Vector2 (0, 0);
		private Vector2 currentPosition;
		private Boolean dragging;

		void Update ()
		{
				Vector3 screenCenter = this.objectCenter.transform.position;
				if (this.dragging) {
                        Vector3 diff = new Vector3(this.currentPosition.x, this.currentPosition.y, 0) - screenCenter;
						RectTransform rct = GetComponent<RectTransform> ();
						Rect rect = rct.rect;
						// The reach is 36% of the element's width times its world scale; for a
						// width of 200 at scale 1, it is 72.
						float radius = rect.width * 0.36f * transform.lossyScale.x;
						float diffMag = diff.magnitude;
						// A pointer farther out is pulled back onto the rim, so each axis of
						// currentDir stays within -1 to 1 and its length is at most 1. With a
						// radius of 72, a pointer 144 units to the right gives (1, 0).
						if (diff.magnitude > radius) {
								diff = diff.normalized * radius;
						}

						Vector3 newPosition = screenCenter + diff;
						objectStick.transform.position = newPosition;

						currentDir.x = diff.x / radius;
						currentDir.y = diff.y / radius;
				} else {
						currentDir.x = (0);
						currentDir.y = (0);
				}

				//Update background
				imageTensionTop.color = GetTensionColor (currentDir.y);
				imageTensionBottom.color = GetTensionColor (-currentDir.y);
				imageTensionRight.color = GetTensionColor (currentDir.x);
				imageTensionLeft.color = GetTensionColor (-currentDir.x);
		}

		void OnEnable ()
		{
				ResetStickPosition ();
		}

		void OnDisable ()
		{
				ResetStickPosition ();
		}

		public Vector2 GetDirection ()
		{
				// An inactive joystick reports no direction, whatever value currentDir was left
				// with.
				if (gameObject.activeInHierarchy == false)
						return new Vector2 (0.0f, 0.0f);
				return currentDir;
		}

		public void ResetStickPosition ()
		{
				Vector3 screenCenter = this.objectCenter.transform.position;
				this.objectStick.transform.position = screenCenter;
				this.currentPosition = screenCenter;
				this.currentDir.x = 0;
				this.currentDir.y = 0;
				this.dragging = false;
		}

		private Color GetTensionColor (float value)
		{
				// A negative value is a push toward the opposite edge and gives full transparency.
				// For the right image, a currentDir.x of 0.5 gives alpha 0.5.
				if (value < 0)
						value = 0;
				return new Color (this.colorTension.r, this.colorTension.g, colorTension.b, value);
		}

		public override void OnDrag (PointerEventData data)
		{
				this.dragging = true;
				this.currentPosition = data.position;
		}

		public override void OnPointerDown (PointerEventData data)
		{
				this.dragging = true;
				this.currentPosition = data.position;
		}

		public override void OnPointerUp (PointerEventData data)
		{
				ResetStickPosition ();
		}

		public override void OnDeselect (BaseEventData data)
		{
				ResetStickPosition ();
		}

		public override void OnCancel (BaseEventData data)
		{
				ResetStickPosition ();
		}

		public override void OnDrop (PointerEventData data)
		{
				ResetStickPosition ();
		}

		public override void OnEndDrag (PointerEventData data)
		{
				ResetStickPosition ();
		}
}

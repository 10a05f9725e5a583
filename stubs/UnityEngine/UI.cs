// Stand-in for the Unity engine (UnityEngine.UI): Text, Image, Button, Toggle, Slider, ScrollRect and
// GridLayoutGroup. They keep their state; there is no layout or drawing.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public HorizontalWrapMode horizontalOverflow;
		public int resizeTextMaxSize = 40;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public bool fillClockwise = true;
		float fill = 1;

		/// <summary>Kept in 0..1.</summary>
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public UnityEvent onClick = new UnityEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (gameObject.activeInHierarchy && interactable)
				onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		public Graphic graphic;
		bool on;

		/// <summary>A change raises onValueChanged; the check mark graphic shows while on.</summary>
		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				if (graphic != null)
					graphic.gameObject.SetActive(value);
				onValueChanged.Invoke(value);
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (gameObject.activeInHierarchy && interactable)
				isOn = !isOn;
		}
	}

	/// <summary>A horizontal drag moves the value by the dragged share of the slider's width.</summary>
	public class Slider : Selectable, IDragHandler
	{
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		public float minValue = 0;
		public float maxValue = 1;
		float current;

		public float value
		{
			get { return current; }
			set
			{
				float v = value < minValue ? minValue : value > maxValue ? maxValue : value;
				if (v == current)
					return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (interactable)
				value += eventData.delta.x / ((RectTransform)transform).rect.width * (maxValue - minValue);
		}
	}

	/// <summary>A drag moves the content along the enabled axes.</summary>
	public class ScrollRect : UIBehaviour, IDragHandler, IEndDragHandler
	{
		public RectTransform content;
		public bool horizontal = true;
		public bool vertical = true;
		public bool inertia = true;

		public void OnDrag(PointerEventData eventData)
		{
			if (content != null)
				content.localPosition += new Vector3(horizontal ? eventData.delta.x : 0, vertical ? eventData.delta.y : 0, 0);
		}

		public void OnEndDrag(PointerEventData eventData)
		{
		}
	}

	public class GridLayoutGroup : UIBehaviour
	{
		public int constraintCount = 2;
		public Vector2 cellSize = new Vector2(100, 100);
		public Vector2 spacing = Vector2.zero;
	}
}

// Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): plain
// holders of the state the scripts set; the start prints it and plays the pointer's events.
using System;

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
	}
	public class Text : Graphic {
		public string text = "";
		public int resizeTextMinSize = 10, resizeTextMaxSize = 40;
	}
	public class Image : Graphic {
		public float fillAmount = 1f;
		public Sprite sprite;
	}
	public class Button : Behaviour {}

	/// <summary>Set is what a drag of the handle does: the value changes and onValueChanged hears it.</summary>
	public class Slider : Behaviour {
		public float value;
		public Action<float> onValueChanged;
		public void Set (float input) { value = input; onValueChanged?.Invoke (input); }
	}
	public class Scrollbar : Slider {}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {
		public Vector2 position;
	}
	public interface IPointerDownHandler { void OnPointerDown (PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp (PointerEventData eventData); }
	public interface IDragHandler { void OnDrag (PointerEventData eventData); }
}

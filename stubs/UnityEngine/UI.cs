// Stand-in for Unity's UI (UnityEngine.UI) and event system: state only, nothing is drawn. Button.onClick is
// invoked by the start program's `click` command, as the event system would on a tap.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		private static EventSystem _current;

		public static EventSystem current { get { return _current ?? (_current = new EventSystem()); } }

		/// <summary>Nothing is drawn, so no pointer is ever over a UI element.</summary>
		public bool IsPointerOverGameObject() { return false; }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}

	public class Slider : Selectable
	{
		public float maxValue = 1f;
		public float value;
	}

	public class InputField : Selectable
	{
		public string text = "";
	}
}

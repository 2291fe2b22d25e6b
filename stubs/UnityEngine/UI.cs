// Stand-in for Unity's UI package (UnityEngine.UI): the components keep their values; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public abstract class Graphic : UIBehaviour
{
	public virtual Color color { get; set; } = Color.white;
}

public abstract class MaskableGraphic : Graphic { }

public class Text : MaskableGraphic
{
	public virtual string text { get; set; } = "";
}

public class Image : MaskableGraphic
{
	public Sprite sprite { get; set; }
	public float fillAmount { get; set; } = 1;
	public bool preserveAspect { get; set; }
}

public class RawImage : MaskableGraphic
{
	public Texture texture { get; set; }
}

public class Selectable : UIBehaviour
{
	public bool interactable { get; set; } = true;
}

public class Button : Selectable
{
	public class ButtonClickedEvent : UnityEvent { }
	public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
}

public class Toggle : Selectable
{
	public bool isOn { get; set; }
}

public class Slider : Selectable
{
	public float value { get; set; }
}

public class Dropdown : Selectable
{
	public class OptionData
	{
		public OptionData(string text) { this.text = text; }
		public string text { get; set; }
	}

	public int value { get; set; }
	public List<OptionData> options { get; set; } = new List<OptionData>();
	public void ClearOptions() => options.Clear();
	public void AddOptions(List<string> options) => this.options.AddRange(options.Select(o => new OptionData(o)));
}

public class ScrollRect : UIBehaviour
{
	public RectTransform content { get; set; }
	public float horizontalNormalizedPosition { get; set; }
	public float verticalNormalizedPosition { get; set; }
}

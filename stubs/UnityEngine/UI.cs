// Stand-in for Unity's UI package (UnityEngine.UI): the components keep their values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public abstract class Graphic : UIBehaviour
{
	public virtual Color color { get; set; } = Color.white;
}

public class Text : Graphic
{
	public virtual string text { get; set; } = "";
}

public class Image : Graphic
{
	public Sprite sprite { get; set; }
	public float fillAmount { get; set; } = 1;
	public bool preserveAspect { get; set; }
}

public class RawImage : Graphic
{
	public Texture texture { get; set; }
}

public class Selectable : UIBehaviour
{
	public bool interactable { get; set; } = true;
}

public class Button : Selectable { }

public class Slider : Selectable { }

public class Dropdown : Selectable { }

public class ScrollRect : UIBehaviour { }

using UnityEngine;

// Base of the menu screens: MenuSystem finds a screen by its stateID and calls OnExit on the screen it
// leaves and OnEnter on the one it opens; OnBack is the device back key while the screen is current.
public abstract class MenuState : MonoBehaviour
{
	public StateID stateID;

	public virtual void OnEnter()
	{
	}

	public virtual void OnExit()
	{
	}

	public virtual void OnBack()
	{
	}
}

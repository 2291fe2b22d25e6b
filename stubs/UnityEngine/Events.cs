// Stand-in for the Unity engine's UI base (UnityEngine.EventSystems).
namespace UnityEngine.EventSystems;

public abstract class UIBehaviour : MonoBehaviour { }

// A stand-in for the Unity engine's UI: buttons and texts hold their state; nothing is drawn.
namespace UnityEngine.UI
{
  public class Button : MonoBehaviour
  {
    // The selected button, as the event system keeps it.
    public static Button selected;

    public void Select() { selected = this; }
  }

  public class Text : MonoBehaviour
  {
    public string text = "";
  }
}

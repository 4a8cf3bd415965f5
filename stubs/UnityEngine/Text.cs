// Stand-in for the Unity engine: the UI text that the scripts write to.
namespace UnityEngine.UI;

public class Text : Behaviour
{
    public string text;
}

/// <summary>
/// Unity component whose OnClick handler is empty and does nothing.
/// </summary>
public class ClickMask : UnityEngine.MonoBehaviour
{
    private void OnClick(){}
}

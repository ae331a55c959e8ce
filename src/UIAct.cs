using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the action panel. Its button uses the attached action; the "Empty" entry has none.
/// </summary>
public class UIAct : MonoBehaviour
{
    public Act AttachedAction;
    public Text Name;
    public Image IMG;

    public void UseAction()
    {
        if (AttachedAction != null)
        {
            AttachedAction.PreAction();
        }
    }
}

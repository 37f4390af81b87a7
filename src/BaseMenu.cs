/*
 * Shows a menu by making its CanvasGroup visible, interactable and raycast-blocking.
 */
using UnityEngine;

public class BaseMenu : MonoBehaviour
{
    protected CanvasGroup menuCG;

    public virtual void Show()
    {
        menuCG.alpha = 1;
        menuCG.interactable = true;
        menuCG.blocksRaycasts = true;
    }
}

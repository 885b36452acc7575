using UnityEngine;

/// <summary>
/// The free key panel. Closing it tells BudgetPanel to read the keys again.
/// </summary>
public class FreeKey : MonoBehaviour
{
    public static event System.Action onFreeKeyClosed;

    public void CloseClick()
    {
        if (onFreeKeyClosed != null)
            onFreeKeyClosed();
        Destroy(gameObject);
    }
}

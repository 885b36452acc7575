using UnityEngine;

/// <summary>
/// The key shop panel. Closing it tells BudgetPanel and ContinuePanel to read the keys again.
/// </summary>
public class Store : MonoBehaviour
{
    public static event System.Action onStoreClosed;

    public void CloseClick()
    {
        if (onStoreClosed != null)
            onStoreClosed();
        Destroy(gameObject);
    }
}

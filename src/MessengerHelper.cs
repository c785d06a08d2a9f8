/*
 * Survives scene loads and calls Messenger.Cleanup whenever this component is disabled.
 */
using UnityEngine;

public sealed class MessengerHelper : MonoBehaviour
{
    #region Unity Lifecycle

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    public void OnDisable()
    {
        Messenger.Cleanup();
    }

    #endregion
}

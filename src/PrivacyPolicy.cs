using UnityEngine;

public class PrivacyPolicy : MonoBehaviour
{
    public static PrivacyPolicy Instance;

    [SerializeField]
    private GameObject _window;

    void Awake()
    {
        Instance = this;
    }

    public bool IsUIActive()
    {
        return _window.activeSelf;
    }

    /// <summary>
    /// The policy shows in the same window, so this answers as IsUIActive does.
    /// </summary>
    public bool IsPolicyActive()
    {
        return IsUIActive();
    }
}

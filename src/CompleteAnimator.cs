using UnityEngine;

/// <summary>
/// The reward animation of the completion popup.
/// </summary>
public class CompleteAnimator : MonoBehaviour
{
    /// <summary>
    /// Hides the reward when a finished level is replayed, since it earns nothing.
    /// </summary>
    public void Disable()
    {
        gameObject.SetActive(false);
    }
}

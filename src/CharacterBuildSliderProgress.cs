/*
 * Mirrors the character manager's current build progress into a UI slider every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterBuildSliderProgress : MonoBehaviour
{
    [SerializeField]
    private Slider _slider;

    void Update()
    {
        _slider.value = CharacterManager.Instance.CurrentBuildProgress;
    }



}

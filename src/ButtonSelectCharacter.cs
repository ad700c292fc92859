/*
 * A character-selection button that fades itself out when GameModel.Level is below its required
 * level and highlights its frame and text while CharacterManager.Instance.SelectedUnit equals its
 * index. Subscribing to CharacterManager's UnitSelectAction waits for the delayed LateEnable.
 * OnDisable removes the handler and cancels a pending LateEnable, so no handler is added after the
 * button is disabled. Start fills the price text after a short delay of its own. Pressing the
 * button highlights it and reports its index to CharacterManager.
 */
using CnControls;
using UnityEngine;
using UnityEngine.UI;

public class ButtonSelectCharacter : MonoBehaviour
{
    [SerializeField] private Image _unitSelectedSquare;
    [SerializeField] private Image _unitUnSelectedSquare;
    [SerializeField] private int index;
    [SerializeField] private Text _priceText;
    [SerializeField] private Text _nameText;
    [SerializeField] private Color _textColorSelected;
    [SerializeField] private Color _textColorUnSelected;
    [SerializeField] private int _neededLevel;
    [SerializeField] private WeaponContainerUI _weaponContainerUI;
    [SerializeField] private Material _materialGrey;
    [SerializeField] private Renderer _gunRenderer;
    [SerializeField] private Renderer _gunRendererB;

    private void OnEnable()
    {
        

        // Locked buttons keep each image's colour but drop its alpha to 0.3, and every text turns
        // white at 0.3 alpha.
        if (GameModel.Level<_neededLevel)
        {
            GetComponent<Button>().interactable = false;
            Image[] images = GetComponentsInChildren<Image>();
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = new Color(images[i].color.r, images[i].color.g, images[i].color.b, 0.3f);
            }
            Text[] texts = GetComponentsInChildren<Text>();
            for (int i = 0; i < texts.Length; i++)
            {

                texts[i].color = new Color(1, 1, 1, 0.3f);
            }
        }


        // Subscribing and the first refresh wait 0.1 s; OnDisable cancels this if the object is
        // disabled first.
        Invoke("LateEnable", 0.1f);

    }
    private void OnDisable()
    {
        CancelInvoke("LateEnable");
        CharacterManager.Instance.UnitSelectAction -= Refresh;
    }
    private void SetSelected(bool selected) 
    {
        if (_unitSelectedSquare != null)
        {
            _unitSelectedSquare.gameObject.SetActive(selected);
        }

       
        // Text colours change only on unlocked buttons, so locked ones keep the faded colours set
        // in OnEnable.
        if (GameModel.Level>=_neededLevel)
        {
            if (_priceText != null)
            {
                if (selected)
                {
                    _priceText.color = _textColorSelected;
                }
                else
                {
                    _priceText.color = _textColorUnSelected;
                }
            }
            if (_nameText != null)
            {
                if (selected)
                {
                    _nameText.color = _textColorSelected;
                }
                else
                {
                    _nameText.color = _textColorUnSelected;
                }
            }
        }
    }
    private void Refresh()
    {
        SetSelected(CharacterManager.Instance.SelectedUnit == index);
    }
    private void LateEnable()
    {
        
        CharacterManager.Instance.UnitSelectAction += Refresh;
        Refresh();
        // A button more than five levels beyond the player hides entirely. At level 3, one needing
        // level 9 hides (3+5=8<9), while one needing level 8 stays visible but locked. Hiding
        // triggers OnDisable, which undoes the subscription just made.
        if (GameModel.Level+5<_neededLevel)
        {
            gameObject.SetActive(false);
        }
        
    }
    // Start is called before the first frame update
    void Start()
    {
        Invoke("Init", 0.01f);
    }
    private void Init()
    {

        if (_priceText!=null)
        {
            // The unit price is scaled by GoldFakeMultiplier and the int cast truncates it, so
            // 12.5 × 3 = 37.5 shows "37".
            _priceText.text = ((int)( CharacterManager.Instance.GetUnitPrice(index)*GameModel.GoldFakeMultiplier)).ToString();
        }
       
        Refresh();
    }
    public void DisablePrice()
    {
        _priceText.gameObject.SetActive(false);
    }
    public void OnPress()
    {
        Debug.Log("index = " + index);
        // Highlights itself at once rather than waiting for the selection event.
        SetSelected(true);
        CharacterManager.Instance.OnSelectUnit(index);
    }
}

/*
 * At Start, locks a tab button when GameModel.Level is below _neededLevel. It makes the button
 * non-interactable and fades child images and texts to white at 0.3 alpha. The level is checked
 * only once, so gaining a level later does not unlock the tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableTabOnLevel : MonoBehaviour
{
    [SerializeField] private int _neededLevel;
    // Start is called before the first frame update
    void Start()
    {
        if (GameModel.Level < _neededLevel)
        {
            GetComponent<Button>().interactable = false;
            Image[] images = GetComponentsInChildren<Image>();
            for (int i = 0; i < images.Length; i++)
            {
                // The button's own Image is skipped, so only its children fade.
                if (images[i].transform!=transform)
                {
                     images[i].color = new Color(1, 1, 1, 0.3f);
                }
                
            }
            Text[] texts = GetComponentsInChildren<Text>();
            for (int i = 0; i < texts.Length; i++)
            {

                texts[i].color = new Color(1, 1, 1, 0.3f);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

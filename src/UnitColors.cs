/*
 * Gives a unit the player's or the enemy's chosen color by swapping the material on its renderers
 * and the sprite on its blade renderers. This happens shortly after start and again whenever a
 * color is selected.
 */
using UnityEngine;

public class UnitColors : MonoBehaviour
{

    public bool IsEnemy;
    [SerializeField] Renderer[] _renderers;
    [SerializeField] SpriteRenderer[] _lazerSwordSpriteRenderers;

    // Use this for initialization
    void Start ()
    {
        Invoke("Refresh", 0.01f);
    }

    void OnEnable()
    {
        ColorSelectController.OnColorSelected += Refresh;
    }

    void OnDisable()
    {
        ColorSelectController.OnColorSelected -= Refresh;
    }

    // Update is called once per frame
    void Update ()
    {
	
	}

    void Refresh()
    {
        int colorType = 0;

        if (IsEnemy)
        {
            colorType = GameModel.EnemyUnitColor;
        } else
        {
            colorType = GameModel.PlayerColor;
        }

        // One color index picks both the material and the sprite, so both MaterialsSettings arrays
        // need an entry at that index.
        Material mat = MaterialsSettings.Instance.Materials[colorType];

        for (int i =0; i < _renderers.Length; i++)
        {
            _renderers[i].sharedMaterial = mat;
        }


        Sprite sp = MaterialsSettings.Instance.LightSaberSprites[colorType];
     
        for (int i = 0; i < _lazerSwordSpriteRenderers.Length; i++)
        {
            _lazerSwordSpriteRenderers[i].sprite = sp;
        }

    }

}

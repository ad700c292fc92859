/*
 * Builds a grid of formation buttons around this object 0.15 s after Start and only then sets the
 * static Instance, which stays null until that point. A pressed button passes its transform to
 * CharacterManager, which spawns a character there. RestartButtons re-shows buttons that were
 * hidden, and HideButtons deactivates this object together with the grid parented under it.
 */
using System.Collections.Generic;
using UnityEngine;

public class FormationButtonsVisuals : MonoBehaviour
{
    public static FormationButtonsVisuals Instance;
    [SerializeField] private CharacterManager _characterManager;
   public List<GameObject> Buttons;
   private int _buttonsX = 12;
    private int _buttonsZ = 8;
    private int buttonSpacing = 4;
    void Start()
    {
        Invoke("LateInit",0.15f);
    }
    private void LateInit()
    {
        Instance = this;
        int hx = _buttonsX / 2;
        int hz = _buttonsZ / 2;
        Buttons = new List<GameObject>();
        // The ranges are half-open. With 12 by 8 and spacing 4, x runs −6..5 and z runs −4..3,
        // giving 96 buttons offset −24 to +20 in x and −16 to +12 in z, so the grid sits slightly
        // off centre.
        for (int x = -hx; x < hx; x++)
        {
            for (int z = -hz; z < hz; z++)
            {
                CreateButton(x, z);
            }
        }
    }
    void CreateButton(int x, int z)
    {
        Vector3 pos = transform.position;
        pos.x += x * buttonSpacing;
        pos.z += z * buttonSpacing;
        GameObject button =  GameFactory.CreateGameObject("Game/FormationButton",pos ,Quaternion.identity);
        FormationButton formationButton = button.GetComponent<FormationButton>();
        formationButton.Init(x, z);
        Buttons.Add(button);
        // Parenting the buttons to this object is what makes HideButtons hide them too.
        formationButton.transform.parent = transform;
    }
    void Update()
    {
        
    }
    public void RestartButtons()
    {
        for (int i = 0; i < Buttons.Count; i++)
        {
            if (Buttons[i]!=null)
            {
                Buttons[i].SetActive(true);
            }
            
        }
    }
    public void OnPressButton(Transform buttonPosition)
    {
        _characterManager.SpawnCharacter(buttonPosition);

    }
    public void HideButtons()
    {
        gameObject.SetActive(false);
    }


}

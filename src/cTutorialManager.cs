/*
 * Shows the lore screen at start and toggles tutorial panels. Game manager input is disabled while
 * a panel is open and enabled when it closes.
 */
using UnityEngine;

public class cTutorialManager : MonoBehaviour
{
    [SerializeField]
    cGameManager gameManager;
    [SerializeField]
    GameObject lore;
    [SerializeField]
    GameObject characterPanel;

    private void Awake()
    {
        if (gameManager == null)
        {
            gameManager = FindObjectOfType<cGameManager>();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        ActivateLore();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ActivateLore()
    {
        lore.SetActive(true);
        gameManager.DisableInput();
    }

    public void DeactivateLore()
    {
        lore.SetActive(false);
        // Any close call re-enables input, so closing one panel while the other is open restores
        // clicks.
        gameManager.EnableInput();
    }

    public void ActivateCharPanel()
    {
        characterPanel.SetActive(true);
        gameManager.DisableInput();
    }

    public void DeactivateCharPanel()
    {
        characterPanel.SetActive(false);
        gameManager.EnableInput();
    }


}
